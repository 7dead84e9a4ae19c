/*
 * Drives wndSpritesheet through its private event handlers, called by name with Helpers.Call and
 * built mouse and key events, then checks the sprites in its private TextureEx. MakeSheet writes a
 * tileset XML that names hero as its texture next to a blank 400x300 hero.png, so the window opens
 * a real file and tsbSave_Click writes back to the same path. Mouse moves the real cursor before
 * each call, and tests that use the mouse call Show first. Saving raises a dialog, answered OK
 * through Helpers.Answer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GE.Visualisation;
using Xunit;

namespace GFXEditor.Tests
{
    public class SpritesheetTests
    {
        /// <summary>
        /// A spritesheet as wndSpritesheet.save writes it, beside its 400x300 texture.
        /// </summary>
        public static string MakeSheet(string dir, string name, string sprites)
        {
            // The XML names the texture hero without an extension; once this hero.png is deleted,
            // loadTileset fails, as the last test shows.
            using (Bitmap png = new Bitmap(400, 300))
                png.Save(Path.Combine(dir, "hero.png"), System.Drawing.Imaging.ImageFormat.Png);
            string path = Path.Combine(dir, name + ".xml");
            File.WriteAllText(path, "<?xml version=\"1.0\"?><Tileset regularSprite=\"false\"><texturePath>hero</texturePath>" + sprites + "</Tileset>");
            return path;
        }

        private static string Sprite(string name, int x, int y, int width, int height)
        {
            // Attributes come in the order name, x, y, width, height, which is the order a save
            // writes, so a saved sheet can be compared as a string.
            return "<spriteInfo name=\"" + name + "\" x=\"" + x + "\" y=\"" + y + "\" width=\"" + width + "\" height=\"" + height + "\" />";
        }

        // The window reads the cursor, not the event, for drags: the cursor is put there too.
        private static void Mouse(wndSpritesheet w, string handler, int x, int y)
        {
            Panel panel = Helpers.Get<Panel>(w, "panel");
            Cursor.Position = panel.PointToScreen(new Point(x, y));
            // Left button, one click, wheel delta 0, at the same panel coordinates as the cursor.
            Helpers.Call(w, handler, panel, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        private static void Key(wndSpritesheet w, Keys key)
        {
            // The form itself is the sender of the KeyDown call.
            Helpers.Call(w, "wndSpritesheet_KeyDown", w, new KeyEventArgs(key));
        }

        private static TextureEx Texture(wndSpritesheet w)
        {
            return Helpers.Get<TextureEx>(w, "_textureEx");
        }

        [Fact]
        public void OpenedFromFile_SaveWritesItBackUnchanged()
        {
            // Sprite b, at (8,0) and 16x24, is the second element and so index 1.
            string path = MakeSheet(Helpers.TempDir(), "sheet", Sprite("a", 0, 0, 8, 8) + Sprite("b", 8, 0, 16, 24));
            string written = File.ReadAllText(path);
            using (wndSpritesheet w = new wndSpritesheet(path))
            {
                Assert.Equal(2, Texture(w).SpriteCount);
                Assert.Equal("b", Texture(w).getSpriteName(1));
                // Saving raises exactly one dialog.
                Assert.Single(Helpers.Answer(DialogResult.OK, () => Helpers.Call(w, "tsbSave_Click", w, EventArgs.Empty)));
            }
            // The saved text equals what MakeSheet wrote, so a save reproduces this exact format.
            Assert.Equal(written, File.ReadAllText(path));
        }

        [Fact]
        public void SpritesAreAddedSelectedRenamedResizedAndDeleted()
        {
            string path = MakeSheet(Helpers.TempDir(), "sheet", Sprite("a", 0, 0, 8, 8));
            using (wndSpritesheet w = new wndSpritesheet(path))
            {
                w.Show();
                Helpers.Call(w, "tsbNewSprite_Click", w, EventArgs.Empty);
                // At zoom 1, dragging from (10,10) to (42,26) makes a 32x16 sprite at (10,10).
                Mouse(w, "panel_MouseDown", 10, 10);
                Mouse(w, "panel_MouseMove", 42, 26);
                Mouse(w, "panel_MouseUp", 42, 26);
                Assert.Equal(2, Texture(w).SpriteCount);
                Assert.Equal(new Microsoft.Xna.Framework.Rectangle(10, 10, 32, 16), Texture(w).Sprite(1));

                // Escape cancels a drag.
                Helpers.Call(w, "tsbNewSprite_Click", w, EventArgs.Empty);
                Mouse(w, "panel_MouseDown", 60, 60);
                Key(w, Keys.Escape);
                Mouse(w, "panel_MouseUp", 70, 70);
                Assert.Equal(2, Texture(w).SpriteCount);

                // (20,15) lies inside the new sprite's 10..42 by 10..26 box and outside a's 0..8
                // box, so index 1 is selected.
                Mouse(w, "panel_MouseClick", 20, 15);
                // Setting the name box's Text renames the selected sprite at once, with no save.
                Helpers.Get<ToolStripTextBox>(w, "tstbSpriteName").Text = "hero";
                Assert.Equal("hero", Texture(w).getSpriteName(1));

                // The right edge is dragged from x 42 to 50.
                Mouse(w, "panel_MouseDown", 42, 15);
                Mouse(w, "panel_MouseMove", 50, 15);
                Mouse(w, "panel_MouseUp", 50, 15);
                Assert.Equal(new Microsoft.Xna.Framework.Rectangle(10, 10, 40, 16), Texture(w).Sprite(1));

                // (2,2) is inside sprite a, index 0; deleting it moves hero down to index 0.
                Mouse(w, "panel_MouseClick", 2, 2);
                Key(w, Keys.Delete);
                Assert.Equal(1, Texture(w).SpriteCount);
                Assert.Equal("hero", Texture(w).getSpriteName(0));

                Helpers.Answer(DialogResult.OK, () => Helpers.Call(w, "tsbSave_Click", w, EventArgs.Empty));
            }
            // The saved hero is the last element and keeps the 40-wide box from the edge drag.
            Assert.Contains(Sprite("hero", 10, 10, 40, 16) + "</Tileset>", File.ReadAllText(path));
        }

        [Fact]
        public void ZoomAndScrollMoveTheViewThatClicksAreReadIn()
        {
            string path = MakeSheet(Helpers.TempDir(), "sheet", Sprite("a", 100, 0, 10, 10));
            using (wndSpritesheet w = new wndSpritesheet(path))
            {
                w.Show();
                // Two zoom-ins give zoom 4, which the zoom-out to 2 below confirms.
                Helpers.Call(w, "tsbZoomIn_Click", w, EventArgs.Empty);
                Helpers.Call(w, "tsbZoomIn_Click", w, EventArgs.Empty);
                HScrollBar scroll = Helpers.Get<HScrollBar>(w, "hScrollBar");
                // The scroll range is the zoomed texture width, 400 * 4 = 1600, less the panel
                // width.
                Assert.Equal(400 * 4 - Helpers.Get<Panel>(w, "panel").Width, scroll.Maximum);

                // Panel x 20 with scroll 400 at zoom 4 is texture x 105.
                scroll.Value = 400;
                Mouse(w, "panel_MouseClick", 20, 4);
                // x 105 lies in sprite a's 100..110, and y 4 / 4 = 1 lies in 0..10, so sprite 0 is
                // selected.
                Assert.Equal(0, Helpers.Get<int>(w, "_idSpriteSelected"));

                Helpers.Call(w, "tsbZoomOut_Click", w, EventArgs.Empty);
                // One zoom-out halves 4 to 2.
                Assert.Equal(2, Helpers.Get<int>(w, "_zoom"));
            }
        }

        [Fact]
        public void ATilesetWhoseTextureIsMissingIsNotLoaded()
        {
            string dir = Helpers.TempDir();
            string path = MakeSheet(dir, "sheet", Sprite("a", 0, 0, 8, 8));
            File.Delete(Path.Combine(dir, "hero.png"));

            // loadTileset returns -1 both for a sheet whose texture is gone and for an XML file
            // that doesn't exist.
            Assert.Equal(-1, new Visu().loadTileset(path));
            Assert.Equal(-1, new Visu().loadTileset(Path.Combine(dir, "none.xml")));
            // The window stays empty, and saving it writes nothing.
            using (wndSpritesheet w = new wndSpritesheet(path))
            {
                // _xmlFilename is pointed at a fresh path, so any write would show up as a new
                // file there.
                Helpers.Set(w, "_xmlFilename", Path.Combine(dir, "empty.xml"));
                // The save raises no dialog.
                Assert.Empty(Helpers.Answer(DialogResult.OK, () => Helpers.Call(w, "tsbSave_Click", w, EventArgs.Empty)));
            }
            Assert.False(File.Exists(Path.Combine(dir, "empty.xml")));
        }
    }
}
