/*
 * Holds the state shared by every part of this form: an XNA device that draws into the panel's
 * window handle, the loaded texture and its sprite list, the scroll offset, the zoom and the
 * current mouse mode. InitializeComponent builds a toolbar over a group box that holds the panel
 * and two scroll bars, and wires their events to the handlers. Those handlers update the fields,
 * and render() draws from them. XmlScriptName keeps the script path and the window title in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GFXEditor
{
    public partial class wndSpritesheet : Form
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbOpenTexture;
        /// <summary>
        /// tsbNewSprite checks itself on click; MouseUp and Escape uncheck it when a sprite is
        /// finished or cancelled.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbNewSprite;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel tslSpriteName;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripTextBox tstbSpriteName;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbZoomIn;
        private System.Windows.Forms.ToolStripButton tsbZoomOut;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tsbRules;
        private System.Windows.Forms.ToolStripComboBox tscbRulesColor;

        private GraphicsDevice _device;                                   //!< Rendering device
        /// <summary>
        /// On Resize, the back buffer is set to the panel's size and the device is reset with these
        /// parameters.
        /// </summary>
        private PresentationParameters _param;                            //!< Presentation parameters
        private SpriteBatch _spriteBatch;                                 //!< XNA 2D rendering engine
        private GE.Visualisation.Visu _visualisation;                     //!< Encapsulation of some useful XNA functions

        /// <summary>
        /// Stays -1 until a texture or tileset loads; render and the scroll computations skip the
        /// texture while it is -1.
        /// </summary>
        private int _idTexture;                                           //!< Id of the texture used in the window
        private GE.Visualisation.TextureEx _textureEx;                    //!< Encapsulation for texture and sprite informations
        /// <summary>
        /// In zoomed panel pixels, equal to the scroll bar values; _textureRealPosition is its
        /// negation, where the texture is drawn.
        /// </summary>
        private Vector2 _textureScrollOffset;                             //!< Texture scroll displacement
        private Vector2 _textureRealPosition;                             //!< Texture position relative to the panel

        private bool _bSpriteFirstPointAdded;                             //!< Did the user click the panel during a sprite creation ?
        private bool _bDisplayRules;                                      //!< Display poiter indicator ?

        /// <summary>
        /// Only 1, 2, 4 or 8, doubled or halved by zoomIn and zoomOut. At zoom 4 with offset 20,
        /// panel x 100 maps to texture pixel (100+20)/4 = 30.
        /// </summary>
        private int _zoom;                                                //!< Zoom value for display
        /// <summary>
        /// Two corners in texture pixels: [0] is set on mouse press and [1] follows the pointer; on
        /// release the width becomes [1].X - [0].X.
        /// </summary>
        private Vector2[] _newSprite;                                     //!< Rectangle of the new sprite being created

        private int _idSpriteSelected;                                    //!< Id of the selected sprite, -1 if no sprite selected

        /// <summary>
        /// The resize modes begin on a press exactly on an edge of the selected sprite and end with
        /// the release.
        /// </summary>
        private enum eMode
        {
            eModeNone               = 0,
            eModeAddSprite          = 1,
            eModeResizeSpriteTop    = 2,
            eModeResizeSpriteBottom = 3,
            eModeResizeSpriteLeft   = 4,
            eModeResizeSpriteRight  = 5,
        }
        private eMode _userMode;                                          //!< Action currently performed by the user

        private enum eRulesColor
        {
            /// <summary>
            /// Values follow the order of the combo box items, Black then White.
            /// </summary>
            eColorBlack = 0,
            eColorWhite,
        }
        private eRulesColor _rulesColor;

        /// <summary>
        /// While empty, Save acts as Save As.
        /// </summary>
        private string _xmlFilename;                                      //!< Name of the XML script of the spritesheet, (with full path)
        private string _textureName;                                      //!< Name of the texture of the spritesheet, (without path and extension)

        /// <summary>
        /// Release the resources used by the components
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Building of the window
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wndSpritesheet));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbOpenTexture = new System.Windows.Forms.ToolStripButton();
            this.tsbNewSprite = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tslSpriteName = new System.Windows.Forms.ToolStripLabel();
            this.tstbSpriteName = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsbZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRules = new System.Windows.Forms.ToolStripButton();
            this.tscbRulesColor = new System.Windows.Forms.ToolStripComboBox();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.panel = new System.Windows.Forms.Panel();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.toolStrip1.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpenTexture,
            this.tsbNewSprite,
            this.toolStripSeparator1,
            this.tsbSave,
            this.tsbSaveAs,
            this.toolStripSeparator3,
            this.tslSpriteName,
            this.tstbSpriteName,
            this.toolStripSeparator2,
            this.tsbZoomIn,
            this.tsbZoomOut,
            this.toolStripSeparator4,
            this.tsbRules,
            this.tscbRulesColor});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(931, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbOpenTexture
            // 
            this.tsbOpenTexture.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbOpenTexture.Image = ((System.Drawing.Image)(resources.GetObject("tsbOpenTexture.Image")));
            this.tsbOpenTexture.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpenTexture.Name = "tsbOpenTexture";
            this.tsbOpenTexture.Size = new System.Drawing.Size(78, 22);
            this.tsbOpenTexture.Text = "Open Texture";
            this.tsbOpenTexture.Click += new System.EventHandler(this.tsbOpenTexture_Click);
            // 
            // tsbNewSprite
            // 
            this.tsbNewSprite.CheckOnClick = true;
            this.tsbNewSprite.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbNewSprite.Image = ((System.Drawing.Image)(resources.GetObject("tsbNewSprite.Image")));
            this.tsbNewSprite.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbNewSprite.Name = "tsbNewSprite";
            this.tsbNewSprite.Size = new System.Drawing.Size(63, 22);
            this.tsbNewSprite.Text = "New Sprite";
            this.tsbNewSprite.Click += new System.EventHandler(this.tsbNewSprite_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbSave
            // 
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbSave.Image")));
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(35, 22);
            this.tsbSave.Text = "Save";
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // tsbSaveAs
            // 
            this.tsbSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveAs.Image")));
            this.tsbSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveAs.Name = "tsbSaveAs";
            this.tsbSaveAs.Size = new System.Drawing.Size(50, 22);
            this.tsbSaveAs.Text = "Save As";
            this.tsbSaveAs.Click += new System.EventHandler(this.tsbSaveAs_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tslSpriteName
            // 
            this.tslSpriteName.Name = "tslSpriteName";
            this.tslSpriteName.Size = new System.Drawing.Size(126, 22);
            this.tslSpriteName.Text = "Selected Sprite\'s Name : ";
            // 
            // tstbSpriteName
            // 
            this.tstbSpriteName.Name = "tstbSpriteName";
            this.tstbSpriteName.Size = new System.Drawing.Size(200, 25);
            this.tstbSpriteName.TextChanged += new System.EventHandler(this.tstbSpriteName_TextChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbZoomIn
            // 
            this.tsbZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("tsbZoomIn.Image")));
            this.tsbZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomIn.Name = "tsbZoomIn";
            this.tsbZoomIn.Size = new System.Drawing.Size(50, 22);
            this.tsbZoomIn.Text = "Zoom In";
            this.tsbZoomIn.Click += new System.EventHandler(this.tsbZoomIn_Click);
            // 
            // tsbZoomOut
            // 
            this.tsbZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("tsbZoomOut.Image")));
            this.tsbZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbZoomOut.Name = "tsbZoomOut";
            this.tsbZoomOut.Size = new System.Drawing.Size(58, 22);
            this.tsbZoomOut.Text = "Zoom Out";
            this.tsbZoomOut.Click += new System.EventHandler(this.tsbZoomOut_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbRules
            // 
            this.tsbRules.CheckOnClick = true;
            this.tsbRules.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbRules.Image = ((System.Drawing.Image)(resources.GetObject("tsbRules.Image")));
            this.tsbRules.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRules.Name = "tsbRules";
            this.tsbRules.Size = new System.Drawing.Size(37, 22);
            this.tsbRules.Text = "Rules";
            this.tsbRules.Click += new System.EventHandler(this.tsbRules_Click);
            // 
            // tscbRulesColor
            // 
            this.tscbRulesColor.Items.AddRange(new object[] {
            "Black",
            "White"});
            this.tscbRulesColor.Name = "tscbRulesColor";
            this.tscbRulesColor.Size = new System.Drawing.Size(121, 25);
            this.tscbRulesColor.SelectedIndexChanged += new System.EventHandler(this.tscbRulesColor_SelectedIndexChanged);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.panel);
            this.groupBox.Controls.Add(this.hScrollBar);
            this.groupBox.Controls.Add(this.vScrollBar);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 25);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(931, 414);
            this.groupBox.TabIndex = 1;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Texture";
            // 
            // panel
            // 
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(3, 16);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(908, 378);
            this.panel.TabIndex = 0;
            this.panel.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Paint);
            this.panel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_MouseClick);
            this.panel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
            this.panel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_MouseMove);
            this.panel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_MouseUp);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar.Location = new System.Drawing.Point(3, 394);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(908, 17);
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(911, 16);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 395);
            this.vScrollBar.TabIndex = 0;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // wndSpritesheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(931, 439);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.toolStrip1);
            this.KeyPreview = true;
            this.Name = "wndSpritesheet";
            this.Text = "Spritesheet";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.wndSpritesheet_KeyDown);
            this.Resize += new System.EventHandler(this.wndSpritesheet_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public string XmlScriptName
        {
            get
            {
                return _xmlFilename;
            }
            set
            {
                _xmlFilename = value;
                // The constructor sets "", which leaves the title "Spritesheet ".
                this.Text = "Spritesheet " + value;
            }
        }
    }
}
