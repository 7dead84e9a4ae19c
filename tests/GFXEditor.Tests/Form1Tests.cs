/*
 * Drives Form1 end to end, calling its private handlers through Helpers. The first test opens a
 * written ROM image and expects both views. It then expects a left click to paint one pixel in the
 * colour set in nudColor, and a save to write the changed bit planes and a checksum. Picture reads
 * a PictureBox's current Image, so the checks see what the form displays. The other tests cover
 * which of two overlapping tiles a click edits, and how unsaved edits block closing and opening
 * until the user answers the prompt.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GFXeditor;
using Xunit;

namespace GFXEditor.Tests
{
    public class Form1Tests
    {
        private static void Click(Form1 form, int x, int y)
        {
            // The form is passed as the sender, and Helpers.Call finds the handler from the
            // runtime types of these arguments.
            Helpers.Call(form, "pbSprite_MouseClick", form, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        private static Bitmap Picture(Form1 form, string name)
        {
            return (Bitmap)Helpers.Get<PictureBox>(form, name).Image;
        }

        [Fact]
        public void OpenShowsBothViews_ClickPaintsAPixel_SaveWritesIt()
        {
            byte[] body = TestImage.Make();
            // The flag is false here; the last test passes true and gets a file that opens as the
            // NH format.
            string path = TestImage.Write(body, false);
            using (Form1 form = new Form1())
            {
                form.OpenRom(path);
                // Pixel (10,20) is sprite colour 1, the first SpPalette entry. Tile-set pixel
                // (0,0) is Palette128 entry 6, in row 0 here rather than the 32 + 6 seen when
                // TileSetPal is 2.
                Assert.Equal(TestImage.Colour(body, TestImage.SpPalette), Picture(form, "pbSprite").GetPixel(10, 20));
                Assert.Equal(TestImage.Colour(body, TestImage.Palette128 + 6 * 2), Picture(form, "pbTileSet").GetPixel(0, 0));

                Helpers.Get<NumericUpDown>(form, "nudColor").Value = 15;
                Click(form, 12, 22);
                Assert.True(Project.bEdited);
                // Colour 15 reads SpPalette entry 14 (15 - 1), and only the clicked pixel changes:
                // its neighbour (13,22) keeps colour 1.
                Assert.Equal(TestImage.Colour(body, TestImage.SpPalette + 14 * 2), Picture(form, "pbSprite").GetPixel(12, 22));
                Assert.Equal(TestImage.Colour(body, TestImage.SpPalette), Picture(form, "pbSprite").GetPixel(13, 22));

                Helpers.Call(form, "tsmiSave_Click", form, EventArgs.Empty);
                // Saving clears the edited flag.
                Assert.False(Project.bEdited);
            }

            byte[] saved = File.ReadAllBytes(path);
            // Row 2, pixel 2 of the top-left tile: colour 1 becomes 15 in planes 1-3.
            Assert.Equal(0x20, saved[TestImage.SpriteData + 5]);
            Assert.Equal(0x20, saved[TestImage.SpriteData + 20]);
            Assert.Equal(0x20, saved[TestImage.SpriteData + 21]);
            int sum = saved.Sum(b => (int)b) & 0xffff;
            // The 16-bit sum of all saved bytes must equal the little-endian word at
            // 0xffde-0xffdf, and the saved file must open again.
            Assert.Equal(sum, saved[0xffde] | saved[0xffdf] << 8);
            Assert.NotNull(rom_rw.ROM_OPEN(path));
        }

        [Fact]
        public void Click_PaintsTheTileDrawnLast()
        {
            byte[] body = TestImage.Make();
            // The 8x8 tile moves over the right half of the 16x16 tile.
            body[0x210000 + 10] = 18;
            using (Form1 form = new Form1())
            {
                form.OpenRom(TestImage.Write(body, false));
                // At (20,22) both tiles overlap, and the test expects the 8x8 tile, which is drawn
                // last, to take the edit.
                Click(form, 20, 22);
                Click(form, 100, 100);
            }
            // The 16x16 tile's right-hand data, 32 bytes in, must be unchanged, while the 8x8
            // tile's data at SpriteData + 64 must differ.
            Assert.Equal(body.Skip(TestImage.SpriteData + 32).Take(32), Project.ROM.Skip(TestImage.SpriteData + 32).Take(32));
            Assert.NotEqual(body.Skip(TestImage.SpriteData + 64).Take(32), Project.ROM.Skip(TestImage.SpriteData + 64).Take(32));
        }

        [Fact]
        public void UnsavedChangesAreKeptUnlessTheUserDiscardsThem()
        {
            using (Form1 form = new Form1())
            {
                form.OpenRom(TestImage.Write(TestImage.Make(), true));
                // Passing true to Write gives a file that opens as the NH format.
                Assert.Equal(rom_rw.ROM_Format.NH, Project.RF);
                Click(form, 12, 22);

                FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // Answering No to the one prompt keeps the edits, so the close is cancelled.
                Assert.Single(Helpers.Answer(DialogResult.No, () => Helpers.Call(form, "Form1_FormClosing", form, closing)));
                Assert.True(closing.Cancel);
                // Declining also keeps File > Open from going on to its dialog.
                Assert.Single(Helpers.Answer(DialogResult.No, () => Helpers.Call(form, "tsmiOpen_Click", form, EventArgs.Empty)));
                Assert.True(Project.bEdited);

                closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // Answering Yes discards the edits, so the close goes ahead.
                Helpers.Answer(DialogResult.Yes, () => Helpers.Call(form, "Form1_FormClosing", form, closing));
                Assert.False(closing.Cancel);
            }
        }
    }
}
