using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Point = System.Drawing.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace GFXEditor
{
    public partial class wndSpritesheet : Form
    {
        /// <summary>
        /// Open texture
        /// </summary>
        private bool openTexture()
        {
            OpenFileDialog OD = new OpenFileDialog();

            OD.Title = "Select texture";
            OD.Filter = "PNG Files (*.png)|*.png";

            DialogResult result = OD.ShowDialog();
            if (result != DialogResult.OK)
                return false;

            //Attempt to load texture
            _idTexture = _visualisation.loadTextureEx(OD.FileName);
            // On failure _idTexture is -1, so rendering, scrolling and clicks behave as if no
            // texture were loaded.
            if (_idTexture == -1)
                return false;

            _textureEx = _visualisation.getTextureEx(_idTexture);

            //For save
            _textureName = _textureEx.Name;
            int index = _textureName.LastIndexOfAny(new char[] { '\\', '/' });
            // Same trimming as the file constructor: no folder, and the last four characters are
            // dropped.
            _textureName = _textureName.Substring(index + 1, _textureName.Length - index - 5);

            //Calculate maximum
            this.computeVScrollMax();
            this.computeHScrollMax();

            render();

            return true;
        }

        /// <summary>
        /// Move the zoom up
        /// </summary>
        private void zoomIn()
        {
            //Verify if the zoom is at its maximum
            if (_zoom == 8)
                return;

            // The steps are 1, 2, 4, 8. Scroll maxima change with zoom, so they are recomputed
            // before rendering.
            _zoom *= 2;

            this.computeVScrollMax();
            this.computeHScrollMax();
            

            render();
        }

        /// <summary>
        /// Move the zoom down
        /// </summary>
        private void zoomOut()
        {
            //Verify if the zoom is at its minimum
            if (_zoom == 1)
                return;

            // Halving from 8 gives 4, 2, then 1. The guard above prevents reaching 0, which the
            // coordinate conversions divide by.
            _zoom = (int)(_zoom * 0.5f);

            this.computeVScrollMax();
            this.computeHScrollMax();

            render();
        }

        /// <summary>
        /// Compute potential values for scroll bar
        /// </summary>
        private void computeVScrollMax()
        {
            if (_idTexture == -1)
                return;

            // The maximum is how far the zoomed texture overflows the panel. A 256 px texture at
            // zoom 4 in a 378 px panel gives 1024 - 378 = 646.
            int textureHeight = _visualisation.getTextureHeight(_idTexture) * _zoom;

            //Ajust the scroll bar, if the panel can contain the texture just set the scroll to 0
            if (textureHeight > panel.Height)
                vScrollBar.Maximum = textureHeight - panel.Height;
            else
                vScrollBar.Maximum = 0;
        }

        /// <summary>
        /// Compute potential values for scroll bar
        /// </summary>
        private void computeHScrollMax()
        {
            if (_idTexture == -1)
                return;

            int textureWidth = _visualisation.getTextureWidth(_idTexture) * _zoom;

            //Ajust the scroll bar, if the panel can contain the texture just set the scroll to 0
            if (textureWidth > panel.Width)
                hScrollBar.Maximum = textureWidth - panel.Width;
            else
                hScrollBar.Maximum = 0;
        }

        /// <summary>
        /// Render the texture, its sprites, the rules and the sprite being created
        /// </summary>
        private void render()
        {
            _visualisation.preRender(false); //Not an animation

            if (_idTexture != -1)
            {
                _visualisation.displayTexture(_idTexture, _textureRealPosition, new Vector2(0, 0), 0f, //Rotation 0
                    new Vector2(_zoom, _zoom));

                for (int i = 0; i < _textureEx.SpriteCount; i++)
                {
                    //Order : zoom => offset
                    Rectangle spriteRect = _textureEx.Sprite(i);
                    // Scale first, then subtract the offset, because the scroll offset is in
                    // zoomed panel pixels. X=10 at zoom 2 with scroll 5 gives 15.
                    spriteRect.X *= _zoom;
                    spriteRect.Y *= _zoom;
                    spriteRect.X -= (int)_textureScrollOffset.X;
                    spriteRect.Y -= (int)_textureScrollOffset.Y;
                    spriteRect.Width *= _zoom;
                    spriteRect.Height *= _zoom;

                    if (_rulesColor == eRulesColor.eColorBlack)
                        _visualisation.displayBlackRectangle(spriteRect);
                    else
                        _visualisation.displayWhiteRectangle(spriteRect);
                }
            }


            if (_bDisplayRules)
            {
                //Targeting rules
                Point mousePos = panel.PointToClient(Control.MousePosition); //Mouse position

                Vector2 mousePosAdjust = new Vector2(mousePos.X, mousePos.Y);
                // Snaps the crosshair to the top-left of the zoomed texture pixel under the
                // cursor.
                mousePosAdjust = getPanelPositionToPixelPosition(mousePosAdjust);

                Vector2[] hRule = new Vector2[2];
                hRule[0].X = 0;
                // Both guide lines span the whole panel, whatever the texture size.
                hRule[1].X = panel.Width;
                hRule[0].Y = hRule[1].Y = mousePosAdjust.Y;

                Vector2[] vRule = new Vector2[2];
                vRule[0].Y = 0;
                vRule[1].Y = panel.Height;
                vRule[0].X = vRule[1].X = mousePosAdjust.X;

                if (_rulesColor == eRulesColor.eColorBlack)
                {
                    _visualisation.displayBlackPolygon(hRule);
                    _visualisation.displayBlackPolygon(vRule);
                }
                else
                {
                    _visualisation.displayWhitePolygon(hRule);
                    _visualisation.displayWhitePolygon(vRule);
                }
            
            }

            if (_bSpriteFirstPointAdded)
            {
                Vector2[] outline = new Vector2[4];
                // Corners in drawing order: anchor, (end.X, anchor.Y), end, (anchor.X, end.Y).
                outline[0] = _newSprite[0];
                outline[1] = _newSprite[0];                 
                outline[1].X = _newSprite[1].X;
                outline[2] = _newSprite[1];
                outline[3] = _newSprite[1];
                outline[3].X = _newSprite[0].X;

                for (int i = 0; i < 4; i++)
                {
                    // Texture-to-panel conversion, the inverse of
                    // getPanelPositionToTexturePosition without truncation.
                    outline[i] *= _zoom;
                    outline[i] -= _textureScrollOffset;
                }

                if (_rulesColor == eRulesColor.eColorBlack)
                    _visualisation.displayBlackPolygon(outline);
                else
                    _visualisation.displayWhitePolygon(outline);
            }

            _visualisation.postRender();
            // Shows the back buffer in the window given by DeviceWindowHandle, which is the panel.
            _device.Present();
        }

        /// <summary>
        /// Snap any panel position to the pixel grid of the zoomed texture
        /// </summary>
        private Vector2 getPanelPositionToPixelPosition(Vector2 v)
        {
            // Zoom 4, scroll 0, panel x 13: 13 / 4 = 3.25, truncated to 3, times 4 gives 12. The
            // line sits on the left edge of texture pixel 3.
            Vector2 vTemp = v + _textureScrollOffset;
            vTemp /= _zoom;
            vTemp.X = (int)vTemp.X;
            vTemp.Y = (int)vTemp.Y;
            vTemp *= _zoom;
            vTemp -= _textureScrollOffset;
            
            return vTemp;
        }

        /// <summary>
        /// Get the texture position corresponding to any panel position
        /// </summary>
        private Vector2 getPanelPositionToTexturePosition(Vector2 v)
        {
            Vector2 vTemp = v;
            vTemp += _textureScrollOffset;
            // Zoom 2, scroll 10, panel x 25: (25 + 10) / 2 = 17.5, truncated to texture pixel 17.
            vTemp /= _zoom;

            vTemp.X = (int)vTemp.X;
            vTemp.Y = (int)vTemp.Y;
            
            return vTemp;
        }
    }
}
