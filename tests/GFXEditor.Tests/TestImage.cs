using System;
using System.IO;
using System.Text;

namespace GFXEditor.Tests
{
    /// <summary>
    /// A 4 MiB image made for the tests, laid out at the addresses of the shipped rominfo.ini:
    /// one sprite, the two palettes, and a raw and a compressed tile set.
    /// </summary>
    static class TestImage
    {
        public const int SpriteData = 0x210000 + 12;       // after the 8-byte header and two positions
        public const int SpPalette = 0x220000, Palette128 = 0x220100;

        // Under Mono, xunit's BaseDirectory has no trailing slash, which Project's path needs.
        static TestImage()
        {
            GFXeditor.Project.rominfoFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rominfo.ini");
        }

        public static byte[] Make()
        {
            byte[] rom = new byte[0x400000];
            Encoding.ASCII.GetBytes("SUPER DONKEY KONG 2  ").CopyTo(rom, 0xffc0);
            rom[0xffd5] = 0x31;
            rom[0xffd7] = 0x0c;
            // A valid complement/checksum pair, as every image has.
            rom[0xffdc] = rom[0xffdd] = 0xff;

            // Sprite 0: pointer 0xE1:0000 (bank folded to 0x21), one 16x16 tile at (10,20) and one
            // 8x8 tile (group 1, BNK = 2) at (30,20).
            new byte[] { 0x00, 0x00, 0xe1, 0x00 }.CopyTo(rom, 0x200000);
            new byte[] { 1, 1, 2, 0, 0, 0, 0, 0, 10, 20, 30, 20 }.CopyTo(rom, 0x210000);
            Tile(1).CopyTo(rom, SpriteData);
            Tile(2).CopyTo(rom, SpriteData + 32);
            Tile(3).CopyTo(rom, SpriteData + 512);
            Tile(4).CopyTo(rom, SpriteData + 544);
            Tile(5).CopyTo(rom, SpriteData + 64);

            for (int k = 1; k <= 15; k++)
                Word(rom, SpPalette + (k - 1) * 2, k | (2 * k % 32) << 5 | (31 - k) << 10);
            for (int i = 0; i < 128; i++)
                Word(rom, Palette128 + i * 2, i % 32 | (i * 3 % 32) << 5 | (i * 7 % 32) << 10);

            // Tile set table: word offsets to 7-byte records (bank, address, mode, size).
            Word(rom, 0x230000, 4);
            Word(rom, 0x230002, 11);
            Word(rom, 0x230004, 0xe4);
            Word(rom, 0x230005, 0x0000);
            Word(rom, 0x230007, 0x2000);
            Word(rom, 0x230009, 0x40);
            rom[0x23000b] = 0x25;
            Word(rom, 0x23000c, 0x8000);
            Word(rom, 0x23000e, 0xa000);
            Tile(6).CopyTo(rom, 0x240000);
            Tile(9).CopyTo(rom, 0x240020);
            // 39 header bytes, then 16 x 0xFF, 16 x 0x00 and the end: one tile of colour 3.
            new byte[] { 0x3d, 0xff, 0x3d, 0x00, 0x00 }.CopyTo(rom, 0x258000 + 39);
            return rom;
        }

        public static string Write(byte[] body, bool headered)
        {
            string path = Path.Combine(Helpers.TempDir(), "test.smc");
            using (FileStream f = File.Create(path))
            {
                if (headered)
                    f.Write(new byte[512], 0, 512);
                f.Write(body, 0, body.Length);
            }
            return path;
        }

        /// <summary>
        /// An 8x8 4bpp tile of one colour.
        /// </summary>
        public static byte[] Tile(int colour)
        {
            byte[] t = new byte[32];
            for (int y = 0; y < 8; y++)
            {
                t[2 * y] = (byte)((colour & 1) != 0 ? 0xff : 0);
                t[2 * y + 1] = (byte)((colour & 2) != 0 ? 0xff : 0);
                t[2 * y + 16] = (byte)((colour & 4) != 0 ? 0xff : 0);
                t[2 * y + 17] = (byte)((colour & 8) != 0 ? 0xff : 0);
            }
            return t;
        }

        public static void Word(byte[] rom, int adrs, int value)
        {
            rom[adrs] = (byte)value;
            rom[adrs + 1] = (byte)(value >> 8);
        }

        /// <summary>
        /// The colour sprite_decode and mapchip_decode draw for a BGR555 word.
        /// </summary>
        public static System.Drawing.Color Colour(byte[] rom, int adrs)
        {
            int c = rom[adrs] | rom[adrs + 1] << 8;
            return System.Drawing.Color.FromArgb(255, Expand(c & 31), Expand(c >> 5 & 31), Expand(c >> 10 & 31));
        }

        private static int Expand(int v)
        {
            return v * 8 | v * 8 >> 5;
        }
    }
}
