/*
 * Level editor window that draws a level with an XNA GraphicsDevice on panelLevel and a sprite
 * preview on panelSprite on each timer tick. It lets the user place, move, resize and delete
 * sprites, platforms, ladders, spikes and entities. Entity types come from compiling the game's
 * entity sources at run time and emitting an Editor type per class, whose public fields mirror the
 * class's writable properties; reflection then drives their option controls, drawing, saving and
 * loading. Mouse handlers act on the _userMode state machine, _selectionMode picks which list a
 * click searches, and _iIdSelectedElementInLevel indexes that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GE.Visualisation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GFXEditor.Level;
using System.Reflection.Emit;
using System.Reflection;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.IO;

namespace GFXEditor
{
    public partial class wndLevel : Form
    {
        /// <summary>
        /// Size of the level in world units. Scroll maxima are this times the zoom minus the panel
        /// size, so at zoom 2 with an 823 pixel wide panel the horizontal maximum is 20000 - 823 =
        /// 19177.
        /// </summary>
        private const int LEVEL_WIDTH = 10000;
        private const int LEVEL_HEIGHT = 10000;

        #region Enums
        /// <summary>
        /// The order must match the items added to tscbSelection in the constructor, because
        /// tscbSelection_SelectedIndexChanged casts the combo index straight to this enum: Sprite
        /// 0, Platform 1, Ladder 2, Spike 3, Entity 4. eSelectNone and eSelectCount have no combo
        /// item.
        /// </summary>
        enum eSelectionMode
        {
            eSelectSprite,
            eSelectPlatform,
            eSelectLadder,
            eSelectSpike,
            eSelectEntity,
            eSelectNone,
            eSelectCount,
        };

        /// <summary>
        /// State of the mouse interaction. Add modes are entered from the tool buttons, selected
        /// modes from a click that hits something, and move or resize modes from a mouse down on a
        /// selected element; MouseUp returns move and resize modes to the matching selected mode.
        /// </summary>
        private enum eUserMode
        {
            eAddSprite,
            eMoveSprite,
            eMovePlayer,
            eNone,
            eAddPlatform,
            eSelectedPlatform,
            eResizePlatformTop,
            eResizePlatformBottom,
            eResizePlatformLeft,
            eResizePlatformRight,
            eAddLadder,
            eSelectedLadder,
            eResizeLadderTop,
            eResizeLadderBottom,
            eResizeLadderLeft,
            eResizeLadderRight,
            eAddSpike,
            eSelectedSpike,
            eResizeSpikeTop,
            eResizeSpikeLeft,
            eResizeSpikeRight,
            eResizeSpikeBottom,
            eAddEntity,
            eSelectedEntity,
            eMoveEntity,
            eModeCount,
        };
        #endregion

        /// <summary>
        /// Which list a click in eNone or in a selected mode searches; set from tscbSelection.
        /// </summary>
        eSelectionMode _selectionMode;
        /// <summary>
        /// Instance of an emitted Editor type while in eAddEntity. It follows the mouse through its
        /// Position field and is appended to the level's entity list by the next click.
        /// </summary>
        private object _newEntity;
        /// <summary>
        /// Set by the mouse down that anchors a new platform, ladder or spike; until then mouse
        /// moves do not stretch _newRectangle. Cleared by the tool buttons and by the mouse up that
        /// stores the rectangle.
        /// </summary>
        private bool _bFirstPointAdded;
        /// <summary>
        /// Rectangle being drawn in an add mode, in world units; its X and Y are the anchor and its
        /// size follows the mouse.
        /// </summary>
        private Rectangle _newRectangle;
        /// <summary>
        /// Zoom factor, a power of two from 1 to 8; zoomIn doubles it and zoomOut halves it.
        /// </summary>
        private int _iZoom;
        /// <summary>
        /// Target of Save; the empty string means the level has no file yet, and Save then asks for
        /// one.
        /// </summary>
        private string _filename;
        /// <summary>
        /// Corners of a 30 by 30 square starting at the origin, in the order top left, top right,
        /// bottom right, bottom left; the screen array beside it gets four slots of its own.
        /// </summary>
        private Vector2[] _v2PlayerRectangle;
        private Vector2[] _v2PlayerRectangleScreen;
        /// <summary>
        /// Sprite being placed in eAddSprite; it is drawn at the mouse and added to the sprite list
        /// on click.
        /// </summary>
        private Entity _addedEntity;   
        private eUserMode _userMode;
        /// <summary>
        /// Top left of the view in zoomed pixels, copied from the scroll bar values; it is not
        /// divided by the zoom.
        /// </summary>
        private Vector2 _v2CameraPosition;
        private Level.Level _level;
        /// <summary>
        /// Drives renderLevel and renderSprite every 16 ms on the UI thread.
        /// </summary>
        private Timer _refreshScreenTimer;
        private Visu _visuLevel;
        /// <summary>
        /// Kept so wndLevel_Resize can change the back buffer size and reset the device with the
        /// same settings.
        /// </summary>
        private PresentationParameters _param;
        private GraphicsDevice _device;
        /// <summary>
        /// Parallel to cbListSprite.Items: entry i holds the texture and sprite ids for combo item
        /// i.
        /// </summary>
        private List<comboBoxItem> _spriteListComboBoxItem;
        /// <summary>
        /// Texture and sprite id chosen in cbListSprite; -1 until a sprite is chosen, which
        /// addSprite and the preview check before using them.
        /// </summary>
        private int _iIdTextureSelectedSprite;
        private int _iIdSpriteSelectedSprite;
        /// <summary>
        /// Index of the selected element in the list named by _userMode and _selectionMode
        /// (platforms, ladders, spikes, entities or sprites); -1 means nothing is selected.
        /// </summary>
        private int _iIdSelectedElementInLevel;
        /// <summary>
        /// Option panel for each compiled entity class, keyed by the game class name without the
        /// Editor prefix.
        /// </summary>
        private Dictionary<string, panelEntity> _listPanelEntity;
        /// <summary>
        /// Emitted editor types keyed by "Editor" plus the game class name, as built by
        /// createEditorEntity and looked up by tsbAddEntity_Click and loadEntity.
        /// </summary>
        private Dictionary<string, Type> _listEditorEntityType;

        /// <summary>
        /// InitializeComponent must run first since everything after it sets up its controls, and
        /// the graphics device needs panelLevel's window handle. createEditorEntity needs
        /// _visuLevel to load entity tilesets, so it runs after Visu init.
        /// </summary>
        public wndLevel()
        {
            InitializeComponent();

            _iZoom = 1;
            _filename = "";
            // At zoom 1 with the designer's 470 pixel panel this gives 10000 - 470 = 9530.
            VScrollBarLevel.Maximum = LEVEL_HEIGHT - panelLevel.Height;
            HScrollBarLevel.Maximum = LEVEL_WIDTH - panelLevel.Width;

            _iIdSelectedElementInLevel = -1;

            _addedEntity = null;
            _userMode = eUserMode.eNone;

            _spriteListComboBoxItem = new List<comboBoxItem>();
            _iIdTextureSelectedSprite = -1;
            _iIdSpriteSelectedSprite = -1;

            _v2CameraPosition = new Vector2(0.0f);
            gbEntity.Visible = false;
            _listPanelEntity = new Dictionary<string, panelEntity>();
            _listEditorEntityType = new Dictionary<string, Type>();
            _selectionMode = eSelectionMode.eSelectSprite;

            tscbSelection.Items.Add("Sprite");
            tscbSelection.Items.Add("Platform");
            tscbSelection.Items.Add("Ladder");
            tscbSelection.Items.Add("Spike");
            tscbSelection.Items.Add("Entity");
            // Setting the index raises tscbSelection_SelectedIndexChanged, which sets
            // _selectionMode from index 0, eSelectSprite.
            tscbSelection.SelectedIndex = 0;

            _param = new PresentationParameters();
            // Rendering goes to panelLevel by default; renderSprite presents into panelSprite by
            // passing that panel's handle explicitly.
            _param.DeviceWindowHandle = panelLevel.Handle;
            _param.IsFullScreen = false;
            
            // One device and one Visu are created here and shared by the level view and the sprite
            // preview.
            _device = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, GraphicsProfile.HiDef, _param);
            _visuLevel = new Visu();
            _visuLevel.init(_device);
            
            _level = new Level.Level(_visuLevel);

            _refreshScreenTimer = new Timer();
            // 16 ms gives about 60 redraws a second.
            _refreshScreenTimer.Interval = 16;
            _refreshScreenTimer.Tick += _refreshScreenTimer_Tick;
            _refreshScreenTimer.Start();

            _v2PlayerRectangle = new Vector2[4];
            _v2PlayerRectangle[0] = new Vector2(0.0f);
            _v2PlayerRectangle[1] = new Vector2(30.0f, 0.0f);
            _v2PlayerRectangle[2] = new Vector2(30.0f, 30.0f);
            _v2PlayerRectangle[3] = new Vector2(0.0f, 30.0f);
            _v2PlayerRectangleScreen = new Vector2[4];

            createEditorEntity();
        }

        /// <summary>
        /// Chaining to the default constructor builds the entity types first, which loadEntity
        /// needs in order to find the Editor types named in the file. The title and the name box
        /// are set whether load succeeded or not.
        /// </summary>
        public wndLevel(String filename)
            : this()
        {
            load(filename);
            Text = "Level "+filename;
            tstbLevelName.Text = _level._name;
        }

        /// <summary>
        /// Builds the entity catalogue. It reads Options.xml beside the executable, compiles every
        /// .cs file under SrcRoot into an in-memory library, and for each concrete class in
        /// GE.World.Entities that can be created with no arguments adds a combo entry, an option
        /// panel with one control per writable property, and an emitted Editor type with a public
        /// field per property plus static EDITOR_TILESET and EDITOR_SPRITE ids.
        /// </summary>
        private void createEditorEntity()
        {
            AssemblyName assemblyName = new AssemblyName("EditorEntities.dll");
            AppDomain appDomain = AppDomain.CurrentDomain;
            // Run access keeps the emitted Editor types in memory only; they stay in this module
            // for the rest of the process.
            AssemblyBuilder assemblyBuilder = appDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule("GameEntities");

            // The game's entity sources are under SrcRoot of Options.xml beside the exe. Without
            // it the window opens with no entity types.
            Options.Options options;
            // The file must exist and deserialize; a read or parse exception is not caught here
            // and leaves the constructor.
            using (StreamReader reader = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Options.xml")))
                options = (Options.Options)new System.Xml.Serialization.XmlSerializer(typeof(Options.Options)).Deserialize(reader);
            if (options.SrcRoot == null)
                return;
            // All subfolders are searched, so every .cs file under the root goes into one
            // compilation.
            var allFiles = Directory.GetFiles(options.SrcRoot, "*.cs", SearchOption.AllDirectories);

            CSharpCodeProvider provider = new CSharpCodeProvider();

            CompilerParameters cp = new CompilerParameters();

            // on génère pour une librairie
            cp.CompilerOptions = "/target:library";
            // on ne veut pas un éxécutable
            cp.GenerateExecutable = false;
            // on génère en mémoire
            cp.GenerateInMemory = true;
            // on ne veut pas d'informations de déboguage
            cp.IncludeDebugInformation = false;

            cp.ReferencedAssemblies.Add("System.dll");
            cp.ReferencedAssemblies.Add("System.Core.dll");
            cp.ReferencedAssemblies.Add("System.Xml.dll");
            // Besides the three System libraries, only the assembly that defines Vector2 is
            // referenced, which the entity sources need for Vector2 and Rectangle.
            cp.ReferencedAssemblies.Add(typeof(Vector2).Assembly.Location);

            // All files are compiled together; if any error is reported, only the first is shown
            // and no entity type is registered, leaving cbEntityType empty.
            CompilerResults cr = provider.CompileAssemblyFromFile(cp, allFiles);

            // génération d'un message selon le succès de la compilation
            if (cr.Errors.HasErrors)
                MessageBox.Show(cr.Errors[0].ErrorText);
            else
            {
                TypeBuilder typeBuilder = null;

                System.Type[] types = cr.CompiledAssembly.GetTypes();
                foreach (Type t in types)
                {
                    // Only classes in this namespace become entity types; structs, enums and other
                    // namespaces are ignored.
                    if (t.Namespace == "GE.World.Entities" && t.IsClass)
                    {
                        // The panel is made before the checks below but is stored only once the
                        // class passes them.
                        panelEntity editorEntityPanel = new panelEntity(t.Name);

                        typeBuilder = moduleBuilder.DefineType("Editor" + t.Name, TypeAttributes.Public);
                        string tileSetNomVar = string.Empty;
                        string spriteNomVar = string.Empty;
                        Object obj = null;
                        // Abstract classes cannot be created, and an instance is needed to read
                        // the EDITOR_* property values.
                        if(t.IsAbstract)
                            continue;

                        try
                        {
                            // Classes whose parameterless construction fails, or that have no such
                            // constructor, are skipped without a message.
                            obj = Activator.CreateInstance(t);
                        }
                        catch (Exception e)
                        {
                            continue;
                        }

                        // The combo and the dictionary get the same name, which
                        // cbEntityType_SelectedIndexChanged relies on to find the panel for the
                        // chosen item.
                        cbEntityType.Items.Add(t.Name);
                        _listPanelEntity.Add(t.Name, editorEntityPanel);

                        // Only public properties are considered.
                        PropertyInfo[] tabPropertyInfo = t.GetProperties();

                        foreach (PropertyInfo p in tabPropertyInfo)
                        {
                            // EDITOR_TILESET and EDITOR_SPRITE are read from the instance as
                            // strings naming the tileset and the sprite in it. If they are
                            // read-only, the CanWrite test below skips them, so they get no
                            // control and no field from this loop.
                            if (p.Name == "EDITOR_TILESET")
                                tileSetNomVar = (string)p.GetValue(obj, null);
                            else if(p.Name == "EDITOR_SPRITE")
                                spriteNomVar = (string)p.GetValue(obj, null);


                            // Read-only properties get neither a control nor an editor field, so
                            // they are neither edited nor saved.
                            if (p.CanWrite == false)
                                continue;

                            // Enum properties get a combo of the enum's names; the switch below
                            // matches only fixed type names, so an enum adds nothing more there.
                            if (p.PropertyType.IsEnum)
                            {
                                ComboBox n = new ComboBox();
                                n.Tag = p.Name;
                                editorEntityPanel.addControl(p.Name, n);
                                Type baseType = p.PropertyType.GetEnumUnderlyingType();

                                // GetEnumNames lists names by value, so a combo index equals the
                                // enum value only when the values run 0, 1, 2 without gaps;
                                // displayAndFillEntityPanel sets SelectedIndex from the value.
                                n.Items.AddRange(p.PropertyType.GetEnumNames());
                                n.SelectedIndexChanged += newComboBoxEnum_SelectedIndexChanged;
                            }
                            // Each supported type gets text boxes or a check box whose Tag is the
                            // property name plus a suffix; the TextChanged handlers strip that
                            // suffix to find the field. Other types still get a field below but no
                            // control.
                            switch (p.PropertyType.Name)
                            {
                                case "Rectangle":
                                    TextBox rectanglePositionX = new TextBox();
                                    // For a property named Trigger the four tags are "Trigger X",
                                    // "Trigger Y", "Trigger Width" and "Trigger Height".
                                    rectanglePositionX.Tag = p.Name + " X";
                                    editorEntityPanel.addControl(p.Name + " X : ", rectanglePositionX);
                                    rectanglePositionX.TextChanged += newTextBoxRecX_TextChanged;

                                    TextBox rectanglePositionY = new TextBox();
                                    rectanglePositionY.Tag = p.Name + " Y";
                                    editorEntityPanel.addControl(p.Name + " Y : ", rectanglePositionY);
                                    rectanglePositionY.TextChanged += newTextBoxRecY_TextChanged;

                                    TextBox rectangleWidth = new TextBox();
                                    rectangleWidth.Tag = p.Name + " Width";
                                    editorEntityPanel.addControl(p.Name + " Width : ", rectangleWidth);
                                    rectangleWidth.TextChanged += newTextBoxRecWidth_TextChanged;

                                    TextBox rectangleHeight = new TextBox();
                                    rectangleHeight.Tag = p.Name + " Height";
                                    editorEntityPanel.addControl(p.Name + " Height : ", rectangleHeight);
                                    rectangleHeight.TextChanged += newTextBoxRecHeight_TextChanged;
                                    break;
                                case "Vector2":
                                    TextBox vectorX = new TextBox();
                                    vectorX.Tag = p.Name + " X";
                                    editorEntityPanel.addControl(p.Name + " X : ", vectorX);
                                    vectorX.TextChanged += newTextBoxX_TextChanged;

                                    TextBox vectorY = new TextBox();
                                    vectorY.Tag = p.Name + " Y";
                                    editorEntityPanel.addControl(p.Name + " Y : ", vectorY);
                                    vectorY.TextChanged += newTextBoxY_TextChanged;
                                    break;
                                case "Boolean":
                                    CheckBox boolean = new CheckBox();
                                    boolean.Text = "";
                                    boolean.Tag = p.Name;
                                    editorEntityPanel.addControl(p.Name, boolean);
                                    boolean.CheckedChanged += newCheckBox_CheckedChanged;
                                    break;
                                case "Int32":
                                    TextBox integer = new TextBox();
                                    integer.Tag = p.Name;
                                    editorEntityPanel.addControl(p.Name, integer);
                                    integer.TextChanged += newTextBoxInt32_TextChanged;
                                    break;
                                case "Single":
                                    TextBox single = new TextBox();
                                    single.Tag = p.Name;
                                    editorEntityPanel.addControl(p.Name, single);
                                    single.TextChanged += newTextBoxSingle_TextChanged;
                                    break;
                            }

                            // The editor field has the property's name and type, so saved files
                            // and reflection lookups use the game property names unchanged.
                            typeBuilder.DefineField(p.Name, p.PropertyType, FieldAttributes.Public);

                        }

                        // Static, so all instances of this editor type share one tileset and
                        // sprite id; renderLevel reads them with GetValue(null).
                        typeBuilder.DefineField("EDITOR_TILESET", typeof(int), FieldAttributes.Family | FieldAttributes.Static | FieldAttributes.FamANDAssem);
                        typeBuilder.DefineField("EDITOR_SPRITE", typeof(int), FieldAttributes.Family | FieldAttributes.Static | FieldAttributes.FamANDAssem);

                        // CreateType completes the emitted type; its static fields can be set only
                        // on the created type, which is what the lookup below fetches.
                        _listEditorEntityType.Add(("Editor" + t.Name), typeBuilder.CreateType());

                        // Without an EDITOR_TILESET value both ids stay 0.
                        int idTileset = 0;
                        int idSprite = 0;

                        if (tileSetNomVar != string.Empty)
                        {
                            // Loading here puts the tileset into _visuLevel, but the sprite combo
                            // is refreshed only by openTileset.
                            idTileset = _visuLevel.loadTileset(tileSetNomVar);
                            idSprite = _visuLevel.getSpriteId(idTileset, spriteNomVar);
                        }

                        Type editorEntity = _listEditorEntityType["Editor" + t.Name];

                        editorEntity.GetField("EDITOR_TILESET").SetValue(null, idTileset);
                        editorEntity.GetField("EDITOR_SPRITE").SetValue(null, idSprite);

                        // Sizes the layout to fit all the controls added for this class.
                        editorEntityPanel._layout.Size = editorEntityPanel._layout.PreferredSize;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the chosen enum name back to the selected entity by parsing it into the field's
        /// enum type. Returns when no entity index is in range, or when the selected entity's type
        /// has no field with the control's name, as when the panel shown belongs to another type.
        /// </summary>
        private void newComboBoxEnum_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox n = (ComboBox)sender;
            string nom = n.Tag as string;

            // The shared selection index may belong to another list; the range check keeps it from
            // reading past the end of _listEntity.
            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo info = o.GetType().GetField(nom);

            if (info == null)
                return;

            info.SetValue(o, Enum.Parse(info.FieldType, n.SelectedItem as String));
            
        }

        /// <summary>
        /// Sets only the height of a Rectangle field from the text box. The tag ends in " Height",
        /// 7 characters, so "Trigger Height" gives the field name "Trigger". Text that does not
        /// parse as a float leaves the field unchanged; a parsed value is truncated toward zero, so
        /// 12.9 becomes 12.
        /// </summary>
        private void newTextBoxRecHeight_TextChanged(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;
            nom = nom.Substring(0, nom.Length - 7);

            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {
                    // Rectangle is a struct: the boxed copy is changed and written back with
                    // SetValue, or the entity would not change.
                    Rectangle r = (Rectangle)f.GetValue(o);
                    float result = 0.0f;
                    bool isFloat = float.TryParse(t.Text, out result);
                    if (!isFloat)
                        return;

                    r.Height = (int)result;
                    f.SetValue(o, r);

                    break;
                }
            }
        }
        
        /// <summary>
        /// Same as the height handler but for Width; the " Width" suffix is 6 characters.
        /// </summary>
        private void newTextBoxRecWidth_TextChanged(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;
            nom = nom.Substring(0, nom.Length - 6);

            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {

                    Rectangle r = (Rectangle)f.GetValue(o);
                    float result = 0.0f;
                    bool isFloat = float.TryParse(t.Text, out result);
                    if (!isFloat)
                        return;

                    r.Width = (int)result;
                    f.SetValue(o, r);


                    break;
                }
            }
        }

        /// <summary>
        /// Sets the rectangle's Y; the " Y" suffix is 2 characters.
        /// </summary>
        private void newTextBoxRecY_TextChanged(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;
            nom = nom.Substring(0, nom.Length - 2);

            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {
                    Rectangle r = (Rectangle)f.GetValue(o);
                    float result = 0.0f;
                    bool isFloat = float.TryParse(t.Text, out result);
                    if (!isFloat)
                        return;

                    r.Y = (int)result;
                    f.SetValue(o, r);

                    break;
                }
            }
        }

        /// <summary>
        /// Sets the rectangle's X; the " X" suffix is 2 characters, so "Trigger X" gives "Trigger".
        /// </summary>
        private void newTextBoxRecX_TextChanged(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;
            nom = nom.Substring(0, nom.Length - 2);
            
            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;
            
            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {

                    Rectangle r = (Rectangle)f.GetValue(o);
                    float result = 0.0f;
                    bool isFloat = float.TryParse(t.Text, out result);
                    if (!isFloat)
                        return;

                    r.X = (int)result;
                    f.SetValue(o, r);


                    break;
                }
            }
        }

        /// <summary>
        /// Float fields use the whole tag as the field name. Text that does not parse, such as an
        /// empty box or a lone minus sign while typing, leaves the field as it was.
        /// </summary>
        private void newTextBoxSingle_TextChanged(object sender, EventArgs e)
        {
            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {
                    float result = 0.0f;
                    bool isFloat = float.TryParse(t.Text, out result);
                    if (!isFloat)
                        return;

                    f.SetValue(o, result);

                    break;
                }
            }

        }

        /// <summary>
        /// Int32 fields take only whole numbers; "3.5" fails to parse and leaves the field as it
        /// was.
        /// </summary>
        private void newTextBoxInt32_TextChanged(object sender, EventArgs e)
        {
            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo =o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {
                    int result = 0;
                    bool isInt = int.TryParse(t.Text, out result);
                    if (!isInt)
                        return;

                    f.SetValue(o, result);

                    break;
                }
            }
        }

        /// <summary>
        /// Copies the check state into the Boolean field with the check box's name.
        /// </summary>
        private void newCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            CheckBox c = (CheckBox)sender;
            string nom = c.Tag as String;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {
                    f.SetValue(o, c.Checked);

                    break;
                }
            }

        }
        

        /// <summary>
        /// Sets the Y of a Vector2 field; the boxed vector is copied, changed and stored back
        /// because Vector2 is a struct.
        /// </summary>
        private void newTextBoxY_TextChanged(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;
            nom = nom.Substring(0, nom.Length - 2);

            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {
                    Vector2 vecteur = (Vector2)f.GetValue(o);
                    float result = 0.0f;
                    bool isFloat = float.TryParse(t.Text, out result);
                    if (!isFloat)
                        return;

                    vecteur.Y = result;
                    f.SetValue(o, vecteur);

                    break;
                }
            }
        }

        /// <summary>
        /// Sets the X of a Vector2 field; the tag "Position X" gives the field Position. Filling
        /// the boxes in displayAndFillEntityPanel also raises this handler, which writes back the
        /// value parsed from the text just shown.
        /// </summary>
        private void newTextBoxX_TextChanged(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            string nom = t.Tag as String;
            nom = nom.Substring(0, nom.Length-2);

            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            FieldInfo[] tabInfo = o.GetType().GetFields();

            // On recupère l'attribut concerné
            foreach (FieldInfo f in tabInfo)
            {
                if (f.Name == nom)
                {
                    Vector2 vecteur = (Vector2)f.GetValue(o);
                    float result = 0.0f;
                    bool isFloat = float.TryParse(t.Text, out result);
                    if (!isFloat)
                        return;

                    vecteur.X = result;
                    f.SetValue(o, vecteur);


                    break;
                }
            }
        }

        /// <summary>
        /// The maximum grows with the zoom because the camera is measured in zoomed pixels.
        /// </summary>
        private void computeHScrollMax()
        {
            HScrollBarLevel.Maximum = LEVEL_WIDTH * _iZoom - panelLevel.Width;
        }

        private void computeVScrollMax()
        {
            VScrollBarLevel.Maximum = LEVEL_HEIGHT * _iZoom - panelLevel.Height;
        }

        /// <summary>
        /// Keeps the same world point at the top left across a zoom change: the old value becomes
        /// world units by integer division, is scaled by the new zoom, then clamped to the new
        /// maximum. Zooming from 1 to 2 with value 1001 gives 2002; zooming back gives 2002 / 2 =
        /// 1001. Setting Value raises ValueChanged, which moves the camera.
        /// </summary>
        private void computeScrollPosition(int oldZoom, int newZoom, int oldHValue, int oldVValue)
        {
            int newValue = oldHValue / oldZoom;
            newValue *= newZoom;
            
            if (newValue > HScrollBarLevel.Maximum)
                HScrollBarLevel.Value = HScrollBarLevel.Maximum;
            else
                HScrollBarLevel.Value = newValue;

            newValue = oldVValue / oldZoom;
            newValue *= newZoom;
            
            if (newValue > VScrollBarLevel.Maximum)
                VScrollBarLevel.Value = VScrollBarLevel.Maximum;
            else
                VScrollBarLevel.Value = newValue;
        }

        /// <summary>
        /// Zoom steps are 1, 2, 4 and 8; at 8 nothing changes.
        /// </summary>
        private void zoomIn()
        {
            if (_iZoom >= 8)
                return;

            int oldZoom = _iZoom;
            _iZoom *= 2;

            // The old values are read before the maxima are recomputed so the conversion uses the
            // position from the old zoom.
            int oldHValue = HScrollBarLevel.Value;
            int oldVValue = VScrollBarLevel.Value;

            computeHScrollMax();
            computeVScrollMax();

            computeScrollPosition(oldZoom, _iZoom, oldHValue, oldVValue);
        }

        private void zoomOut()
        {
            if (_iZoom <= 1)
                return;

            int oldZoom = _iZoom;
            // Halving through a float gives the steps 8, 4, 2, 1; the guard above stops it at 1.
            _iZoom = (int)(_iZoom * 0.5f);

            // Read before the maxima shrink, since lowering a scroll bar's Maximum below its Value
            // can pull the Value down.
            int oldHValue = HScrollBarLevel.Value;
            int oldVValue = VScrollBarLevel.Value;

            computeHScrollMax();
            computeVScrollMax();

            computeScrollPosition(oldZoom, _iZoom, oldHValue, oldVValue);
        }

        /// <summary>
        /// Both views are drawn on each tick with the same device, the level first.
        /// </summary>
        private void _refreshScreenTimer_Tick(object sender, EventArgs e)
        {
            renderLevel();

            renderSprite();
        }

        /// <summary>
        /// Draws, in order, the entity or sprite being placed, all level sprites, the rectangle
        /// being drawn, the platforms, ladders and spikes whose display boxes are checked, and the
        /// entities with their trigger rectangles. A world position p is drawn at p * zoom -
        /// camera.
        /// </summary>
        private void renderLevel()
        {
            _visuLevel.preRender(false);


            // When Visu reports an error the frame is dropped without postRender or Present.
            if (_visuLevel.Error == true)
                return;



            Vector2 cameraPos = _v2CameraPosition;
            Vector2 spritePos;

            if (_userMode == eUserMode.eAddEntity)
            {
                // The placed entity's type must have public Position, EDITOR_TILESET and
                // EDITOR_SPRITE fields; the EDITOR ids are static, hence GetValue(null).
                Vector2 v = (Vector2)_newEntity.GetType().GetField("Position").GetValue(_newEntity);
                // World (150, 40) at zoom 2 with the camera at (200, 0) is drawn at (100, 80).
                spritePos = v * _iZoom - cameraPos;
                int iTileSet = (int)_newEntity.GetType().GetField("EDITOR_TILESET").GetValue(null);
                int iSprite = (int)_newEntity.GetType().GetField("EDITOR_SPRITE").GetValue(null);
                _visuLevel.displaySprite(iTileSet, iSprite, spritePos, SpriteEffects.None, new Vector2(_iZoom, _iZoom));
            }

            if (_userMode == eUserMode.eAddSprite)
            {
                spritePos = _addedEntity._position * _iZoom - cameraPos;
                _visuLevel.displaySprite(_addedEntity._idTexture, _addedEntity._idSprite, spritePos, SpriteEffects.None, new Vector2(_iZoom, _iZoom));
            }

            foreach (Entity e in _level._listSprite)
            {
                spritePos = e._position * _iZoom - cameraPos;
                _visuLevel.displaySprite(e._idTexture, e._idSprite, spritePos, SpriteEffects.None, new Vector2(_iZoom, _iZoom));
            }

            if (_userMode == eUserMode.eAddPlatform || _userMode == eUserMode.eAddLadder || _userMode == eUserMode.eAddSpike)
            {
                // Scaled like the stored rectangles below: position times zoom minus camera, size
                // times zoom.
                Rectangle r = _newRectangle;
                r.X *= _iZoom;
                r.Y *= _iZoom;
                r.X -= (int)_v2CameraPosition.X;
                r.Y -= (int)_v2CameraPosition.Y;
                r.Width *= _iZoom;
                r.Height *= _iZoom;

                _visuLevel.displayBlackRectangle(r);
            }

            // Platforms are drawn only while their box is checked, which tsbAddPlatform_Click
            // turns on.
            if (checkBoxDisplayPlatform.Checked == true)
                for (int i = 0; i < _level._listPlatform.Count; i++)
                {
                    Rectangle r = _level._listPlatform[i];
                    r.X *= _iZoom;
                    r.Y *= _iZoom;
                    r.X -= (int)_v2CameraPosition.X;
                    r.Y -= (int)_v2CameraPosition.Y;
                    r.Width *= _iZoom;
                    r.Height *= _iZoom;

                    _visuLevel.displayBlackRectangle(r);
                }
            if (checkBoxLadder.Checked == true)
                for (int i = 0; i < _level._listLadder.Count; i++)
                {
                    Rectangle r = _level._listLadder[i];
                    r.X *= _iZoom;
                    r.Y *= _iZoom;
                    r.X -= (int)_v2CameraPosition.X;
                    r.Y -= (int)_v2CameraPosition.Y;
                    r.Width *= _iZoom;
                    r.Height *= _iZoom;

                    _visuLevel.displayBlackRectangle(r);
                }
            if (checkBoxSpike.Checked == true)
                for (int i = 0; i < _level._listSpike.Count; i++)
                {
                    Rectangle r = _level._listSpike[i];
                    r.X *= _iZoom;
                    r.Y *= _iZoom;
                    r.X -= (int)_v2CameraPosition.X;
                    r.Y -= (int)_v2CameraPosition.Y;
                    r.Width *= _iZoom;
                    r.Height *= _iZoom;

                    _visuLevel.displayBlackRectangle(r);
                }

            // Entities are read through reflection on each frame; when the type has a Trigger
            // field, it is drawn as a rectangle too.
            if (checkBoxEntity.Checked == true)
                for (int i = 0; i < _level._listEntity.Count; ++i)
                {
                    object o = _level._listEntity[i];
                    Vector2 v = (Vector2)o.GetType().GetField("Position").GetValue(o);
                    spritePos = v * _iZoom - cameraPos;
                    int iTileSet = (int)o.GetType().GetField("EDITOR_TILESET").GetValue(null);
                    int iSprite = (int)o.GetType().GetField("EDITOR_SPRITE").GetValue(null);
                    _visuLevel.displaySprite(iTileSet, iSprite, spritePos, SpriteEffects.None, new Vector2(_iZoom, _iZoom));

                    FieldInfo trigger = o.GetType().GetField("Trigger");
                    if (trigger != null)
                    {
                        // The cast requires Trigger to be a Rectangle.
                        Rectangle triggerField = (Rectangle)trigger.GetValue(o);
                        triggerField.X *= _iZoom;
                        triggerField.Y *= _iZoom;
                        triggerField.X -= (int)_v2CameraPosition.X;
                        triggerField.Y -= (int)_v2CameraPosition.Y;
                        triggerField.Width *= _iZoom;
                        triggerField.Height *= _iZoom;

                        _visuLevel.displayBlackRectangle(triggerField);
                    }
                }

            _visuLevel.postRender();
            // Present with no arguments shows the back buffer in panelLevel, the device window.
            _device.Present();
        }
        

        /// <summary>
        /// Draws the sprite chosen in cbListSprite at (5, 5) and presents it into panelSprite. The
        /// back buffer has panelLevel's size, so only its top left part, the size of panelSprite,
        /// is copied.
        /// </summary>
        private void renderSprite()
        {
            _visuLevel.preRender(false);

            if (_visuLevel.Error == true)
                return;

            if (_iIdSpriteSelectedSprite >= 0 && _iIdTextureSelectedSprite >= 0 )
            {
                _visuLevel.displaySprite(_iIdTextureSelectedSprite, _iIdSpriteSelectedSprite, new Vector2(5));
            }

            _visuLevel.postRender();
            
            Rectangle r = new Rectangle(0, 0, panelSprite.Width, panelSprite.Height);
            if (!panelSprite.IsDisposed)
                _device.Present(r, null, panelSprite.Handle);
        }

        /// <summary>
        /// Sizes the device back buffer to panelLevel and recomputes the scroll maxima for the new
        /// panel size, then stretches the entity box to the options group.
        /// </summary>
        private void wndLevel_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                return;

            // A zero-size panel cannot back a device buffer, so the reset is skipped until the
            // panel has a real size again. It is skipped too when the layout at the end of
            // InitializeComponent raises Resize before the constructor has made the device.
            if (panelLevel.Height != 0 && panelLevel.Width != 0 && _device != null)
            {
                _param.BackBufferHeight = panelLevel.Height;
                _param.BackBufferWidth = panelLevel.Width;
                // Reset applies the new back buffer size; without it the buffer keeps its old
                // size.
                _device.Reset(_param);

                computeHScrollMax();
                computeVScrollMax();
            }

            // Same layout as splitContainer_Panel2_Resize: the box fills the options group's width
            // and reaches from its top to the group's bottom.
            gbEntity.Left = 0;
            gbEntity.Width = gbOptions.ClientSize.Width;
            gbEntity.Height = gbOptions.ClientSize.Height - gbEntity.Top;
        }

        private void tsbOpenTileset_Click(object sender, EventArgs e)
        {
            openTileset();
        }

        /// <summary>
        /// Loads a tileset and rebuilds the sprite combo from the textures Visu holds, walking ids
        /// from 0 until getTextureEx returns null, so tilesets loaded earlier stay listed. Items
        /// read texture file name, a dot, then sprite name, and go in the same order into
        /// _spriteListComboBoxItem. Returns the id loadTileset gave the new tileset.
        /// </summary>
        private int openTileset(String filename)
        {
            int i = _visuLevel.loadTileset(filename);

            // Clearing the items drops the combo selection to -1, which
            // cbListSprite_SelectedIndexChanged ignores.
            cbListSprite.Items.Clear();
            _spriteListComboBoxItem.Clear();

            int j = 0;
            TextureEx te = _visuLevel.getTextureEx(j);
            while (te != null)
            {
                for (int k = 0; k < te.SpriteCount; k++)
                {
                    comboBoxItem item = new comboBoxItem(j, k, te.Filename + "." + te.getSpriteName(k));
                    _spriteListComboBoxItem.Add(item);
                    cbListSprite.Items.Add(item._text);
                }

                ++j;
                te = _visuLevel.getTextureEx(j);
            }
            return i;
        }

        /// <summary>
        /// Returns -1 when the dialog is cancelled, otherwise the new tileset id.
        /// </summary>
        private int openTileset()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Open tileset";
            dlg.Filter = "Xml files (*.xml)|*.xml";
            DialogResult res = dlg.ShowDialog();

            if (res != DialogResult.OK)
                return -1;

            return openTileset(dlg.FileName);
        }

        /// <summary>
        /// Starts placing a copy of the sprite chosen in cbListSprite: the new Entity records the
        /// ids and the tileset and sprite names, starts at the origin and follows the mouse until a
        /// click adds it. Does nothing when no sprite is chosen.
        /// </summary>
        private void addSprite()
        {
            if (_iIdSpriteSelectedSprite < 0 || _iIdTextureSelectedSprite < 0)
                return;

            _addedEntity = new Entity();
            _addedEntity._idTexture = _iIdTextureSelectedSprite;
            _addedEntity._idSprite = _iIdSpriteSelectedSprite;
            _addedEntity._spriteName = _visuLevel.getTextureEx(_iIdTextureSelectedSprite).getSpriteName(_iIdSpriteSelectedSprite);
            _addedEntity._tilesetName = _visuLevel.getTextureEx(_iIdTextureSelectedSprite).Filename;
            _addedEntity._position = new Vector2(0.0f);
            // Sprites are typed as platforms here, as in loadSprite.
            _addedEntity._type = eEntityType.ePlatform;
            _addedEntity._bLoop = false;
            _addedEntity._bBackAndForth = false;
            _userMode = eUserMode.eAddSprite;
        }


        private void cbListSprite_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is used directly as an index into _spriteListComboBoxItem, which
            // relies on openTileset filling both lists in the same order. Clearing the items leaves
            // no selection (-1), and the sprite chosen before stays chosen.
            if (cbListSprite.SelectedIndex == -1)
                return;
            _iIdTextureSelectedSprite = _spriteListComboBoxItem[cbListSprite.SelectedIndex]._idTexture;
            _iIdSpriteSelectedSprite = _spriteListComboBoxItem[cbListSprite.SelectedIndex]._idSprite;
        }

        private void tsbAddSprite_Click(object sender, EventArgs e)
        {
            addSprite();
        }

        /// <summary>
        /// Routes each mouse move to the handler for the current mode; modes not listed, such as
        /// eNone and eSelectedEntity, ignore moves.
        /// </summary>
        private void panelLevel_MouseMove(object sender, MouseEventArgs e)
        {
            switch (_userMode)
            {
                case eUserMode.eMoveEntity:
                    panelLevelMouseMove_MoveEntity(e.X, e.Y);
                    break;
                case eUserMode.eAddEntity:
                    panelLevelMouseMove_AddEntity(e.X, e.Y);
                    break;
                case eUserMode.eAddLadder:
                    panelLevelMouseMove_AddLadder(e.X, e.Y);
                    break;
                case eUserMode.eAddSpike:
                    panelLevelMouseMove_AddSpike(e.X, e.Y);
                    break;
                case eUserMode.eAddSprite:
                    panelLevelMouseMove_AddSprite(e.X, e.Y);
                    break;
                case eUserMode.eMoveSprite:
                    panelLevelMouseMove_MoveSprite(e.X, e.Y);
                    break;
                case eUserMode.eMovePlayer:
                    panelLevelMouseMove_MovePlayer(e.X, e.Y);
                    break;
                case eUserMode.eAddPlatform:
                    panelLevelMouseMove_AddPlatform(e.X, e.Y);
                    break;
                case eUserMode.eSelectedPlatform:
                    panelLevelMouseMove_SelectedPlatform(e.X, e.Y);
                    break;
                case eUserMode.eSelectedLadder:
                    panelLevelMouseMove_SelectedLadder(e.X, e.Y);
                    break;
                case eUserMode.eSelectedSpike:
                    panelLevelMouseMove_SelectedSpike(e.X, e.Y);
                    break;
                case eUserMode.eResizePlatformTop:
                    panelLevelMouseMove_ResizeTop(e.X, e.Y);
                    break;
                case eUserMode.eResizePlatformBottom:
                    panelLevelMouseMove_ResizeBottom(e.X, e.Y);
                    break;
                case eUserMode.eResizePlatformLeft:
                    panelLevelMouseMove_ResizeLeft(e.X, e.Y);
                    break;
                case eUserMode.eResizePlatformRight:
                    panelLevelMouseMove_ResizeRight(e.X, e.Y);
                    break;
                case eUserMode.eResizeLadderTop:
                    panelLevelMouseMove_ResizeLadderTop(e.X, e.Y);
                    break;
                case eUserMode.eResizeLadderBottom:
                    panelLevelMouseMove_ResizeLadderBottom(e.X, e.Y);
                    break;
                case eUserMode.eResizeLadderLeft:
                    panelLevelMouseMove_ResizeLadderLeft(e.X, e.Y);
                    break;
                case eUserMode.eResizeLadderRight:
                    panelLevelMouseMove_ResizeLadderRight(e.X, e.Y);
                    break;
                case eUserMode.eResizeSpikeBottom:
                    panelLevelMouse_ResizeSpikeBottom(e.X, e.Y);
                    break;
                case eUserMode.eResizeSpikeLeft:
                    panelLevelMouse_ResizeSpikeLeft(e.X, e.Y);
                    break;
                case eUserMode.eResizeSpikeRight:
                    panelLevelMouse_ResizeSpikeRight(e.X, e.Y);
                    break;
                case eUserMode.eResizeSpikeTop:
                    panelLevelMouse_ResizeSpikeTop(e.X, e.Y);
                    break;
            }
        }

        /// <summary>
        /// Moves the top edge to the mouse and keeps the bottom fixed. With Y 100, height 50 and
        /// the mouse at world Y 90, height becomes 60 and Y 90, so the bottom stays at 150. Height
        /// is computed before Y is overwritten because it uses the old Y.
        /// </summary>
        private void panelLevelMouse_ResizeSpikeTop(int x, int y)
        {
            Rectangle r = _level._listSpike[_iIdSelectedElementInLevel];
            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));
            
            r.Height = (int)(r.Height - vec.Y + r.Y);
            r.Y = (int)vec.Y;

            _level._listSpike[_iIdSelectedElementInLevel] = r;

            Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Moves the right edge to the mouse: width is the mouse X minus the left edge.
        /// </summary>
        private void panelLevelMouse_ResizeSpikeRight(int x, int y)
        {
            Rectangle r = _level._listSpike[_iIdSelectedElementInLevel];
            r.Width = (int)(getPanelPositionToTexturePosition(new Vector2(x, y)).X - r.X);
            _level._listSpike[_iIdSelectedElementInLevel] = r;
            Cursor = System.Windows.Forms.Cursors.VSplit;
        }

        /// <summary>
        /// Moves the left edge to the mouse and keeps the right edge fixed; width is computed from
        /// the old X before X changes.
        /// </summary>
        private void panelLevelMouse_ResizeSpikeLeft(int x, int y)
        {
            Rectangle r = _level._listSpike[_iIdSelectedElementInLevel];
            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));
            r.Width = (int)(r.Width - vec.X + r.X);
            r.X = (int)vec.X;
            _level._listSpike[_iIdSelectedElementInLevel] = r;
            Cursor = System.Windows.Forms.Cursors.VSplit;
        }

        /// <summary>
        /// Moves the bottom edge to the mouse: height is the mouse Y minus the top.
        /// </summary>
        private void panelLevelMouse_ResizeSpikeBottom(int x, int y)
        {
            Rectangle r = _level._listSpike[_iIdSelectedElementInLevel];
            r.Height = (int)(getPanelPositionToTexturePosition(new Vector2(x, y)).Y - r.Y);

            _level._listSpike[_iIdSelectedElementInLevel] = r;

            Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Stretches the new spike from its anchor to the mouse once a mouse down has set the
        /// anchor; moving up or left of the anchor gives a negative size.
        /// </summary>
        private void panelLevelMouseMove_AddSpike(int x, int y)
        {
            if (!_bFirstPointAdded)
                return;

            Vector2 vect = getPanelPositionToTexturePosition(new Vector2(x, y));
            _newRectangle.Width = (int)vect.X - _newRectangle.X;
            _newRectangle.Height = (int)vect.Y - _newRectangle.Y;
        }

        /// <summary>
        /// Platform right edge: width is the mouse X minus the left edge; Rectangle is a struct, so
        /// the edited copy is stored back.
        /// </summary>
        public void panelLevelMouseMove_ResizeRight(int x, int y)
        {
            Rectangle r = _level._listPlatform[_iIdSelectedElementInLevel];
            r.Width = (int)(getPanelPositionToTexturePosition(new Vector2(x, y)).X - r.X);
            _level._listPlatform[_iIdSelectedElementInLevel] = r;
            Cursor = System.Windows.Forms.Cursors.VSplit;
        }

        /// <summary>
        /// Platform left edge: width uses the old Left before X moves, keeping the right edge
        /// fixed.
        /// </summary>
        public void panelLevelMouseMove_ResizeLeft(int x, int y)
        {
            Rectangle r = _level._listPlatform[_iIdSelectedElementInLevel];
            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));
            r.Width = (int)(r.Width - vec.X + r.Left);
            r.X = (int)vec.X;
            _level._listPlatform[_iIdSelectedElementInLevel] = r;
            Cursor = System.Windows.Forms.Cursors.VSplit;
        }

        /// <summary>
        /// Platform bottom edge: height is the mouse Y minus the top.
        /// </summary>
        public void panelLevelMouseMove_ResizeBottom(int x, int y)
        {
            Rectangle r = _level._listPlatform[_iIdSelectedElementInLevel];
            r.Height = (int)(getPanelPositionToTexturePosition(new Vector2(x, y)).Y - r.Y);

            _level._listPlatform[_iIdSelectedElementInLevel] = r;

            Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Platform top edge, with the bottom kept fixed as in the spike version.
        /// </summary>
        public void panelLevelMouseMove_ResizeTop(int x, int y)
        {
            Rectangle r = _level._listPlatform[_iIdSelectedElementInLevel];
            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));
            
            r.Height = (int)(r.Height - vec.Y + r.Y);            
            r.Y = (int)vec.Y;

            _level._listPlatform[_iIdSelectedElementInLevel] = r;

            Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Ladder right edge: width is the mouse X minus the left edge.
        /// </summary>
        public void panelLevelMouseMove_ResizeLadderRight(int x, int y)
        {
            Rectangle r = _level._listLadder[_iIdSelectedElementInLevel];
            r.Width = (int)(getPanelPositionToTexturePosition(new Vector2(x, y)).X - r.X);
            _level._listLadder[_iIdSelectedElementInLevel] = r;
            Cursor = System.Windows.Forms.Cursors.VSplit;
        }

        /// <summary>
        /// Ladder left edge, keeping the right edge fixed; width uses the old Left.
        /// </summary>
        public void panelLevelMouseMove_ResizeLadderLeft(int x, int y)
        {
            Rectangle r = _level._listLadder[_iIdSelectedElementInLevel];
            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));
            r.Width = (int)(r.Width - vec.X + r.Left);
            r.X = (int)vec.X;
            _level._listLadder[_iIdSelectedElementInLevel] = r;
            Cursor = System.Windows.Forms.Cursors.VSplit;
        }

        /// <summary>
        /// Ladder bottom edge: height is the mouse Y minus the top.
        /// </summary>
        public void panelLevelMouseMove_ResizeLadderBottom(int x, int y)
        {
            Rectangle r = _level._listLadder[_iIdSelectedElementInLevel];
            r.Height = (int)(getPanelPositionToTexturePosition(new Vector2(x, y)).Y - r.Y);

            _level._listLadder[_iIdSelectedElementInLevel] = r;

            Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Ladder top edge, keeping the bottom fixed; height uses the old Y.
        /// </summary>
        public void panelLevelMouseMove_ResizeLadderTop(int x, int y)
        {
            Rectangle r = _level._listLadder[_iIdSelectedElementInLevel];
            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));

            r.Height = (int)(r.Height - vec.Y + r.Y);
            r.Y = (int)vec.Y;

            _level._listLadder[_iIdSelectedElementInLevel] = r;

            Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Sets the cursor to show which edge of the selected spike a press would resize. Positions
        /// are truncated world units compared exactly, so at zoom 1 the pointer must be on the
        /// edge's own row or column; corners are excluded by the strict range tests, and a later
        /// matching test overrides an earlier one.
        /// </summary>
        private void panelLevelMouseMove_SelectedSpike(int x, int y)
        {
            if (_iIdSelectedElementInLevel == -1)
                return;

            Rectangle r = _level._listSpike[_iIdSelectedElementInLevel];

            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));

            Cursor = System.Windows.Forms.Cursors.Default;

            if (vec.Y == r.Y && vec.X > r.X && vec.X < r.X + r.Width)
                Cursor = System.Windows.Forms.Cursors.HSplit;

            if (vec.X == r.X && vec.Y > r.Y && vec.Y < r.Y + r.Height)
                Cursor = System.Windows.Forms.Cursors.VSplit;

            if (vec.X == r.X + r.Width && vec.Y > r.Y && vec.Y < r.Y + r.Height)
                Cursor = System.Windows.Forms.Cursors.VSplit;

            if (vec.Y == r.Y + r.Height && vec.X > r.X && vec.X < r.X + r.Width)
                Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Same edge tests as for spikes, on the selected ladder.
        /// </summary>
        public void panelLevelMouseMove_SelectedLadder(int x, int y)
        {
            if (_iIdSelectedElementInLevel == -1)
                return;

            Rectangle r = _level._listLadder[_iIdSelectedElementInLevel];

            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));

            Cursor = System.Windows.Forms.Cursors.Default;

            if (vec.Y == r.Y && vec.X > r.X && vec.X < r.X + r.Width)
                Cursor = System.Windows.Forms.Cursors.HSplit;

            if (vec.X == r.X && vec.Y > r.Y && vec.Y < r.Y + r.Height)
                Cursor = System.Windows.Forms.Cursors.VSplit;

            if (vec.X == r.X + r.Width && vec.Y > r.Y && vec.Y < r.Y + r.Height)
                Cursor = System.Windows.Forms.Cursors.VSplit;

            if (vec.Y == r.Y + r.Height && vec.X > r.X && vec.X < r.X + r.Width)
                Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Same edge tests as for spikes, on the selected platform.
        /// </summary>
        public void panelLevelMouseMove_SelectedPlatform(int x, int y)
        {
            if (_iIdSelectedElementInLevel == -1)
                return;

            Rectangle r = _level._listPlatform[_iIdSelectedElementInLevel];

            Vector2 vec = getPanelPositionToTexturePosition(new Vector2(x, y));

            Cursor = System.Windows.Forms.Cursors.Default;

            if (vec.Y == r.Y && vec.X > r.X && vec.X < r.X + r.Width)
                Cursor = System.Windows.Forms.Cursors.HSplit;

            if (vec.X == r.X && vec.Y > r.Y && vec.Y < r.Y + r.Height)
                Cursor = System.Windows.Forms.Cursors.VSplit;

            if (vec.X == r.X + r.Width && vec.Y > r.Y && vec.Y < r.Y + r.Height)
                Cursor = System.Windows.Forms.Cursors.VSplit;

            if (vec.Y == r.Y + r.Height && vec.X > r.X && vec.X < r.X + r.Width)
                Cursor = System.Windows.Forms.Cursors.HSplit;
        }

        /// <summary>
        /// Puts the selected entity's Position at the truncated world point under the mouse.
        /// </summary>
        private void panelLevelMouseMove_MoveEntity(int x, int y)
        {
            Vector2 vect = getPanelPositionToTexturePosition(new Vector2(x, y));
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            o.GetType().GetField("Position").SetValue(o, vect);
        }

        /// <summary>
        /// The entity being placed follows the mouse the same way; it exists only in _newEntity
        /// until the click adds it.
        /// </summary>
        private void panelLevelMouseMove_AddEntity(int x, int y)
        {
            Vector2 vect = getPanelPositionToTexturePosition(new Vector2(x, y));
            _newEntity.GetType().GetField("Position").SetValue(_newEntity, vect);
        }

        private void panelLevelMouseMove_AddLadder(int x, int y)
        {
            if (!_bFirstPointAdded)
                return;

            Vector2 vect = getPanelPositionToTexturePosition(new Vector2(x, y));
            _newRectangle.Width = (int)vect.X - _newRectangle.X;
            _newRectangle.Height = (int)vect.Y - _newRectangle.Y;
        }

        private void panelLevelMouseMove_AddPlatform(int x, int y)
        {
            if (!_bFirstPointAdded)
                return;

            Vector2 vect = getPanelPositionToTexturePosition(new Vector2(x, y));
            _newRectangle.Width = (int)vect.X - _newRectangle.X;
            _newRectangle.Height = (int)vect.Y - _newRectangle.Y;
        }

        /// <summary>
        /// The player position is the world point under the mouse, not truncated, so it can be
        /// fractional above zoom 1: panel x 101 at zoom 2 with the camera at 0 gives 50.5.
        /// </summary>
        private void panelLevelMouseMove_MovePlayer(int x, int y)
        {
            _level._playerEntity._position.X = (x + _v2CameraPosition.X) / _iZoom;
            _level._playerEntity._position.Y = (y + _v2CameraPosition.Y) / _iZoom;
        }

        private void panelLevelMouseMove_AddSprite(int x, int y)
        {
            int spriteOffsetX = _visuLevel.getSpriteWidth(_addedEntity._idTexture, _addedEntity._idSprite) / 2 * _iZoom;
            int spriteOffsetY = _visuLevel.getSpriteHeight(_addedEntity._idTexture, _addedEntity._idSprite) / 2 * _iZoom;
            // The placed sprite's position is the truncated world point under the mouse.
            _addedEntity._position = getPanelPositionToTexturePosition(new Vector2(x, y));
        }

        /// <summary>
        /// Entity is a class, as the field assignment through the list indexer in
        /// tbPositionX_KeyDown requires, so setting e._position moves the stored sprite.
        /// </summary>
        private void panelLevelMouseMove_MoveSprite(int x, int y)
        {
            Entity e = _level._listSprite[_iIdSelectedElementInLevel];
            int spriteOffsetX = _visuLevel.getSpriteWidth(e._idTexture, e._idSprite) / 2 * _iZoom;
            int spriteOffsetY = _visuLevel.getSpriteHeight(e._idTexture, e._idSprite) / 2 * _iZoom;
            e._position = getPanelPositionToTexturePosition(new Vector2(x, y));
        }

        /// <summary>
        /// WinForms raises MouseClick after MouseDown and before MouseUp, so the mode here is still
        /// the one MouseDown left. Selected modes and sprite moving run a fresh selection;
        /// rectangle add modes are finished by MouseUp instead.
        /// </summary>
        private void panelLevel_MouseClick(object sender, MouseEventArgs e)
        {
            switch (_userMode)
            {
                case eUserMode.eAddSprite:
                    panelLevelMouseClick_AddSprite(e.X, e.Y);
                    break;

                case eUserMode.eMoveSprite:
                    panelLevelMouseClick_None(e.X, e.Y);
                    break;

                case eUserMode.eMovePlayer:
                    panelLevelMouseClick_MovePlayer();
                    break;

                case eUserMode.eNone:
                    panelLevelMouseClick_None(e.X, e.Y);
                    break;

                case eUserMode.eSelectedPlatform:
                    panelLevelMouseClick_None(e.X, e.Y);
                    break;

                case eUserMode.eSelectedLadder:
                    panelLevelMouseClick_None(e.X, e.Y);
                    break;

                case eUserMode.eSelectedSpike:
                    panelLevelMouseClick_None(e.X, e.Y);
                    break;

                case eUserMode.eSelectedEntity:
                    panelLevelMouseClick_None(e.X, e.Y);
                    break;

                case eUserMode.eAddEntity:
                    // The index is taken before Add, so it points at the entity just appended.
                    _iIdSelectedElementInLevel = _level._listEntity.Count;
                    _level._listEntity.Add(_newEntity);
                    _userMode = eUserMode.eSelectedEntity;
                    displayAndFillEntityPanel();
                    break;
            }
        }

        /// <summary>
        /// Ends player placement; the position was already set by the moves.
        /// </summary>
        private void panelLevelMouseClick_MovePlayer()
        {
            _userMode = eUserMode.eNone;
        }

        /// <summary>
        /// The sprite is added as it is; its position was set by the last mouse move.
        /// </summary>
        private void panelLevelMouseClick_AddSprite(int x, int y)
        {
            _userMode = eUserMode.eNone;
            _level._listSprite.Add(_addedEntity);
        }

        /// <summary>
        /// Hit-tests the click in the list named by _selectionMode. A hit selects the element and
        /// enters its selected mode; a miss goes to eNone, except for sprites, where a miss keeps
        /// the current mode. A picked sprite puts the mode at eNone and shows its position in the X
        /// and Y boxes.
        /// </summary>
        private void panelLevelMouseClick_None(int x, int y)
        {
            Vector2 vec = Vector2.Zero;
            Entity e;

            switch (_selectionMode)
            {
                // Platforms, ladders, spikes and entities are searched with the truncated world
                // position.
                case eSelectionMode.eSelectPlatform:
                    vec = getPanelPositionToTexturePosition(new Vector2(x, y));
                    _iIdSelectedElementInLevel = _level.getSelectedPlatform(vec);
                    
                    if (_iIdSelectedElementInLevel == -1)
                    {
                        _userMode = eUserMode.eNone;
                        break;
                    }

                    _userMode = eUserMode.eSelectedPlatform;
                    break;
                case eSelectionMode.eSelectLadder:
                    vec = getPanelPositionToTexturePosition(new Vector2(x, y));
                    _iIdSelectedElementInLevel = _level.getSelectedLadder(vec);

                    if (_iIdSelectedElementInLevel == -1)
                    {
                        _userMode = eUserMode.eNone;
                        break;
                    }

                    _userMode = eUserMode.eSelectedLadder;
                    break;
                case eSelectionMode.eSelectSpike:
                    vec = getPanelPositionToTexturePosition(new Vector2(x, y));
                    _iIdSelectedElementInLevel = _level.getSelectedSpike(vec);

                    if (_iIdSelectedElementInLevel == -1)
                    {
                        _userMode = eUserMode.eNone;
                        break;
                    }

                    _userMode = eUserMode.eSelectedSpike;
                    break;
                case eSelectionMode.eSelectEntity:
                    vec = getPanelPositionToTexturePosition(new Vector2(x, y));
                    _iIdSelectedElementInLevel = _level.getSelectedEntity(vec);

                    if (_iIdSelectedElementInLevel == -1)
                    {
                        _userMode = eUserMode.eNone;
                        break;
                    }

                    _userMode = eUserMode.eSelectedEntity;
                    displayAndFillEntityPanel();
                    break;
                case eSelectionMode.eSelectSprite:
                    // Sprites use the untruncated position, the same as the sprite pick in
                    // panelLevel_MouseDown.
                    vec = (new Vector2(x, y) + _v2CameraPosition) / _iZoom;

                    _iIdSelectedElementInLevel = _level.getSelectedSprite(vec);

                    if (_iIdSelectedElementInLevel == -1)
                    {
                        return;
                    }

                    _userMode = eUserMode.eNone;
                    e = _level._listSprite[_iIdSelectedElementInLevel];
                    tbPositionX.Text = e._position.X.ToString();
                    tbPositionY.Text = e._position.Y.ToString();

                    return;
            }
        }

        /// <summary>
        /// Shows the option panel for the selected entity's class and fills its controls from the
        /// entity's fields. The emitted type name is "Editor" plus the class name, so dropping 6
        /// characters gives the key used by cbEntityType and _listPanelEntity.
        /// </summary>
        private void displayAndFillEntityPanel()
        {
            if (_iIdSelectedElementInLevel == -1 || _iIdSelectedElementInLevel >= _level._listEntity.Count)
                return;

            // On recupère l'entity du tableau de la classe level
            object o = _level._listEntity[_iIdSelectedElementInLevel];
            // On récupère le nom de son type
            String typeEntity = o.GetType().Name;
            // On supprime le début du nom. ("Editor" = 6 caractères)
            typeEntity = typeEntity.Substring(6);

            // Puis, on l'affiche dans le combobox
            cbEntityType.SelectedItem = typeEntity;

            // Setting SelectedItem above raises cbEntityType_SelectedIndexChanged when the type
            // changes, which puts the group in panelEntity; clearing gbEntity then removes
            // panelEntity, and the group is placed straight into gbEntity.
            panelEntity currentPanelEntity = _listPanelEntity[typeEntity];
            gbEntity.Controls.Clear();
            gbEntity.Controls.Add(currentPanelEntity._group);

            FieldInfo[] tabFieldInfo = o.GetType().GetFields();

            foreach (FieldInfo info in tabFieldInfo)
            {
                
                // The static sprite ids have no control.
                if (info.Name == "EDITOR_SPRITE" || info.Name == "EDITOR_TILESET")
                    continue;

                if (info.FieldType.IsEnum == true)
                {
                    ComboBox comboBoxEntity = (ComboBox)currentPanelEntity.getControl(info.Name);
                    object value = info.GetValue(o);
                    // Unboxing to int works only when the enum's underlying type is int.
                    comboBoxEntity.SelectedIndex = (int)value;
                }

                // Each case finds controls by field name plus the suffix used in
                // createEditorEntity; setting their text raises the TextChanged handlers, which
                // write the shown values back to the entity.
                switch (info.FieldType.Name)
                {
                    case "Rectangle":
                        {
                            Rectangle r = (Rectangle)info.GetValue(o);
                            TextBox textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name + " X");
                            textBoxEntity.Text = r.X.ToString();

                            textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name + " Y");
                            textBoxEntity.Text = r.Y.ToString();

                            textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name + " Width");
                            textBoxEntity.Text = r.Width.ToString();

                            textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name + " Height");
                            textBoxEntity.Text = r.Height.ToString();
                        }
                        break;
                    case "Vector2":
                        {
                            Vector2 v = (Vector2)info.GetValue(o);
                            TextBox textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name + " X");
                            textBoxEntity.Text = v.X.ToString();

                            textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name + " Y");
                            textBoxEntity.Text = v.Y.ToString();
                        }
                        break;
                    case "Boolean":
                        {
                            bool b = (bool)info.GetValue(o);
                            CheckBox checkBoxEntity = (CheckBox)currentPanelEntity.getControl(info.Name);
                            checkBoxEntity.Checked = b;
                        }
                        break;
                    case "Int32":
                        {
                            int i = (int)info.GetValue(o);
                            TextBox textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name);
                            textBoxEntity.Text = i.ToString();
                        }
                        break;
                    case "Single":
                    case "Float":
                        {
                            float f = (float)info.GetValue(o);
                            TextBox textBoxEntity = (TextBox)currentPanelEntity.getControl(info.Name);
                            textBoxEntity.Text = f.ToString();
                        }
                        break;
                }
            }
        }

        
        private void panelLevel_MouseDown(object sender, MouseEventArgs e)
        {
            // This is the world position without truncation. The edge tests of a selected
            // platform, ladder or spike take it truncated, as the hover cursor does, so that at
            // zoom 2 or more a press on any pixel of an edge starts the resize.
            Vector2 mousePosInWorld = (new Vector2(e.X, e.Y) + _v2CameraPosition) / _iZoom;

            switch (_userMode)
            {
                case eUserMode.eNone:

                    // While platforms are displayed, a press in eNone picks no sprite; otherwise a
                    // press on a sprite starts dragging it.
                    if (checkBoxDisplayPlatform.Checked == true)
                        break;

                    _iIdSelectedElementInLevel = _level.getSelectedSprite(mousePosInWorld);
                    if (_iIdSelectedElementInLevel == -1)
                        return;

                    _userMode = eUserMode.eMoveSprite;
                    break;

                case eUserMode.eAddPlatform:
                    // The press anchors a zero-size rectangle at the truncated world point; moves
                    // stretch it and MouseUp stores it.
                    _newRectangle = new Rectangle((int)mousePosInWorld.X, (int)mousePosInWorld.Y, 0, 0);
                    _bFirstPointAdded = true;
                    break;
                case eUserMode.eSelectedPlatform:
                    // A press on an edge of the selected platform switches to the matching resize
                    // mode; elsewhere the mode is unchanged.
                    panelLevelMouseDown_SelectedPlatform(getPanelPositionToTexturePosition(new Vector2(e.X, e.Y)));
                    break;
                case eUserMode.eAddLadder:
                    _newRectangle = new Rectangle((int)mousePosInWorld.X, (int)mousePosInWorld.Y, 0, 0);
                    _bFirstPointAdded = true;
                    break;
                case eUserMode.eAddSpike:
                    _newRectangle = new Rectangle((int)mousePosInWorld.X, (int)mousePosInWorld.Y, 0, 0);
                    _bFirstPointAdded = true;
                    break;
                case eUserMode.eSelectedLadder:
                    panelLevelMouseDown_SelectedLadder(getPanelPositionToTexturePosition(new Vector2(e.X, e.Y)));
                    break;
                case eUserMode.eSelectedSpike:
                    panelLevelMouseDown_SelectedSpike(getPanelPositionToTexturePosition(new Vector2(e.X, e.Y)));
                    break;
                case eUserMode.eSelectedEntity:
                    // A press on the selected entity starts moving it; isEntitySelected decides
                    // whether the press hit it.
                    panelLevelMouseDown_SelectedEntity(mousePosInWorld);
                    break;
                // Resize modes are ended by MouseUp, so a press in them does nothing.
                case eUserMode.eResizePlatformTop:
                    break;
                case eUserMode.eResizePlatformBottom: 
                    break;
                case eUserMode.eResizePlatformLeft:
                    break;
                case eUserMode.eResizePlatformRight:
                    break;
            }
        }

        /// <summary>
        /// Tests only the entity already selected, so moving starts only with a press over that
        /// entity.
        /// </summary>
        private void panelLevelMouseDown_SelectedEntity(Vector2 worldPos)
        {
            if (_iIdSelectedElementInLevel == -1)
                return;
            
            Boolean isEntitySelected = _level.isEntitySelected(worldPos, _iIdSelectedElementInLevel);
            if (isEntitySelected == false)
                return;

            _userMode = eUserMode.eMoveEntity;

        }

        /// <summary>
        /// Picks the resize mode from which edge of the selected spike the press lies on, using the
        /// same exact tests as the hover cursor. When none matches, the mode stays eSelectedSpike
        /// and the cursor returns to default.
        /// </summary>
        private void panelLevelMouseDown_SelectedSpike(Vector2 worldPos)
        {
            if (_iIdSelectedElementInLevel == -1)
                return;

            Rectangle r = _level._listSpike[_iIdSelectedElementInLevel];

            Cursor = System.Windows.Forms.Cursors.Default;

            if (worldPos.Y == r.Y && worldPos.X > r.X && worldPos.X < r.X + r.Width)
            {
                _userMode = eUserMode.eResizeSpikeTop;
                Cursor = System.Windows.Forms.Cursors.HSplit;
            }

            if (worldPos.X == r.X && worldPos.Y > r.Y && worldPos.Y < r.Y + r.Height)
            {
                _userMode = eUserMode.eResizeSpikeLeft;
                Cursor = System.Windows.Forms.Cursors.VSplit;
            }

            if (worldPos.X == r.X + r.Width && worldPos.Y > r.Y && worldPos.Y < r.Y + r.Height)
            {
                _userMode = eUserMode.eResizeSpikeRight;
                Cursor = System.Windows.Forms.Cursors.VSplit;
            }

            if (worldPos.Y == r.Y + r.Height && worldPos.X > r.X && worldPos.X < r.X + r.Width)
            {
                _userMode = eUserMode.eResizeSpikeBottom;
                Cursor = System.Windows.Forms.Cursors.HSplit;
            }
        }

        /// <summary>
        /// Same edge tests on the selected ladder, choosing a ladder resize mode.
        /// </summary>
        private void panelLevelMouseDown_SelectedLadder(Vector2 worldPos)
        {
            if (_iIdSelectedElementInLevel == -1)
                return;

            Rectangle r = _level._listLadder[_iIdSelectedElementInLevel];

            Cursor = System.Windows.Forms.Cursors.Default;

            if (worldPos.Y == r.Y && worldPos.X > r.X && worldPos.X < r.X + r.Width)
            {
                _userMode = eUserMode.eResizeLadderTop;
                Cursor = System.Windows.Forms.Cursors.HSplit;
            }

            if (worldPos.X == r.X && worldPos.Y > r.Y && worldPos.Y < r.Y + r.Height)
            {
                _userMode = eUserMode.eResizeLadderLeft;
                Cursor = System.Windows.Forms.Cursors.VSplit;
            }

            if (worldPos.X == r.X + r.Width && worldPos.Y > r.Y && worldPos.Y < r.Y + r.Height)
            {
                _userMode = eUserMode.eResizeLadderRight;
                Cursor = System.Windows.Forms.Cursors.VSplit;
            }

            if (worldPos.Y == r.Y + r.Height && worldPos.X > r.X && worldPos.X < r.X + r.Width)
            {
                _userMode = eUserMode.eResizeLadderBottom;
                Cursor = System.Windows.Forms.Cursors.HSplit;
            }
        }

        /// <summary>
        /// Same edge tests on the selected platform, choosing a platform resize mode.
        /// </summary>
        private void panelLevelMouseDown_SelectedPlatform(Vector2 worldPos)
        {
            if (_iIdSelectedElementInLevel == -1)
                return;

            Rectangle r = _level._listPlatform[_iIdSelectedElementInLevel];

            Cursor = System.Windows.Forms.Cursors.Default;

            if (worldPos.Y == r.Y && worldPos.X > r.X && worldPos.X < r.X + r.Width)
            {
                _userMode = eUserMode.eResizePlatformTop;
                Cursor = System.Windows.Forms.Cursors.HSplit;
            }

            if (worldPos.X == r.X && worldPos.Y > r.Y && worldPos.Y < r.Y + r.Height)
            {
                _userMode = eUserMode.eResizePlatformLeft;
                Cursor = System.Windows.Forms.Cursors.VSplit;
            }
            
            if (worldPos.X == r.X + r.Width && worldPos.Y > r.Y && worldPos.Y < r.Y + r.Height)
            {
                _userMode = eUserMode.eResizePlatformRight;
                Cursor = System.Windows.Forms.Cursors.VSplit;
            }
            
            if (worldPos.Y == r.Y + r.Height && worldPos.X > r.X && worldPos.X < r.X + r.Width)
            {
                _userMode = eUserMode.eResizePlatformBottom;
                Cursor = System.Windows.Forms.Cursors.HSplit;
            }
        }

        /// <summary>
        /// Finishes the gesture begun by MouseDown: a move or resize returns to the selected mode
        /// of its kind, and an add stores _newRectangle at the end of its list and selects it.
        /// Modes not listed keep their state.
        /// </summary>
        private void panelLevel_MouseUp(object sender, MouseEventArgs e)
        {
            switch (_userMode)
            {
                case eUserMode.eMoveEntity:
                    _userMode = eUserMode.eSelectedEntity;
                    break;

                case eUserMode.eMoveSprite:
                    _userMode = eUserMode.eNone;
                    break;
                case eUserMode.eAddPlatform:
                    _level._listPlatform.Add(_newRectangle);
                    _userMode = eUserMode.eSelectedPlatform;
                    _bFirstPointAdded = false;
                    // The new rectangle is last, so its index is Count - 1.
                    _iIdSelectedElementInLevel = _level._listPlatform.Count - 1;
                break;
                case eUserMode.eAddLadder:
                    _level._listLadder.Add(_newRectangle);
                    _userMode = eUserMode.eSelectedLadder;
                    _bFirstPointAdded = false;
                    _iIdSelectedElementInLevel = _level._listLadder.Count - 1;
                break;
                case eUserMode.eAddSpike:
                    _level._listSpike.Add(_newRectangle);
                    _userMode = eUserMode.eSelectedSpike;
                    _bFirstPointAdded = false;
                    _iIdSelectedElementInLevel = _level._listSpike.Count - 1;
                    break;
                case eUserMode.eResizePlatformTop:
                case eUserMode.eResizePlatformBottom:
                case eUserMode.eResizePlatformLeft:
                case eUserMode.eResizePlatformRight:
                    _userMode = eUserMode.eSelectedPlatform;
                    break;
                case eUserMode.eResizeLadderTop:
                case eUserMode.eResizeLadderBottom:
                case eUserMode.eResizeLadderLeft:
                case eUserMode.eResizeLadderRight:
                    _userMode = eUserMode.eSelectedLadder;
                    break;
                case eUserMode.eResizeSpikeTop:
                case eUserMode.eResizeSpikeLeft:
                case eUserMode.eResizeSpikeRight:
                case eUserMode.eResizeSpikeBottom:
                    _userMode = eUserMode.eSelectedSpike;
                    break;
            }
        }

        /// <summary>
        /// The camera follows the scroll value in zoomed pixels; computeScrollPosition changes
        /// these values on zoom as well.
        /// </summary>
        private void VScrollBarLevel_ValueChanged(object sender, EventArgs e)
        {
            _v2CameraPosition.Y = VScrollBarLevel.Value;
        }

        private void HScrollBarLevel_ValueChanged(object sender, EventArgs e)
        {
            _v2CameraPosition.X = HScrollBarLevel.Value;
        }

        private void tbPositionX_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Only a picked sprite is moved: it leaves the mode at eNone with sprites
                // selectable.
                if (_iIdSelectedElementInLevel == -1 || _userMode != eUserMode.eNone || _selectionMode != eSelectionMode.eSelectSprite)
                    return;

                int result = -1;

                bool isInt = Int32.TryParse(tbPositionX.Text, out result);
                if (!isInt)
                    return;

                // Moved only when Enter is pressed. The value must be an integer.
                _level._listSprite[_iIdSelectedElementInLevel]._position.X = result;
            }
        }

        /// <summary>
        /// Y counterpart of tbPositionX_KeyDown, with the same guard and integer parse.
        /// </summary>
        private void tbPositionY_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Only a picked sprite is moved: it leaves the mode at eNone with sprites
                // selectable.
                if (_iIdSelectedElementInLevel == -1 || _userMode != eUserMode.eNone || _selectionMode != eSelectionMode.eSelectSprite)
                    return;

                int result = -1;

                bool isInt = Int32.TryParse(tbPositionY.Text, out result);
                if (!isInt)
                    return;

                _level._listSprite[_iIdSelectedElementInLevel]._position.Y = result;
            }
        }

        /// <summary>
        /// Shows the option panel for the chosen class inside panelEntity, filling it, and makes
        /// the entity box visible. The key is the combo text, which createEditorEntity stored under
        /// the same name.
        /// </summary>
        private void cbEntityType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.panelEntity.Controls.Clear();
            String selectedItem = (string)cbEntityType.SelectedItem;

            this.panelEntity.Controls.Add(_listPanelEntity[selectedItem]._group);
            _listPanelEntity[selectedItem]._group.Dock = DockStyle.Fill;
            

            gbEntity.Visible = true;
        }

        /// <summary>
        /// The level name changes only when Enter is pressed in the box; Keys.Return and Keys.Enter
        /// are the same key.
        /// </summary>
        private void tstbLevelName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                _level._name = tstbLevelName.Text;
            }
        }

        /// <summary>
        /// The player then follows the mouse until the next click in the level panel.
        /// </summary>
        private void tsbPlayerStart_Click(object sender, EventArgs e)
        {
            _userMode = eUserMode.eMovePlayer;
        }

        /// <summary>
        /// Writes the whole level to _filename as XML: a Level element with a name attribute, then
        /// SpriteElements, StaticPhysicShapes, Ladders, Spikes, Entities and Player. Rectangles are
        /// written as "X Y Width Height" and positions as "X Y" with single spaces, which the load
        /// methods split on. Numbers use ToString with the current culture.
        /// </summary>
        private void save()
        {
            System.Xml.XmlTextWriter writer;
            try
            {
                // A null encoding makes XmlTextWriter write UTF-8 without an encoding attribute.
                // Only a failure to open the file is caught and reported.
                writer = new System.Xml.XmlTextWriter(_filename, null);
            }
            catch (Exception e)
            {
                MessageBox.Show("erreur : " + e.Message);
                return;
            }

            writer.WriteStartDocument();
            writer.WriteStartElement("Level");
            writer.WriteStartAttribute("name");
            writer.WriteString(_level._name);
            writer.WriteEndAttribute();

            writer.WriteStartElement("SpriteElements");
            foreach (Entity e in _level._listSprite)
            {
                // Sprites go through the Entity overload of savePlatform and are written as
                // Platform elements; loadSprite reads each child of SpriteElements by its
                // tilesetName and spriteName attributes and its text.
                savePlatform(writer, e);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("StaticPhysicShapes");
            foreach(Rectangle r in _level._listPlatform)
            {
                savePlatform(writer, r);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Ladders");
            foreach (Rectangle r in _level._listLadder)
            {
                saveLadder(writer, r);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Spikes");
            foreach (Rectangle r in _level._listSpike)
            {
                saveSpike(writer, r);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Entities");
            foreach (Object o in _level._listEntity)
            {
                saveEntity(writer, o);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Player");
            // The player start is written as "X Y"; load reads it back with getVector2FromNode.
            writer.WriteString(_level._playerEntity._position.X.ToString() + " " + _level._playerEntity._position.Y.ToString());
            writer.WriteEndElement();

            writer.WriteEndDocument();
            writer.Close();

            MessageBox.Show("Level saved");
        }

        /// <summary>
        /// A cancelled dialog leaves _filename and the title unchanged and saves nothing.
        /// </summary>
        private void saveWithDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Save level";
            dlg.Filter = "Xml file (*.xml)|*.xml";
            DialogResult res = dlg.ShowDialog();
            if (res != DialogResult.OK)
                return;

            _filename = dlg.FileName;
            Text = "Level " + _filename;
            save();

            return;
        }

        /// <summary>
        /// Writes one Entity element: the type attribute is the class name without the 6-character
        /// "Editor" prefix, and each instance field becomes a Property element named after the
        /// field with its value as text. Static fields, the EDITOR ids, are left out.
        /// </summary>
        private void saveEntity(System.Xml.XmlWriter writer, object o)
        {
            Type type = o.GetType();

            writer.WriteStartElement("Entity");
            writer.WriteStartAttribute("type");
            writer.WriteString(type.Name.Substring(6));
            writer.WriteEndAttribute();

            FieldInfo[] fieldInfo = type.GetFields();
            foreach (FieldInfo info in fieldInfo)
            {
                if (info.IsStatic)
                        continue;

                writer.WriteStartElement("Property");
                writer.WriteStartAttribute("name");
                writer.WriteString(info.Name);
                writer.WriteEndAttribute();

                // Enums are written by name, which loadEntity parses back with Enum.Parse.
                if (info.FieldType.IsEnum == true)
                {
                    object obj = info.GetValue(o);
                    writer.WriteString(obj.ToString());
                }

                switch (info.FieldType.Name)
                {
                    case "Vector2":
                        {
                            Vector2 v = (Vector2)info.GetValue(o);
                            writer.WriteString(v.X.ToString() + " " + v.Y.ToString());
                        }
                        break;
                    // Boolean writes "True" or "False"; loadEntity compares the upper-cased text
                    // with TRUE, so both read back.
                    case "Boolean":
                    case "Int32":
                    case "Single":
                        {
                            object obj = info.GetValue(o);
                            writer.WriteString(obj.ToString());
                        }
                        break;
                    case "Rectangle":
                        {
                            Rectangle r = (Rectangle)info.GetValue(o);
                            writer.WriteString(r.X + " " + r.Y + " " + r.Width + " " + r.Height);
                        }
                        break;
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Shape element for a platform rectangle, read back by loadPlatform.
        /// </summary>
        private void savePlatform(System.Xml.XmlWriter writer, Rectangle r)
        {
            writer.WriteStartElement("Shape");
            writer.WriteString(r.X + " " + r.Y + " " + r.Width + " " + r.Height);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Spike element, read back by loadSpike.
        /// </summary>
        private void saveSpike(System.Xml.XmlWriter writer, Rectangle r)
        {
            writer.WriteStartElement("Spike");
            writer.WriteString(r.X + " " + r.Y + " " + r.Width + " " + r.Height);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Ladder element, read back by loadLadder.
        /// </summary>
        private void saveLadder(System.Xml.XmlWriter writer, Rectangle r)
        {
            writer.WriteStartElement("Ladder");
            writer.WriteString(r.X + " " + r.Y + " " + r.Width + " " + r.Height);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Sprite element: tileset name with ".xml" restored, sprite name, and the position as "X
        /// Y".
        /// </summary>
        private void saveSprite(System.Xml.XmlWriter writer, Entity e)
        {
            writer.WriteStartElement("Sprite");
            writer.WriteStartAttribute("tilesetName");
            writer.WriteString(e._tilesetName + ".xml");
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("spriteName");
            writer.WriteString(e._spriteName);
            writer.WriteEndAttribute();

            writer.WriteString(e._position.X.ToString() + " " + e._position.Y.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// DynamicPlatform element with a Waypoints child holding the loop and backAndForth flags
        /// and one Waypoint per pose, each with its time attribute and "X Y" position.
        /// </summary>
        private void saveDynamicPlatform(System.Xml.XmlWriter writer, Entity e)
        {
            writer.WriteStartElement("DynamicPlatform");
            writer.WriteStartAttribute("tilesetName");
            writer.WriteString(e._tilesetName + ".xml");
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("spriteName");
            writer.WriteString(e._spriteName);
            writer.WriteEndAttribute();

            writer.WriteStartElement("Waypoints");

            writer.WriteStartAttribute("loop");
            writer.WriteString(e._bLoop.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("backAndForth");
            writer.WriteString(e._bBackAndForth.ToString());
            writer.WriteEndAttribute();


            foreach (Pose p in e._waypoints)
            {
                writer.WriteStartElement("Waypoint");

                writer.WriteStartAttribute("time");
                writer.WriteString(p._time.ToString());
                writer.WriteEndAttribute();
                writer.WriteString(p._position.X.ToString() + " " + p._position.Y.ToString());

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Platform element for a sprite Entity: the tileset name gets ".xml" back, since
        /// loadSprite strips those 4 characters, then the sprite name and the position as "X Y".
        /// </summary>
        private void savePlatform(System.Xml.XmlWriter writer, Entity e)
        {
            writer.WriteStartElement("Platform");
            writer.WriteStartAttribute("tilesetName");
            writer.WriteString(e._tilesetName + ".xml");
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("spriteName");
            writer.WriteString(e._spriteName);
            writer.WriteEndAttribute();

            writer.WriteString(e._position.X.ToString() + " " + e._position.Y.ToString());
            writer.WriteEndElement();
        }

        private void saveHook(System.Xml.XmlWriter writer, Entity e)
        {
            writer.WriteStartElement("Hook");
            writer.WriteStartAttribute("tilesetName");
            writer.WriteString(e._tilesetName + ".xml");
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("spriteName");
            writer.WriteString(e._spriteName);
            writer.WriteEndAttribute();

            writer.WriteString(e._position.X.ToString() + " " + e._position.Y.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads a level file into the current _level, appending to its lists; the only caller is
        /// the file constructor, which starts from a new level. Returns false with a message when
        /// the file does not load or its root is not Level, and _filename then stays empty.
        /// </summary>
        private Boolean load(String filename)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            try
            {
                doc.Load(filename);
            }
            catch
            {
                MessageBox.Show("Can't load " + filename);
                return false;
            }

            if (doc.DocumentElement.Name != "Level")
            {
                MessageBox.Show("The xml file is not a level file.");
                return false;
            }
            
            // On récupère tout le path du fichier
            string path = filename.Substring(0, filename.LastIndexOfAny(new char[] { '\\', '/' })+1);

            // The path above is the folder of the level file with its trailing separator, so
            // "levels/a.xml" gives "levels/"; with no separator LastIndexOfAny gives -1 and the
            // path is empty. The name attribute must exist, or reading InnerText throws.
            _level._name = doc.DocumentElement.Attributes["name"].InnerText;
            // Children are handled by name and in file order; unknown elements are ignored.
            foreach (System.Xml.XmlNode n in doc.DocumentElement.ChildNodes)
            {
                if (n.Name == "Player")
                {
                    _level._playerEntity._position = GE.Tools.XmlHelper.getVector2FromNode(n);
                }
                else if (n.Name == "SpriteElements")
                {
                    foreach(System.Xml.XmlNode n2 in n.ChildNodes)
                        loadSprite(n2, path);
                }
                else if (n.Name == "StaticPhysicShapes")
                {
                    foreach (System.Xml.XmlNode n2 in n.ChildNodes)
                        loadPlatform(n2);
                }
                else if (n.Name == "Ladders")
                {
                    foreach (System.Xml.XmlNode n2 in n.ChildNodes)
                        loadLadder(n2);
                }
                else if (n.Name == "Spikes")
                {
                    foreach (System.Xml.XmlNode n2 in n.ChildNodes)
                        loadSpike(n2);
                }
                else if (n.Name == "Entities")
                {
                    foreach(System.Xml.XmlNode n2 in n.ChildNodes)
                        loadEntity(n2);
                }
            }

            _filename = filename;
            return true;
        }

        /// <summary>
        /// Creates an instance of the Editor type named in the type attribute and fills its fields
        /// from the Property children. A failure on one property shows its message and moves on, so
        /// the entity is still added with that field at its default. An unknown type name throws
        /// from the dictionary lookup, which is outside the try.
        /// </summary>
        private void loadEntity(System.Xml.XmlNode root)
        {
            String typeName = root.Attributes["type"].InnerText;
            typeName = "Editor" + typeName;

            Type t = _listEditorEntityType[typeName];
            object o = Activator.CreateInstance(t);

            foreach(System.Xml.XmlNode n in root.ChildNodes)
            {
                String pName = n.Attributes["name"].InnerText;

                try
                {
                    String typeField = t.GetField(pName).FieldType.Name;

                    Object value = null;
                    switch (typeField)
                    {
                        case "Vector2":
                            value = GE.Tools.XmlHelper.getVector2FromNode(n);
                            break;
                        case "Int32":
                            value = GE.Tools.XmlHelper.getIntFromNode(n);
                            break;
                        case "Single":
                            value = GE.Tools.XmlHelper.getFloatFromNode(n);
                            break;
                        case "Boolean":
                            {
                                // Case-insensitive, so "True" from saveEntity and "true" both give
                                // true; any other text gives false.
                                if (n.InnerText.ToUpper() == "TRUE")
                                {
                                    value = true;
                                    break;
                                }
                                value = false;
                                break;
                            }
                        case "Rectangle":
                            // Expects four integers separated by single spaces, as saveEntity
                            // writes them.
                            String[] tab = n.InnerText.Split(' ');

                            value = new Rectangle { X = Int32.Parse(tab[0]), Y = Int32.Parse(tab[1]), Width = Int32.Parse(tab[2]), Height = Int32.Parse(tab[3]) };
                            break;
                        // Any other field type is taken as an enum; a field of a type that is not
                        // an enum fails here and is reported by the catch.
                        default:
                            value = Enum.Parse(t.GetField(pName).FieldType, n.InnerText);
                            break;
                    }

                    t.GetField(pName).SetValue(o, value);

                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }

            _level._listEntity.Add(o);
        }

        /// <summary>
        /// Reads one sprite: tileset and sprite name attributes and the position text. The tileset
        /// is opened from the level's folder, which also rebuilds the sprite combo, and the sprite
        /// id is looked up by name in it.
        /// </summary>
        public void loadSprite(System.Xml.XmlNode n, string path)
        {
            Entity s = new Entity();
            s._tilesetName = (n.Attributes["tilesetName"].InnerText);
            s._spriteName = (n.Attributes["spriteName"].InnerText);
            s._position = GE.Tools.XmlHelper.getVector2FromNode(n);
            s._type = eEntityType.ePlatform;

            s._idTexture = openTileset(path + s._tilesetName);
            s._idSprite = _visuLevel.getSpriteId(s._idTexture, s._spriteName);
            // Drops the last 4 characters, the ".xml" that savePlatform adds back: "tiles.xml" is
            // kept as "tiles".
            s._tilesetName = s._tilesetName.Substring(0, s._tilesetName.Length - 4);

            _level._listSprite.Add(s);
        }


        /// <summary>
        /// Parses "X Y Width Height" split on single spaces; a bad number throws out of load.
        /// </summary>
        public void loadPlatform(System.Xml.XmlNode n)
        {
            Rectangle r = new Rectangle();
            String tmp = n.InnerText;

            String[] tmp2 = tmp.Split(' ');

            r.X = Int32.Parse(tmp2[0]);
            r.Y = Int32.Parse(tmp2[1]);
            r.Width = Int32.Parse(tmp2[2]);
            r.Height = Int32.Parse(tmp2[3]);

            _level._listPlatform.Add(r);
        }

        /// <summary>
        /// Same parsing as loadPlatform, into the spike list.
        /// </summary>
        private void loadSpike(System.Xml.XmlNode n)
        {
            Rectangle r = new Rectangle();
            String tmp = n.InnerText;

            String[] tmp2 = tmp.Split(' ');

            r.X = Int32.Parse(tmp2[0]);
            r.Y = Int32.Parse(tmp2[1]);
            r.Width = Int32.Parse(tmp2[2]);
            r.Height = Int32.Parse(tmp2[3]);

            _level._listSpike.Add(r);
        }

        /// <summary>
        /// Same parsing as loadPlatform, into the ladder list.
        /// </summary>
        public void loadLadder(System.Xml.XmlNode n)
        {
            Rectangle r = new Rectangle();
            String tmp = n.InnerText;

            String[] tmp2 = tmp.Split(' ');

            r.X = Int32.Parse(tmp2[0]);
            r.Y = Int32.Parse(tmp2[1]);
            r.Width = Int32.Parse(tmp2[2]);
            r.Height = Int32.Parse(tmp2[3]);

            _level._listLadder.Add(r);
        }

        /// <summary>
        /// With no file yet, Save behaves like Save As.
        /// </summary>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            if (_filename != "")
                save();
            else
                saveWithDialog();
        }

        private void tsbSaveAs_Click(object sender, EventArgs e)
        {
            saveWithDialog();
        }

        /// <summary>
        /// KeyPreview is set on the form, so these keys arrive here even while a child control has
        /// focus. Ctrl+A starts placing the chosen sprite; the modifiers must be exactly Control.
        /// </summary>
        private void wndLevel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                if (_iIdSpriteSelectedSprite != -1)
                {
                    addSprite();
                    e.Handled = true;
                }
            }

            if (e.KeyCode == Keys.Delete)
            {
                // The list to delete from is the one the selection was made in: the user mode
                // names a selected platform, ladder, spike or entity, and a picked sprite leaves
                // the mode at eNone with sprites selectable.
                if (_iIdSelectedElementInLevel != -1 && _userMode == eUserMode.eSelectedPlatform)
                {
                    DialogResult dlgResult = MessageBox.Show("Do you really want to delete this platform?", "Delete", MessageBoxButtons.YesNo);
                    if (dlgResult == DialogResult.Yes) 
                    { 
                        // After a delete the index is -1 and the mode stays; the selected-mode
                        // handlers return early on -1.
                        _level._listPlatform.RemoveAt(_iIdSelectedElementInLevel);
                        _iIdSelectedElementInLevel = -1;
                        e.Handled = true;
                    }
                }
                else if (_iIdSelectedElementInLevel != -1 && _userMode == eUserMode.eSelectedLadder)
                {
                    DialogResult dlgResult = MessageBox.Show("Do you really want to delete this ladder?", "Delete", MessageBoxButtons.YesNo);
                    if (dlgResult == DialogResult.Yes)
                    {
                        _level._listLadder.RemoveAt(_iIdSelectedElementInLevel);
                        _iIdSelectedElementInLevel = -1;
                        e.Handled = true;
                    }
                }
                else if (_iIdSelectedElementInLevel != -1 && _userMode == eUserMode.eSelectedSpike)
                {
                    DialogResult dlgResult = MessageBox.Show("Do you really want to delete this spike?", "Delete", MessageBoxButtons.YesNo);
                    if (dlgResult == DialogResult.Yes)
                    {
                        _level._listSpike.RemoveAt(_iIdSelectedElementInLevel);
                        _iIdSelectedElementInLevel = -1;
                        e.Handled = true;
                    }
                }
                else if (_iIdSelectedElementInLevel != -1 && _userMode == eUserMode.eSelectedEntity)
                {
                    DialogResult dlgResult = MessageBox.Show("Do you really want to delete this entity?", "Delete", MessageBoxButtons.YesNo);
                    if (dlgResult == DialogResult.Yes)
                    {
                        _level._listEntity.RemoveAt(_iIdSelectedElementInLevel);
                        _iIdSelectedElementInLevel = -1;
                        e.Handled = true;
                    }
                }
                else if (_iIdSelectedElementInLevel != -1 && _userMode == eUserMode.eNone && _selectionMode == eSelectionMode.eSelectSprite)
                {
                    DialogResult dlgResult = MessageBox.Show("Do you really want to delete this sprite?", "Delete", MessageBoxButtons.YesNo);
                    if (dlgResult == DialogResult.Yes)
                    {
                        _level._listSprite.RemoveAt(_iIdSelectedElementInLevel);
                        _iIdSelectedElementInLevel = -1;
                        e.Handled = true;
                    }
                }
                
            }

        }

        /// <summary>
        /// Shows the entity box when an element is selected.
        /// </summary>
        private void setAndDisplayGroupBoxWaypoint()
        {
            if (_iIdSelectedElementInLevel == -1)
                return;

            gbEntity.Visible = true;
            Entity e = _level._listSprite[_iIdSelectedElementInLevel];
        }

        private void tsbZoomIn_Click(object sender, EventArgs e)
        {
            zoomIn();
        }

        private void tsbZoomOut_Click(object sender, EventArgs e)
        {
            zoomOut();
        }

        /// <summary>
        /// Turns a panel point into a world point: add the camera, divide by the zoom, truncate
        /// toward zero. Panel (101, 51) with the camera at (300, 0) and zoom 2 gives (401, 51) / 2
        /// = (200.5, 25.5), then (200, 25).
        /// </summary>
        private Vector2 getPanelPositionToTexturePosition(Vector2 v)
        {
            Vector2 res = v;
            res += _v2CameraPosition;
            res /= _iZoom;
            
            res.X = (int)res.X;
            res.Y = (int)res.Y;

            return res;
        }

        /// <summary>
        /// Turns platform display on first, since platforms are drawn only while it is checked,
        /// then arms the add mode with no anchor yet.
        /// </summary>
        private void tsbAddPlatform_Click(object sender, EventArgs e)
        {
            if (checkBoxDisplayPlatform.Checked == false)
                checkBoxDisplayPlatform.Checked = true;

            _userMode = eUserMode.eAddPlatform;
            _bFirstPointAdded = false;
        }

        /// <summary>
        /// Hiding platforms sets the mode to eNone, whatever it was.
        /// </summary>
        private void checkBoxDisplayPlatform_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxDisplayPlatform.Checked == false)
                _userMode = eUserMode.eNone;
        }

        /// <summary>
        /// Opens the save dialog the same way as Save As.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            saveWithDialog();
        }

        /// <summary>
        /// Turns ladder display on and arms the add mode with no anchor; unlike the platform box,
        /// unchecking the ladder box does not change the mode.
        /// </summary>
        private void tsbAddLadder_Click(object sender, EventArgs e)
        {
            if (checkBoxLadder.Checked == false)
                checkBoxLadder.Checked = true;

            _bFirstPointAdded = false;
            _userMode = eUserMode.eAddLadder;
        }

        /// <summary>
        /// Turns spike display on and arms the spike add mode with no anchor.
        /// </summary>
        private void tsbAddSpike_Click(object sender, EventArgs e)
        {
            if (checkBoxSpike.Checked == false)
                checkBoxSpike.Checked = true;

            _bFirstPointAdded = false;
            _userMode = eUserMode.eAddSpike;
        }

        /// <summary>
        /// Creates a new instance of the Editor type for the chosen class and enters eAddEntity;
        /// the instance is drawn at its Position, (0, 0) until the mouse moves, and entity display
        /// is turned on. Does nothing until a class is chosen.
        /// </summary>
        private void tsbAddEntity_Click(object sender, EventArgs e)
        {
            if (cbEntityType.SelectedIndex == -1)
                return;

            _userMode = eUserMode.eAddEntity;
            Type t = _listEditorEntityType["Editor" + cbEntityType.SelectedItem];
            _newEntity = Activator.CreateInstance(t);
            checkBoxEntity.Checked = true;
        }

        /// <summary>
        /// Keeps the entity box as wide as the options group and reaching its bottom whenever the
        /// right pane is resized.
        /// </summary>
        private void splitContainer_Panel2_Resize(object sender, EventArgs e)
        {
            gbEntity.Left = 0;
            gbEntity.Width = gbOptions.ClientSize.Width;
            gbEntity.Height = gbOptions.ClientSize.Height - gbEntity.Top;
        }

        /// <summary>
        /// Relies on the combo items being added in the order of eSelectionMode.
        /// </summary>
        private void tscbSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectionMode = (eSelectionMode)tscbSelection.SelectedIndex;
        }
    }
}
