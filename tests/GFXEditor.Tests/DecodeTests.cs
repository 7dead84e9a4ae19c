/*
 * Checks the ROM decoders against the synthetic image from TestImage. Sprite tiles must land at
 * their positions in the sprite palette's colours, and the 16x16 tile addresses must follow the
 * bank values in the sprite header. An 8x8 tile must survive an encode and decode round trip. The
 * map-chip decoder must handle raw and compressed sets in the chosen palette row, and must refuse
 * a bad mode or stream. Load installs the image as Project.ROM, sets Form1's static bases and
 * fills its palette arrays, so every test that decodes calls it first.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GFXeditor;
using Xunit;

namespace GFXEditor.Tests
{
    public class DecodeTests
    {
        private static byte[] Load()
        {
            byte[] rom = TestImage.Make();
            Project.ROM = rom;
            // The tests below patch data at fixed addresses above these bases, so these must match
            // the layout TestImage.Make builds.
            Form1.SpImgBase = 0x200000;
            Form1.TileSetBase = 0x230000;
            for (int i = 0; i < 128; i++)
            {
                Color c = TestImage.Colour(rom, TestImage.Palette128 + i * 2);
                // Shifting right by 3 keeps the top five bits of each 8-bit channel, so each
                // stored value is 0-31; 0xF8 becomes 31.
                Form1.Palette128R[i] = (byte)(c.R >> 3);
                Form1.Palette128G[i] = (byte)(c.G >> 3);
                Form1.Palette128B[i] = (byte)(c.B >> 3);
                // Only 15 sprite entries are filled, one for each colour 1-15, since colour 0 is
                // drawn transparent in the tests below.
                if (i < 15)
                {
                    c = TestImage.Colour(rom, TestImage.SpPalette + i * 2);
                    Form1.SpPaletteR[i] = (byte)(c.R >> 3);
                    Form1.SpPaletteG[i] = (byte)(c.G >> 3);
                    Form1.SpPaletteB[i] = (byte)(c.B >> 3);
                }
            }
            return rom;
        }

        private static Color Sp(byte[] rom, int colour)
        {
            // Colour n is stored at SpPalette + (n-1)*2, two bytes per entry; colour 3 reads
            // offset 4.
            return TestImage.Colour(rom, TestImage.SpPalette + (colour - 1) * 2);
        }

        [Fact]
        public void SpriteDecode_PlacesEachTileWithItsColour()
        {
            byte[] rom = Load();
            sprite sp = new sprite();

            Bitmap b = sp.sprite_decode(0);

            Assert.Equal(Sp(rom, 1), b.GetPixel(10, 20));
            Assert.Equal(Sp(rom, 2), b.GetPixel(25, 27));
            Assert.Equal(Sp(rom, 3), b.GetPixel(10, 28));
            Assert.Equal(Sp(rom, 4), b.GetPixel(18, 35));
            Assert.Equal(Sp(rom, 5), b.GetPixel(30, 20));
            // Alpha 0 at the corner and at x 38 shows that pixels no tile covers stay transparent.
            Assert.Equal(0, b.GetPixel(0, 0).A);
            Assert.Equal(0, b.GetPixel(38, 20).A);
            // The address must be 544 bytes past the start of SpriteData, where TestImage puts the
            // tile data.
            Assert.Equal(TestImage.SpriteData + 544, sp.TileAdrs16x16br[0]);
        }

        [Fact]
        public void SpriteDecode_PacksTheLastBottomHalvesFromGbnk()
        {
            byte[] rom = Load();
            // Two 16x16 tiles; GBNK2 = 2 moves the second one's bottom halves to GBNK * 32.
            new byte[] { 2, 0, 0, 0, 0, 4, 0, 2, 0, 0, 16, 0 }.CopyTo(rom, 0x210000);
            // The tile data starts right after the 12-byte header written above.
            int data = 0x210000 + 12;
            // A tile in colour 7 goes at data + 4*32 = data + 128, where the second tile's bottom
            // halves are expected.
            TestImage.Tile(7).CopyTo(rom, data + 4 * 32);

            sprite sp = new sprite();
            Bitmap b = sp.sprite_decode(0);

            // The first tile keeps the plain address data + 512, while the second uses the packed
            // address data + 128; that is why pixel (16,8) shows colour 7.
            Assert.Equal(data + 512, sp.TileAdrs16x16bl[0]);
            Assert.Equal(data + 4 * 32, sp.TileAdrs16x16bl[1]);
            Assert.Equal(Sp(rom, 7), b.GetPixel(16, 8));
        }

        [Fact]
        public void TileEncode_IsTheInverseOfTileDecode()
        {
            // This is a 64-byte ROM, and the tile is encoded at offset 32, so the first 32 bytes
            // must stay zero.
            Project.ROM = new byte[64];
            sprite sp = new sprite();
            // Pixel i gets i*7 mod 16, and since 7 and 16 share no factor, pixels 0-15 cover all
            // 16 values; pixel 3 gets 21 % 16 = 5.
            byte[] graph = Enumerable.Range(0, 64).Select(i => (byte)(i * 7 % 16)).ToArray();

            sp.tile_encode_8x8(graph, 32);
            byte[,] decoded = sp.tile_decode_8x8(32);

            // The input is row-major, at y*8 + x, while the decoded array is indexed [x, y].
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                    Assert.Equal(graph[y * 8 + x], decoded[x, y]);
            Assert.All(Project.ROM.Take(32), v => Assert.Equal(0, v));
        }

        [Fact]
        public void MapchipDecode_RawAndCompressedWithThePaletteRow()
        {
            byte[] rom = Load();
            // Palette row 2 of 16 entries maps colour c to Palette128 entry 32 + c, so colour 6 at
            // (0,0) reads entry 38.
            Form1.TileSetPal = 2;

            // In the test image, set 0 is stored raw and set 1 compressed, and both must decode to
            // the same 256x8 size.
            Bitmap raw = TileSetManager.mapchip_decode(0);
            Assert.Equal(new Size(256, 8), raw.Size);
            Assert.Equal(TestImage.Colour(rom, TestImage.Palette128 + (32 + 6) * 2), raw.GetPixel(0, 0));
            Assert.Equal(TestImage.Colour(rom, TestImage.Palette128 + (32 + 9) * 2), raw.GetPixel(8, 7));

            Bitmap packed = TileSetManager.mapchip_decode(1);
            Assert.Equal(TestImage.Colour(rom, TestImage.Palette128 + (32 + 3) * 2), packed.GetPixel(7, 7));
            Assert.Equal(new Size(256, 8), packed.Size);
        }

        [Fact]
        public void MapchipDecode_RefusesAnUnknownModeAndABadStream()
        {
            byte[] rom = Load();
            // The word 7 bytes past TileSetBase gets a value the decoder does not know, so
            // decoding set 0 must show the not-found message and return null.
            TestImage.Word(rom, 0x230007, 0x1234);
            Bitmap b = null;
            // Answer presses OK on the one message box shown, and Single checks that exactly one
            // appeared.
            Assert.Contains("見つかりませんでした", Helpers.Answer(DialogResult.OK, () => b = TileSetManager.mapchip_decode(0)).Single());
            Assert.Null(b);

            // A copy from 16 bytes back when nothing has been written yet.
            new byte[] { 0xa0, 0x0d }.CopyTo(rom, 0x258000 + 39);
            // A bad stream must end in a failure message and a null bitmap, not an exception or a
            // partial image.
            Assert.Contains("展開に失敗しました", Helpers.Answer(DialogResult.OK, () => b = TileSetManager.mapchip_decode(1)).Single());
            Assert.Null(b);
            // A two-byte copy from 2 bytes back, as the first command.
            rom[0x258000 + 39] = 0x90;
            // Changing only the first byte turns the command into the two-byte copy the comment
            // describes, and it must fail the same way.
            Assert.Contains("展開に失敗しました", Helpers.Answer(DialogResult.OK, () => b = TileSetManager.mapchip_decode(1)).Single());
            Assert.Null(b);
        }
    }
}
