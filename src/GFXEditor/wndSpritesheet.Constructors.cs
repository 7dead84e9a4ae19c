using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GFXEditor
{
    public partial class wndSpritesheet : Form
    {
        /// <summary>
        /// Initialization with default parameter
        /// </summary>
        public wndSpritesheet()
        {
            InitializeComponent();

            _idTexture = -1;
            _textureScrollOffset = new Vector2(0f, 0f);
            _textureRealPosition = new Vector2(0f, 0f);
            _zoom = 1;
            _textureEx = null;
            _bDisplayRules = false;
            _newSprite = new Vector2[2];
            _bSpriteFirstPointAdded = false;
            _idSpriteSelected = -1;
            tstbSpriteName.Text = "No Sprite Selected";
            _userMode = eMode.eModeNone;
            // Set through the property so the title is updated too. tsbSave_Click reads the empty
            // value as "never saved".
            XmlScriptName = "";
            _textureName = "";

            //Display rules
            tscbRulesColor.SelectedIndex = 0;
            _rulesColor = eRulesColor.eColorBlack;

            //Rendering device
            _param = new PresentationParameters();
            // XNA renders into the panel's window, not the form's. Reading panel.Handle needs the
            // control to exist, so this must come after InitializeComponent.
            _param.DeviceWindowHandle = panel.Handle;
            _param.IsFullScreen = false;
            _device = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.HiDef, _param);

            //2D rendering engine
            _spriteBatch = new SpriteBatch(_device);

            //Encapsulation of some parts of XNA
            _visualisation = new GE.Visualisation.Visu();
            _visualisation.init(_device);

            // The scroll maxima stay zero until a texture is loaded and
            // computeVScrollMax/computeHScrollMax run.
            vScrollBar.Minimum = 0;
            vScrollBar.Maximum = 0;

            hScrollBar.Minimum = 0;
            hScrollBar.Maximum = 0;

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Initialization with a spritesheet
        /// </summary>
        /// <param name="xmlScriptFilename">Path and name of the XML script</param>
        public wndSpritesheet(string xmlScriptFilename)
            : this() //Call default constructor
        {
            //Attempt to load the script file
            _idTexture = _visualisation.loadTileset(xmlScriptFilename);
            // On failure the window stays empty: _textureEx is null and XmlScriptName is empty, so
            // a later Save asks for a file.
            if (_idTexture == -1) return; //If the file could not be loaded, use default value

            _textureEx = _visualisation.getTextureEx(_idTexture);

            XmlScriptName = xmlScriptFilename;

            _textureName = _textureEx.Name;
            int index = _textureName.LastIndexOfAny(new char[] { '\\', '/' });
            // Keeps the text after the last backslash or slash and drops the last four characters,
            // which assumes a ".png"-style extension. "C:\art\hero.png" has length 15 and index 6, so
            // Substring(7, 4) gives "hero".
            _textureName = _textureName.Substring(index + 1, _textureName.Length - index - 5);            
        }
    }
}
