/*
 * Exercises the level editor window wndLevel and its Level model through private handlers. The
 * tests cover placing and editing an entity type found in C# source, and drawing, resizing and
 * deleting platforms, ladders and spikes. They also check that selection stays with one list, that
 * a save and reload keeps everything, and that hit tests include edges. OpenWithEntities writes a
 * spritesheet and a one-class source file, points Options.xml's SrcRoot at them while the window
 * is built, then puts the shipped Options.xml back. Mouse and Drag feed left-button events to the
 * panelLevel handlers, and Level reads the window's private _level.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GE.Visualisation;
using Microsoft.Xna.Framework;
using Xunit;

namespace GFXEditor.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// The window reads Options.xml from the folder of the test binaries, which
        /// OpenWithEntities rewrites for a moment.
        /// </summary>
        private static readonly string OptionsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Options.xml");
        // Sprite "1", 20x10, of the spritesheets these tests make.
        private const string OneSprite = "<spriteInfo name=\"1\" x=\"0\" y=\"0\" width=\"20\" height=\"10\" />";

        /// <summary>
        /// Opens wndLevel with SrcRoot at a folder holding one entity class, drawn with sprite "1"
        /// (20x10) of a spritesheet in dir.
        /// </summary>
        private static wndLevel OpenWithEntities(string dir, Func<wndLevel> open)
        {
            // MakeSheet returns the sheet file's path, which the generated class returns from
            // EDITOR_TILESET.
            string sheet = SpritesheetTests.MakeSheet(dir, "sheet", OneSprite);
            Directory.CreateDirectory(Path.Combine(dir, "src"));
            // The class has one property of each kind the entity panel edits: Vector2, Rectangle,
            // int, float, bool and an enum. The verbatim @"" string lets a Windows path keep its
            // backslashes unescaped.
            File.WriteAllText(Path.Combine(dir, "src", "Turret.cs"),
                "using Microsoft.Xna.Framework;\nnamespace GE.World.Entities {\n" +
                "public enum eDirection { eLeft, eRight }\n" +
                "public class Turret {\n" +
                "public Vector2 Position { get; set; }\npublic Rectangle Trigger { get; set; }\npublic int Life { get; set; }\n" +
                "public float Speed { get; set; }\npublic bool Active { get; set; }\npublic eDirection Direction { get; set; }\n" +
                "public string EDITOR_TILESET { get { return @\"" + sheet + "\"; } }\npublic string EDITOR_SPRITE { get { return \"1\"; } } } }\n");
            string shipped = File.ReadAllText(OptionsFile);
            File.WriteAllText(OptionsFile, "<Options><SrcRoot>" + Path.Combine(dir, "src") + "</SrcRoot></Options>");
            try
            {
                // The window must read Options.xml while open() runs, because finally puts the
                // shipped file back as soon as open() returns or throws.
                return open();
            }
            finally
            {
                File.WriteAllText(OptionsFile, shipped);
            }
        }

        private static void Mouse(wndLevel w, string handler, int x, int y)
        {
            // The handler is panelLevel_ plus the event name, such as panelLevel_MouseDown, and
            // the window is the sender.
            Helpers.Call(w, "panelLevel_" + handler, w, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        private static void Drag(wndLevel w, int x1, int y1, int x2, int y2)
        {
            // A drag is a press at the start, one move to the end, then a release and a click at
            // the end.
            Mouse(w, "MouseDown", x1, y1);
            Mouse(w, "MouseMove", x2, y2);
            Mouse(w, "MouseUp", x2, y2);
            Mouse(w, "MouseClick", x2, y2);
        }

        private static Level.Level Level(wndLevel w)
        {
            return Helpers.Get<Level.Level>(w, "_level");
        }

        [Fact]
        public void AnEntityTypeIsChosenPlacedEditedAndMoved()
        {
            using (wndLevel w = OpenWithEntities(Helpers.TempDir(), () => new wndLevel()))
            {
                ComboBox types = Helpers.Get<ComboBox>(w, "cbEntityType");
                Assert.Equal(new object[] { "Turret" }, new System.Collections.ArrayList(types.Items).ToArray());
                types.SelectedItem = "Turret";
                Helpers.Call(w, "tsbAddEntity_Click", w, EventArgs.Empty);
                // After tsbAddEntity_Click, a move and a click place the new Turret at the
                // pointer, (100,50).
                Mouse(w, "MouseMove", 100, 50);
                Mouse(w, "MouseClick", 100, 50);

                object entity = Level(w)._listEntity[0];
                // The loaded entity's type exposes Position and the others as public fields,
                // though the source declares them as properties.
                Func<string, object> field = name => entity.GetType().GetField(name).GetValue(entity);
                Assert.Equal(new Vector2(100, 50), field("Position"));
                panelEntity panel = Helpers.Get<System.Collections.Generic.Dictionary<string, panelEntity>>(w, "_listPanelEntity")["Turret"];
                // Controls are found by Tag: a Vector2 gets one per part, such as "Position X",
                // and setting a control's Text updates the entity at once.
                Assert.Equal("100", panel.getControl("Position X").Text);
                panel.getControl("Life").Text = "7";
                panel.getControl("Speed").Text = "2.5";
                panel.getControl("Trigger Width").Text = "30";
                ((CheckBox)panel.getControl("Active")).Checked = true;
                ((ComboBox)panel.getControl("Direction")).SelectedIndex = 1;
                // Setting only the width 30 gives Rectangle(0,0,30,0), and enum index 1 is eRight.
                Assert.Equal(new object[] { 7, 2.5f, new Rectangle(0, 0, 30, 0), true, "eRight" },
                    new object[] { field("Life"), field("Speed"), field("Trigger"), field("Active"), field("Direction").ToString() });

                // With entities selectable, a press on the entity's 20x10 sprite drags it.
                Helpers.Get<ToolStripComboBox>(w, "tscbSelection").SelectedIndex = 4;
                // Index 4 makes entities selectable, and a click on empty space at (300,300)
                // leaves nothing selected (-1).
                Mouse(w, "MouseClick", 300, 300);
                Assert.Equal(-1, Helpers.Get<int>(w, "_iIdSelectedElementInLevel"));
                // The 20x10 sprite at (100,50) covers 100-120 by 50-60, so (119,59) hits it. After
                // the drag the position is the pointer, (200,120), not (100,50) plus the (81,61)
                // moved.
                Mouse(w, "MouseClick", 119, 59);
                Mouse(w, "MouseDown", 119, 59);
                Mouse(w, "MouseMove", 200, 120);
                Mouse(w, "MouseUp", 200, 120);
                Assert.Equal(new Vector2(200, 120), field("Position"));
            }
        }

        [Fact]
        public void ShapesAreDrawnResizedAndDeletedWithoutEntityTypes()
        {
            using (wndLevel w = new wndLevel())
            {
                // With the shipped Options.xml, no entity type is found.
                Assert.Empty(Helpers.Get<ComboBox>(w, "cbEntityType").Items);

                Helpers.Get<ToolStripComboBox>(w, "tscbSelection").SelectedIndex = 1;
                Helpers.Call(w, "tsbAddPlatform_Click", w, EventArgs.Empty);
                Drag(w, 10, 10, 50, 30);
                // The drag from (10,10) to (50,30) gives a platform of width 40 and height 20.
                Assert.Equal(new Rectangle(10, 10, 40, 20), Level(w)._listPlatform[0]);
                // With platforms selectable, the right edge, then the top edge, of the new one.
                Drag(w, 50, 20, 70, 20);
                Drag(w, 30, 10, 30, 4);
                // The right edge moves from 50 to 70, giving width 60. The top edge moves from 10
                // to 4, giving y 4 and height 20 + 6 = 26.
                Assert.Equal(new Rectangle(10, 4, 60, 26), Level(w)._listPlatform[0]);

                Helpers.Call(w, "tsbAddLadder_Click", w, EventArgs.Empty);
                Drag(w, 100, 100, 110, 200);
                Helpers.Call(w, "tsbAddSpike_Click", w, EventArgs.Empty);
                Drag(w, 300, 100, 340, 108);
                // The ladder from (100,100) to (110,200) is 10x100, and the spike from (300,100)
                // to (340,108) is 40x8.
                Assert.Equal(new Rectangle(100, 100, 10, 100), Level(w)._listLadder[0]);
                Assert.Equal(new Rectangle(300, 100, 40, 8), Level(w)._listSpike[0]);

                // Delete takes the list the selection was made in, whatever is displayed, and asks
                // first.
                KeyEventArgs delete = new KeyEventArgs(Keys.Delete);
                ToolStripComboBox selection = Helpers.Get<ToolStripComboBox>(w, "tscbSelection");
                // Index 2 makes ladders selectable, and (105,150) lies on the ladder.
                selection.SelectedIndex = 2;
                Mouse(w, "MouseClick", 105, 150);
                // Exactly one prompt must appear and name a ladder, and Yes deletes it.
                Assert.Contains("ladder", Assert.Single(Helpers.Answer(DialogResult.Yes, () => Helpers.Call(w, "wndLevel_KeyDown", w, delete))));
                Assert.Empty(Level(w)._listLadder);
                selection.SelectedIndex = 1;
                Mouse(w, "MouseClick", 20, 20);
                // Answering No keeps the platform and its selection, so the next Delete asks
                // again, and Yes removes it.
                Assert.Single(Helpers.Answer(DialogResult.No, () => Helpers.Call(w, "wndLevel_KeyDown", w, delete)));
                Assert.Single(Level(w)._listPlatform);
                Assert.Single(Helpers.Answer(DialogResult.Yes, () => Helpers.Call(w, "wndLevel_KeyDown", w, delete)));
                Assert.Empty(Level(w)._listPlatform);
            }
        }

        [Fact]
        public void PickingASpriteAfterASpikeLeavesTheSpikeAlone()
        {
            using (wndLevel w = new wndLevel())
            {
                // openTileset fills cbListSprite from the sheet, here with its one sprite.
                Helpers.Call(w, "openTileset", SpritesheetTests.MakeSheet(Helpers.TempDir(), "sheet", OneSprite));
                ComboBox sprites = Helpers.Get<ComboBox>(w, "cbListSprite");
                sprites.SelectedIndex = 0;
                // Clearing the list, as opening another tileset does, leaves the chosen sprite.
                sprites.SelectedIndex = -1;
                foreach (int x in new[] { 40, 100 })
                {
                    // Ctrl+A starts placing the chosen sprite, and the move and click put a copy
                    // at (40,60), then at (100,60).
                    Helpers.Call(w, "wndLevel_KeyDown", w, new KeyEventArgs(Keys.Control | Keys.A));
                    Mouse(w, "MouseMove", x, 60);
                    Mouse(w, "MouseClick", x, 60);
                }
                Helpers.Call(w, "tsbAddSpike_Click", w, EventArgs.Empty);
                Drag(w, 300, 100, 340, 108);

                ToolStripComboBox selection = Helpers.Get<ToolStripComboBox>(w, "tscbSelection");
                // Index 3 makes spikes selectable, and (310,104) selects the spike.
                selection.SelectedIndex = 3;
                Mouse(w, "MouseClick", 310, 104);
                selection.SelectedIndex = 0;
                // With sprites selectable at index 0, (105,65) hits the second copy, which spans
                // 100-120 by 60-70.
                Mouse(w, "MouseClick", 105, 65);
                Assert.Equal(1, Helpers.Get<int>(w, "_iIdSelectedElementInLevel"));
                Drag(w, 105, 65, 150, 80);
                // Dragging the sprite must leave the spike selected earlier where it was.
                Assert.Equal(new Rectangle(300, 100, 40, 8), Level(w)._listSpike[0]);
            }
        }

        [Fact]
        public void SaveThenOpenRestoresEveryElement()
        {
            string dir = Helpers.TempDir();
            string first = Path.Combine(dir, "level.xml"), second = Path.Combine(dir, "again.xml");
            using (wndLevel w = OpenWithEntities(dir, () => new wndLevel()))
            {
                // OpenWithEntities wrote the sheet as sheet.xml in dir.
                Helpers.Call(w, "openTileset", Path.Combine(dir, "sheet.xml"));
                Helpers.Get<ComboBox>(w, "cbListSprite").SelectedIndex = 0;
                Helpers.Call(w, "wndLevel_KeyDown", w, new KeyEventArgs(Keys.Control | Keys.A));
                Mouse(w, "MouseMove", 40, 60);
                Mouse(w, "MouseClick", 40, 60);
                // The click at (45,65) selects the sprite just placed at (40,60), so the position
                // box edits it.
                Mouse(w, "MouseClick", 45, 65);
                TextBox x = Helpers.Get<TextBox>(w, "tbPositionX");
                x.Text = "44";
                // Enter commits X = 44, and the sprite keeps its Y of 60.
                Helpers.Call(w, "tbPositionX_KeyDown", x, new KeyEventArgs(Keys.Enter));

                Helpers.Call(w, "tsbAddPlatform_Click", w, EventArgs.Empty);
                Drag(w, 10, 10, 50, 30);
                Helpers.Call(w, "tsbAddLadder_Click", w, EventArgs.Empty);
                Drag(w, 100, 100, 110, 200);
                Helpers.Call(w, "tsbAddSpike_Click", w, EventArgs.Empty);
                Drag(w, 300, 100, 340, 108);
                Helpers.Get<ComboBox>(w, "cbEntityType").SelectedItem = "Turret";
                Helpers.Call(w, "tsbAddEntity_Click", w, EventArgs.Empty);
                Mouse(w, "MouseMove", 500, 20);
                Mouse(w, "MouseClick", 500, 20);
                Helpers.Call(w, "tsbPlayerStart_Click", w, EventArgs.Empty);
                Mouse(w, "MouseMove", 5, 6);
                Mouse(w, "MouseClick", 5, 6);
                ToolStripTextBox name = Helpers.Get<ToolStripTextBox>(w, "tstbLevelName");
                name.Text = "one";
                // Return in the name box sets the level name.
                Helpers.Call(w, "tstbLevelName_KeyDown", name, new KeyEventArgs(Keys.Return));

                Helpers.Set(w, "_filename", first);
                // tsbSave_Click saves to the _filename set above and shows exactly one message
                // box, answered OK.
                Assert.Single(Helpers.Answer(DialogResult.OK, () => Helpers.Call(w, "tsbSave_Click", w, EventArgs.Empty)));
            }

            // The reload uses the same entity source, so the saved Turret can be rebuilt.
            using (wndLevel w = OpenWithEntities(dir, () => new wndLevel(first)))
            {
                Level.Level level = Level(w);
                Assert.Equal("one", level._name);
                Assert.Equal(new Vector2(44, 60), level._listSprite[0]._position);
                // The sprite is stored by tileset name "sheet" and sprite index 0.
                Assert.Equal("sheet", level._listSprite[0]._tilesetName);
                Assert.Equal(0, level._listSprite[0]._idSprite);
                Assert.Equal(new Rectangle(10, 10, 40, 20), level._listPlatform[0]);
                Assert.Equal(new Rectangle(100, 100, 10, 100), level._listLadder[0]);
                Assert.Equal(new Rectangle(300, 100, 40, 8), level._listSpike[0]);
                object entity = level._listEntity[0];
                Assert.Equal(new Vector2(500, 20), entity.GetType().GetField("Position").GetValue(entity));
                Assert.Equal(new Vector2(5, 6), level._playerEntity._position);

                Helpers.Set(w, "_filename", second);
                Helpers.Answer(DialogResult.OK, () => Helpers.Call(w, "tsbSave_Click", w, EventArgs.Empty));
            }
            // Saving the reloaded level gives identical text, so the round trip neither loses nor
            // reorders anything.
            Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        }

        [Fact]
        public void SelectionTakesTheTopmostElementEdgesIncluded()
        {
            Visu visu = new Visu();
            string dir = Helpers.TempDir();
            Level.Level level = new Level.Level(visu);
            level._listPlatform.Add(new Rectangle(0, 0, 100, 100));
            // The second platform lies inside the first, so at (60,60) the later one in the list,
            // index 1, wins.
            level._listPlatform.Add(new Rectangle(50, 50, 10, 10));
            level._listSprite.Add(new Level.Entity { _idTexture = visu.loadTileset(SpritesheetTests.MakeSheet(dir, "s", OneSprite)), _idSprite = 0, _position = new Vector2(200, 0) });

            Assert.Equal(1, level.getSelectedPlatform(new Vector2(60, 60)));
            // Edges count: the first platform spans x 0 to 0 + 100 = 100, so x 100 hits it and x
            // 101 does not.
            Assert.Equal(0, level.getSelectedPlatform(new Vector2(100, 40)));
            Assert.Equal(-1, level.getSelectedPlatform(new Vector2(101, 40)));
            // The 20x10 sprite at (200,0) includes its corner (220,10), but not (220,11), one row
            // below.
            Assert.Equal(0, level.getSelectedSprite(new Vector2(220, 10)));
            Assert.Equal(-1, level.getSelectedSprite(new Vector2(220, 11)));
        }
    }
}
