/*
 * Exercises rom_rw's open and save paths and data_rw's indirect write and read against images
 * built by TestImage. Open wraps ROM_OPEN in Helpers.Answer, which is given the DialogResult to
 * reply with and returns the dialog texts as a list. Load puts an image straight into Project's
 * static fields, which ROM_SAVE and ChecksumCorrect then read. Project's RF, bHeaderd and ROM
 * fields are shared static state, so each save test calls Load on its own image before saving.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GFXeditor;
using Xunit;

namespace GFXEditor.Tests
{
    public class RomTests
    {
        /// <summary>
        /// Returns null when ROM_OPEN refuses the file; answer is passed to Helpers.Answer as the
        /// reply to dialogs raised during the open.
        /// </summary>
        private static byte[] Open(string path, out System.Collections.Generic.List<string> messages, DialogResult answer = DialogResult.OK)
        {
            // rom starts null, so an open that returns nothing leaves null for the caller to
            // assert on.
            byte[] rom = null;
            messages = Helpers.Answer(answer, () => rom = rom_rw.ROM_OPEN(path));
            return rom;
        }

        [Fact]
        public void Open_ReadsBothLayoutsAndTheTitleFromRominfo()
        {
            byte[] body = TestImage.Make();
            System.Collections.Generic.List<string> messages;

            // In the plain layout the file is the body itself, giving format N and no dialogs.
            Assert.Equal(body, Open(TestImage.Write(body, false), out messages));
            Assert.Equal(rom_rw.ROM_Format.N, Project.RF);
            Assert.Empty(messages);

            // The same body behind a 512-byte zero header gives NH and sets bHeaderd, and the
            // header is stripped from the returned bytes.
            Assert.Equal(body, Open(TestImage.Write(body, true), out messages));
            Assert.Equal(rom_rw.ROM_Format.NH, Project.RF);
            Assert.True(Project.bHeaderd);
            Assert.Empty(messages);
        }

        [Fact]
        public void Open_RefusesWrongSizeTitleAndVersion()
        {
            byte[] body = TestImage.Make();
            System.Collections.Generic.List<string> messages;
            string path = Path.Combine(Helpers.TempDir(), "short.smc");
            // 0x400100 is 256 bytes over the 0x400000 plain size and 256 bytes short of the
            // 0x400200 headered size, so neither layout fits.
            File.WriteAllBytes(path, new byte[0x400100]);
            Assert.Null(Open(path, out messages));
            Assert.Contains("ファイルサイズが不正です", messages.Single());

            // 0xFFC4 is the fifth byte of the title written at 0xFFC0, so the title no longer
            // matches the one from rominfo.
            body[0xffc4] = (byte)'X';
            Assert.Null(Open(TestImage.Write(body, true), out messages));
            Assert.Contains("カートリッジ名が一致しない", messages.Single());

            body = TestImage.Make();
            body[0xffdb] = 1;
            Assert.Null(Open(TestImage.Write(body, false), out messages));
            Assert.Contains("前期版ではありません", messages.Single());
        }

        [Fact]
        public void Open_AsksToRepairMappingAndSize()
        {
            byte[] body = TestImage.Make();
            // 0x20 and 0x0A differ from the 0x31 and 0x0C that TestImage writes at these two
            // header bytes.
            body[0xffd5] = 0x20;
            body[0xffd7] = 0x0a;
            System.Collections.Generic.List<string> messages;

            byte[] repaired = Open(TestImage.Write(body, false), out messages, DialogResult.Yes);
            // Two prompts, one per altered byte; answering Yes rewrites both to TestImage's
            // values.
            Assert.Equal(2, messages.Count);
            Assert.Equal(0x31, repaired[0xffd5]);
            Assert.Equal(0x0c, repaired[0xffd7]);

            // Answering No returns the altered body unchanged, here from a headered file.
            byte[] kept = Open(TestImage.Write(body, true), out messages, DialogResult.No);
            Assert.Equal(2, messages.Count);
            Assert.Equal(body, kept);
        }

        /// <summary>
        /// bExpanded is true when the image is longer than MINIMUM_ROM_SIZE_NO_HEADER.
        /// </summary>
        private static void Load(byte[] body)
        {
            Project.ROM = body;
            Project.ROM_SIZE_NO_HEADER = body.Length;
            Project.bExpanded = body.Length > Project.MINIMUM_ROM_SIZE_NO_HEADER;
        }

        /// <summary>
        /// Plain byte sum over [from, to); for 4 MiB it peaks at 0x400000 * 255, about 1.07e9,
        /// which fits in an int.
        /// </summary>
        private static int Sum(byte[] b, int from, int to)
        {
            int sum = 0;
            for (int i = from; i < to; i++)
                sum += b[i];
            return sum;
        }

        [Fact]
        public void Save_WritesChecksumThatMatchesTheBytes()
        {
            Load(TestImage.Make());
            // A non-zero byte far from the header makes the sum differ from that of the untouched
            // image.
            Project.ROM[0x300000] = 0x77;
            string path = Path.Combine(Helpers.TempDir(), "out.smc");

            rom_rw.ROM_SAVE(path, rom_rw.ROM_Format.N);

            byte[] file = File.ReadAllBytes(path);
            // The checksum is the little-endian word at 0xFFDE and its complement the word at
            // 0xFFDC; the sum covers every byte of the saved file, these four included, modulo
            // 0x10000.
            int sum = file[0xffde] | file[0xffdf] << 8;
            Assert.Equal(Sum(file, 0, file.Length) & 0xffff, sum);
            // The complement is sum XOR 0xFFFF, so for example 0x1234 pairs with 0xEDCB.
            Assert.Equal(sum ^ 0xffff, file[0xffdc] | file[0xffdd] << 8);
        }

        [Fact]
        public void Save_HeaderedAndInterleavedLayouts()
        {
            byte[] body = TestImage.Make();
            body[0xffd8] = 3;
            // Markers in the lower and upper 32 KiB halves of bank 1 show where the interleaved
            // layout moves each half.
            body[0x10000] = 0x11;
            body[0x18000] = 0x22;
            Load(body);
            string dir = Helpers.TempDir();

            rom_rw.ROM_SAVE(Path.Combine(dir, "h.smc"), rom_rw.ROM_Format.NH);
            byte[] headered = File.ReadAllBytes(Path.Combine(dir, "h.smc"));
            // The first three bytes and bytes 8 to 10 of the 512-byte header are checked as fixed
            // values, and the image follows unchanged from offset 512.
            Assert.Equal(new byte[] { 0x00, 0x02, 0x30 }, headered.Take(3));
            Assert.Equal(new byte[] { 0xaa, 0xbb, 0x04 }, headered.Skip(8).Take(3));
            Assert.Equal(Project.ROM, headered.Skip(512));

            rom_rw.ROM_SAVE(Path.Combine(dir, "i.smc"), rom_rw.ROM_Format.IH);
            byte[] interleaved = File.ReadAllBytes(Path.Combine(dir, "i.smc"));
            Assert.Equal(0x400200, interleaved.Length);
            // Traced positions after the 512-byte header: 0x10000 lands at 0x208000 and 0x18000 at
            // 0x8000.
            Assert.Equal(0x11, interleaved[0x200 + 0x208000]);
            Assert.Equal(0x22, interleaved[0x200 + 0x8000]);
        }

        [Fact]
        public void Save_ExpandedImage_ScalesTheExtraSumAndRefusesInterleave()
        {
            // A 6 MiB image with one byte in the first 4 MiB and one in the 2 MiB beyond it.
            byte[] body = new byte[0x600000];
            body[0] = 1;
            body[0x500000] = 3;
            Load(body);

            rom_rw.ChecksumCorrect();
            // 1 + 3 * (4 MiB / 2 MiB) = 7
            Assert.Equal(7, Project.ROM[0xffde]);
            // The same sum is checked at 0x40FFDE, and its complement 7 ^ 0xFFFF = 0xFFF8 has low
            // byte 0xF8 at 0x40FFDC.
            Assert.Equal(7, Project.ROM[0x40ffde]);
            Assert.Equal(0xf8, Project.ROM[0x40ffdc]);

            string path = Path.Combine(Helpers.TempDir(), "i.smc");
            System.Collections.Generic.List<string> messages = Helpers.Answer(DialogResult.OK, () => rom_rw.ROM_SAVE(path, rom_rw.ROM_Format.I));
            Assert.Contains("サポートされていません", messages.Single());
            messages = Helpers.Answer(DialogResult.OK, () => rom_rw.ROM_SAVE(path, rom_rw.ROM_Format.IH));
            Assert.Contains("サポートされていません", messages.Single());
            // Both interleaved formats are refused for this image with one message each, and no
            // file is created.
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void IndirectWrite_LandsWhereTheIndexedPointerLeads()
        {
            // Two 64 KiB banks, so that bank 1 holds both the pointer table and its target.
            byte[] buffer = new byte[0x20000];
            // The second pointer of the table at 1:0000 leads to 1:0100.
            buffer[0x10004] = 0x00;
            buffer[0x10005] = 0x01;

            data_rw.write_data_indirect(buffer, new byte[] { 7, 8 }, 1, 0, 4);

            Assert.Equal(new byte[] { 7, 8 }, buffer.Skip(0x10100).Take(2));
            // Reading back takes the same bank, table address and index, plus a length of 2.
            Assert.Equal(new byte[] { 7, 8 }, data_rw.read_data_indirect(buffer, null, 1, 0, 4, 2));
        }
    }
}
