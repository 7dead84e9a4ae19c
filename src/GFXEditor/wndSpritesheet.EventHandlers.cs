using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
using Point = System.Drawing.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace GFXEditor
{
    public partial class wndSpritesheet : Form
    {
        #region Display rules

        private void tscbRulesColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tscbRulesColor.SelectedIndex)
            {
                case 0:
                    _rulesColor = eRulesColor.eColorBlack;
                    break;

                case 1:
                    _rulesColor = eRulesColor.eColorWhite;
                    break;
            }
        }

        #endregion

        #region Spritesheet size change (External or Internal)

        private void wndSpritesheet_Resize(object sender, EventArgs e)
        {
            // A minimized window leaves the panel with zero size, and in that case the device is
            // not reset; nor when the layout at the end of InitializeComponent raises Resize
            // before the constructor has made the device.
            if (panel.Height == 0 || panel.Width == 0 || _device == null)
                return;

            _param.BackBufferHeight = panel.Height;
            _param.BackBufferWidth = panel.Width;

            // The back buffer is resized to the panel so that one buffer pixel is one panel pixel.
            // The mouse-to-texture conversions rely on this.
            _device.Reset(_param); //Reset device

            //Compute potential new value for both scroll bars
            computeVScrollMax();
            // Both maxima depend on panel size, so they must be recomputed after a resize.
            computeHScrollMax();

            render(); 
        }

        #endregion

        #region Texture Selection

        private void tsbOpenTexture_Click(object sender, EventArgs e)
        {
            openTexture();
        }

        #endregion

        #region Texture Scrolling

        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            _textureScrollOffset.Y = vScrollBar.Value;
            // The texture is drawn at minus the scroll value, so scrolling right moves it left.
            // Scroll values are in zoomed panel pixels.
            _textureRealPosition = -_textureScrollOffset;
            render();
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            _textureScrollOffset.X = hScrollBar.Value;
            _textureRealPosition = -_textureScrollOffset;
            render();
        }

        #endregion

        #region Texture Zooming

        private void tsbZoomIn_Click(object sender, EventArgs e)
        {
            zoomIn();
        }

        private void tsbZoomOut_Click(object sender, EventArgs e)
        {
            zoomOut();
        }

        #endregion

        #region Rendering

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            render();
        }


        /// <summary>
        /// New Sprite management
        /// </summary>
        private void tsbNewSprite_Click(object sender, EventArgs e)
        {
            _userMode = eMode.eModeAddSprite;
            // The outline is only drawn once panel_MouseDown sets _bSpriteFirstPointAdded. Until
            // then these zeros are never shown.
            _newSprite[0].X = _newSprite[0].Y = _newSprite[1].X = _newSprite[1].Y = 0f;
        }

        private void panel_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Default;

            //Other usefull variable
            Point mousePos = panel.PointToClient(Control.MousePosition); //Mouse position
            // The mouse position comes from the cursor, not from the event arguments, and is
            // truncated to whole texture pixels.
            Vector2 mousePosTexture = getPanelPositionToTexturePosition( //Mouse position on texture
                new Vector2(mousePos.X, mousePos.Y));

            switch (_userMode)
            {
                //New sprite is being drawn (user drag and release)
                case eMode.eModeAddSprite:
                    // Before the first press, moving in add mode changes nothing.
                    if (_bSpriteFirstPointAdded)
                    {
                        _newSprite[1].X = (int)mousePosTexture.X;
                        _newSprite[1].Y = (int)mousePosTexture.Y;
                    }
                    break;

                //Change sprite Rectangle : caution, the sprite variable change, not the _newSprite !
                case eMode.eModeResizeSpriteTop:
                    {
                        // spriteRect is a struct copy taken before setSpriteTop, so it still holds
                        // the old top. The bottom edge stays fixed: Y=10, Height=20 and mouse row
                        // 14 give Y=14, Height=16, bottom still 30.
                        Rectangle spriteRect = _textureEx.Sprite(_idSpriteSelected);
                        _textureEx.setSpriteTop(_idSpriteSelected, (int)mousePosTexture.Y);
                        _textureEx.setSpriteHeight(_idSpriteSelected, spriteRect.Height - (int)mousePosTexture.Y + spriteRect.Y);

                        this.Cursor = Cursors.HSplit;
                    }
                    break;

                case eMode.eModeResizeSpriteBottom:
                    {
                        Rectangle spriteRect = _textureEx.Sprite(_idSpriteSelected);
                        // Only the height changes, so the bottom edge follows the mouse row and
                        // the top stays put.
                        _textureEx.setSpriteHeight(_idSpriteSelected, (int)mousePosTexture.Y - spriteRect.Y);
                        this.Cursor = Cursors.HSplit;
                    }
                    break;

                case eMode.eModeResizeSpriteLeft:
                    {
                        Rectangle spriteRect = _textureEx.Sprite(_idSpriteSelected);
                        // Same as the top case on the other axis: the right edge stays fixed
                        // because the old Left is read before it changes.
                        _textureEx.setSpriteLeft(_idSpriteSelected, (int)mousePosTexture.X);
                        _textureEx.setSpriteWidth(_idSpriteSelected, spriteRect.Width - (int)mousePosTexture.X + spriteRect.Left);
                        this.Cursor = Cursors.VSplit;
                    }
                    break;

                case eMode.eModeResizeSpriteRight:
                    {
                        Rectangle spriteRect = _textureEx.Sprite(_idSpriteSelected);
                        _textureEx.setSpriteWidth(_idSpriteSelected, (int)mousePosTexture.X - spriteRect.X);
                        this.Cursor = Cursors.VSplit;
                    }
                    break;

                //Change cursor if the pointer is on the edge of a sprite
                default:
                    if (_idSpriteSelected != -1)
                    {
                        Rectangle spriteRect = _textureEx.Sprite(_idSpriteSelected);
                        // An edge is hit only when the mouse pixel equals the edge coordinate
                        // exactly. The strict bounds exclude corners, and later tests override the
                        // cursor set by earlier ones.
                        if (mousePosTexture.Y == spriteRect.Y
                            && mousePosTexture.X > spriteRect.X && mousePosTexture.X < spriteRect.X + spriteRect.Width)
                            this.Cursor = Cursors.HSplit;

                        if (mousePosTexture.X == spriteRect.X
                            && mousePosTexture.Y > spriteRect.Y && mousePosTexture.Y < spriteRect.Y + spriteRect.Height)
                            this.Cursor = Cursors.VSplit;

                        if (mousePosTexture.X == spriteRect.X + spriteRect.Width
                            && mousePosTexture.Y > spriteRect.Y && mousePosTexture.Y < spriteRect.Y + spriteRect.Height)
                            this.Cursor = Cursors.VSplit;

                        if (mousePosTexture.Y == spriteRect.Y + spriteRect.Height
                            && mousePosTexture.X > spriteRect.X && mousePosTexture.X < spriteRect.X + spriteRect.Width)
                            this.Cursor = Cursors.HSplit;
                    }
                    break;
            }

            // Rendering on every move keeps the rules and the new-sprite outline under the cursor.
            render();
        }

        #endregion

        #region Rules Visualisation

        private void tsbRules_Click(object sender, EventArgs e)
        {
            // Only the flag changes here. The lines appear at the next render, for example on the
            // next mouse move.
            _bDisplayRules = !_bDisplayRules;
        }

        #endregion

        #region Sprite Selection

        private void panel_MouseDown(object sender, MouseEventArgs e)
        {
            //Edition mode : new sprite being created
            if (_userMode == eMode.eModeAddSprite)
            {
                //Conversion
                Point mousePos = panel.PointToClient(Control.MousePosition); //Mouse position
                Vector2 mousePosVec = new Vector2(mousePos.X, mousePos.Y);
                // Same conversion as getPanelPositionToTexturePosition: add the scroll offset,
                // then divide by the zoom.
                mousePosVec += _textureScrollOffset;
                mousePosVec /= _zoom;

                // Both corners start at the press point, so the rectangle has zero size until the
                // mouse moves.
                _newSprite[0].X = _newSprite[1].X = (int)mousePosVec.X;
                _newSprite[0].Y = _newSprite[1].Y = (int)mousePosVec.Y;
                _bSpriteFirstPointAdded = true;
            }

            //Non edition mode, existing sprite selected
            else if (_idSpriteSelected != -1)
            {
                Point mousePos = panel.PointToClient(Control.MousePosition); //Mouse position
                Vector2 mousePosTexture = getPanelPositionToTexturePosition( //Mouse position on texture
                    new Vector2(mousePos.X, mousePos.Y));

                Rectangle spriteRect = _textureEx.Sprite(_idSpriteSelected);

                if (mousePosTexture.Y == spriteRect.Y
                    && mousePosTexture.X > spriteRect.X && mousePosTexture.X < spriteRect.X + spriteRect.Width)
                    _userMode = eMode.eModeResizeSpriteTop;

                if (mousePosTexture.X == spriteRect.X
                    && mousePosTexture.Y > spriteRect.Y && mousePosTexture.Y < spriteRect.Y + spriteRect.Height)
                    _userMode = eMode.eModeResizeSpriteLeft;

                if (mousePosTexture.X == spriteRect.X + spriteRect.Width
                    && mousePosTexture.Y > spriteRect.Y && mousePosTexture.Y < spriteRect.Y + spriteRect.Height)
                    _userMode = eMode.eModeResizeSpriteRight;

                if (mousePosTexture.Y == spriteRect.Y + spriteRect.Height
                    && mousePosTexture.X > spriteRect.X && mousePosTexture.X < spriteRect.X + spriteRect.Width)
                    _userMode = eMode.eModeResizeSpriteBottom;
            }
        }

        private void panel_MouseUp(object sender, MouseEventArgs e)
        {
            if (_userMode == eMode.eModeAddSprite)
            {
                _userMode = eMode.eModeNone; //Disable user mode for adding sprite, not any more pixels
                _bSpriteFirstPointAdded = false; //_newSprite must contain new information about rectangle
                tsbNewSprite.Checked = false;

                // With no texture loaded, the dragged rectangle is discarded. Otherwise width and
                // height are end minus anchor: anchor (10,10) released at (42,26) gives 32x16.
                if (_textureEx != null)
                {
                    //This two operation has been isolated
                    _idSpriteSelected = _textureEx.addSprite( //We want to know the id of the new sprite
                        new Rectangle((int)_newSprite[0].X, (int)_newSprite[0].Y, //Position
                        (int)(_newSprite[1].X - _newSprite[0].X), (int)(_newSprite[1].Y - _newSprite[0].Y) //Dimension
                        ),
                        _textureEx.SpriteCount.ToString() //Name           
                    );

                    // Setting this text raises TextChanged, which renames the sprite just
                    // selected. It ends up named with the sprite count after adding, not the name
                    // passed to addSprite.
                    tstbSpriteName.Text = _textureEx.SpriteCount.ToString();
                }
            }

            // Any resize mode ends on release. Add mode was already handled above.
            if (_userMode == eMode.eModeResizeSpriteBottom)
                _userMode = eMode.eModeNone;
            if (_userMode == eMode.eModeResizeSpriteTop)
                _userMode = eMode.eModeNone;
            if (_userMode == eMode.eModeResizeSpriteLeft)
                _userMode = eMode.eModeNone;
            if (_userMode == eMode.eModeResizeSpriteRight)
                _userMode = eMode.eModeNone;
        }

        /// <summary>
        /// If the user press escap or delete, we do the operations
        /// This method is for keydown of the form (not the panel), so the form must have the focus.
        /// To grant it, click on the title bar.
        /// </summary>
        private void wndSpritesheet_KeyDown(object sender, KeyEventArgs e)
        {
            //During spritesheet creation
            if (e.KeyData == Keys.Escape && _userMode == eMode.eModeAddSprite)
            {
                // Cancels the drag. No sprite is added because the mode is no longer
                // eModeAddSprite at mouse-up.
                _userMode = eMode.eModeNone;
                _bSpriteFirstPointAdded = false;
                tsbNewSprite.Checked = false;
            }

            //A sprite is selected
            if (e.KeyData == Keys.Delete && _idSpriteSelected != -1)
            {
                // The selection is cleared afterwards because this index no longer names the
                // deleted sprite.
                _textureEx.deleteSprite(_idSpriteSelected);

                // Must come before the text change: TextChanged ignores a selection of -1, so the
                // placeholder is not written as a sprite name.
                _idSpriteSelected = -1;
                tstbSpriteName.Text = "No Sprite Selected";
            }

            render(); //User may have change something without rendering it
        }

        /// <summary>
        /// Check if the user select an existing sprite.
        /// Sprites are stored in a list, containing sprites for several textures.
        /// </summary>
        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            //When creating
            if (_userMode == eMode.eModeAddSprite)
                return;

            //This tool can display textures without sprites
            if (_idTexture == -1)
                return;

            // Uses the event coordinates rather than the cursor, then truncates to texture pixels.
            Vector2 panelPosition = getPanelPositionToTexturePosition(new Vector2(e.X, e.Y));

            for (int i = 0; i < _textureEx.SpriteCount; i++)
            {
                Rectangle spriteRect = _textureEx.Sprite(i);
                // The bounds are inclusive on every side. Where sprites overlap, the first one in
                // list order wins.
                if (spriteRect.X <= panelPosition.X && spriteRect.X + spriteRect.Width >= panelPosition.X
                    && spriteRect.Y <= panelPosition.Y && spriteRect.Y + spriteRect.Height >= panelPosition.Y)
                {
                    _idSpriteSelected = i;
                    tstbSpriteName.Text = _textureEx.getSpriteName(_idSpriteSelected);
                    return;
                }
            }

            // As in the delete case, -1 is set before the text so the placeholder does not rename
            // a sprite.
            _idSpriteSelected = -1;
            tstbSpriteName.Text = "No Sprite Selected";
        }

        #endregion

        #region Sprite renaming

        private void tstbSpriteName_TextChanged(object sender, EventArgs e)
        {
            if (_idSpriteSelected == -1)
                return;

            // Runs on every keystroke and also whenever code sets the text box, so each of those
            // writes becomes the sprite's name.
            _textureEx.setSpriteName(_idSpriteSelected, tstbSpriteName.Text);
        }

        #endregion

        #region Saving

        private void tsbSave_Click(object sender, EventArgs e)
        {
            // An empty name means the sheet has never been saved, so the user must pick a file.
            if (XmlScriptName == "")
                saveEx();
            else
                save();
        }

        private void tsbSaveAs_Click(object sender, EventArgs e)
        {
            saveEx();
        }

        /// <summary>
        /// Save-As function, allows to choose script file
        /// </summary>
        private void saveEx()
        {
            //Open filename dialog
            SaveFileDialog SD = new SaveFileDialog();

            SD.Title = "Save spritesheet";
            SD.Filter = "Xml files (*.xml)|*.xml";

            DialogResult result = SD.ShowDialog();
            // On cancel, both the stored path and the file on disk stay unchanged.
            if (result != DialogResult.OK)
                return;

            XmlScriptName = SD.FileName;
            save();
        }

        /// <summary>
        /// Save the spritesheet in a XML script
        /// This file does not contain any information about location of texture or animations
        /// </summary>
        private void save()
        {
            // With no texture loaded there is no spritesheet, and no file is written.
            if (_textureEx == null)
                return;

            //Create XML file
            XmlTextWriter xmlWriter;
            try
            {
                xmlWriter = new XmlTextWriter(_xmlFilename, null);
            }
            catch (Exception e)
            {
                // A file that cannot be created, such as one in a read-only folder, is reported.
                MessageBox.Show(e.Message);
                return;
            }

            // A null encoding makes XmlTextWriter write UTF-8. An existing file at this path is
            // overwritten.
            xmlWriter.WriteStartDocument();
            {
                //Start root markup
                xmlWriter.WriteStartElement("Tileset");

                // Always written as false; each sprite is then listed below with its own
                // rectangle.
                xmlWriter.WriteStartAttribute("regularSprite");
                xmlWriter.WriteString("false");
                xmlWriter.WriteEndAttribute();

                //Write texture name
                xmlWriter.WriteStartElement("texturePath");
                // The texture is referenced by bare name, so whoever reads the file must know the
                // folder and extension.
                xmlWriter.WriteString(_textureName); //_textureName has no path and no extension
                xmlWriter.WriteEndElement();

                //For every sprite
                for (int i = 0; i < _textureEx.SpriteCount; i++)
                {
                    xmlWriter.WriteStartElement("spriteInfo");

                    //Sprite name
                    xmlWriter.WriteStartAttribute("name");
                    xmlWriter.WriteString(_textureEx.getSpriteName(i));
                    xmlWriter.WriteEndAttribute();

                    //Sprite rectangle
                    Rectangle spriteRect = _textureEx.Sprite(i);

                    xmlWriter.WriteStartAttribute("x");
                    xmlWriter.WriteString(spriteRect.X.ToString());
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteStartAttribute("y");
                    xmlWriter.WriteString(spriteRect.Y.ToString());
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteStartAttribute("width");
                    xmlWriter.WriteString(spriteRect.Width.ToString());
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteStartAttribute("height");
                    xmlWriter.WriteString(spriteRect.Height.ToString());
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteEndElement();
                }

                //End markup
                xmlWriter.WriteEndElement();

            }
            xmlWriter.WriteEndDocument();

            // Close flushes the writer; without it the file may be left incomplete.
            xmlWriter.Close();

            MessageBox.Show("Spritesheet saved");
        }

        #endregion
    }
}
