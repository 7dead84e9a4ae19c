/*
 * Loads and saves cartridge images through the static fields of Project. ROM_OPEN reads a file and
 * uses its length to decide whether a 512-byte header comes first and whether the body is larger
 * than 4 MiB. It then validates the internal header area around 0xffc0 against a name from
 * rominfo.ini, offers to patch inconsistent bytes, and returns the body in linear order without
 * the header. ROM_SAVE writes Project.ROM back in one of four layouts. Each writer first refreshes
 * the checksum with ChecksumCorrect, and the headered layouts prepend the 512 bytes built by
 * CreateHeader. Saving and checksumming rely on the size and flags that ROM_OPEN left in Project.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GFXeditor
{
    class rom_rw
    {
        /// <summary>
        /// Windows API that reads one key from an INI file into the buffer. It copies at most nSize
        /// characters, counting the terminator, and yields lpDefault when the file or key is
        /// absent.
        /// </summary>
        [DllImport("KERNEL32.DLL")]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);
        public enum ROM_Format
        {
            N = 0,
            NH = 1,
            I = 2,
            IH = 3,
        }

        /// <summary>
        /// Returns the header-free body in linear order, or shows an error box and returns null.
        /// The checks run in a fixed order: size, cartridge name, the mirrored header copy for
        /// expanded bodies, the version byte, and then the mapping and size bytes, which can be
        /// patched on request. Every header offset moves by ROM_HEADER_SIZE when a header is
        /// present. Project.RF is set only on success, but the flags and ROM_SIZE_NO_HEADER are
        /// already written when a later check rejects the file.
        /// </summary>
        public static byte[] ROM_OPEN(string FileName)
        {
            // Clears flags left over from a previously opened file. The size checks below set
            // bHeaderd and bExpanded again, and every later branch reads them.
            Project.bInterleaved = Project.bHeaderd = Project.bExpanded = false;
            byte[] ROM_Open_Tmp;
            FileInfo file_info = new FileInfo(FileName);
            Int64 ROM_FS = file_info.Length;
            // A file is headered when its size is a multiple of 64 KiB plus 512 bytes. For
            // example, 4194816 bytes leaves a remainder of 512, which gives a 4194304-byte body.
            // Any other remainder, or a file with no body, is rejected.
            if (ROM_FS % 65536 == Project.ROM_HEADER_SIZE && ROM_FS > Project.ROM_HEADER_SIZE)
            {
                Project.bHeaderd = true;
                Project.ROM_SIZE_NO_HEADER = (Int32)(ROM_FS - Project.ROM_HEADER_SIZE);
            }
            else if (ROM_FS % 65536 == 0 && ROM_FS > 0)
            {
                Project.ROM_SIZE_NO_HEADER = (Int32)ROM_FS;
            }
            else
            {
                MessageBox.Show("ファイルサイズが不正です。512バイトのヘッダの取得に失敗しました。",
                                "開く",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
                return null;
            }
            // The test is strictly greater, so a body of exactly 4194304 bytes is not expanded.
            // The next accepted size, 4259840 bytes (4 MiB plus one 64 KiB bank), is expanded.
            if(Project.ROM_SIZE_NO_HEADER > Project.MINIMUM_ROM_SIZE_NO_HEADER)
            {
                Project.bExpanded = true;
            }
            byte[] Tmp = new byte[ROM_FS];
            // The whole file, header included, is read into Tmp. Every check and every accepted
            // patch acts on this copy, and the file on disk is not modified.
            Tmp = File.ReadAllBytes(FileName);
            StringBuilder CartName = new StringBuilder(42);
            // The expected name comes from key CartName in section ROMInfo of rominfo.ini, with a
            // built-in name as the default. The buffer holds 42 characters including the
            // terminator, so at most 41 characters are compared.
            GetPrivateProfileString("ROMInfo", "CartName", "SUPER DONKEY KONG 2", CartName, Convert.ToUInt32(CartName.Capacity), Project.rominfoFileName);
            //カートリッジ名判別
            if (Project.bExpanded)
            {
                // Each character of the name is compared with one byte, starting at 0xffc0, or at
                // 0xffc0 + 512 with a header. A name of n characters checks bytes 0xffc0 through
                // 0xffc0 + n - 1, and an empty name checks nothing.
                for (Int32 i = 0; i < CartName.Length; i++)
                {
                    if (!Project.bHeaderd)
                    {
                        if (Tmp[0xffc0 + i] != CartName[i])
                        {
                            System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ名が一致しないか壊れたROMです。",
                                                                "開く",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Error,
                                                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            return null;
                        }
                    }
                    else
                    {
                        if (Tmp[0xffc0 + i + Project.ROM_HEADER_SIZE] != CartName[i])
                        {
                            System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ名が一致しないか壊れたROMです。",
                                                                "開く",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Error,
                                                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            return null;
                        }
                    }
                }
            }
            else
            {
                for (Int32 i = 0; i < CartName.Length; i++)
                {
                    if (!Project.bHeaderd)
                    {
                        if (Tmp[0xffc0 + i] != CartName[i])
                        {
                            System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ名が一致しないか壊れたROMです。",
                                                                "開く",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Error,
                                                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            return null;
                        }
                    }
                    else
                    {
                        if (Tmp[0xffc0 + i + Project.ROM_HEADER_SIZE] != CartName[i])
                        {
                            System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ名が一致しないか壊れたROMです。",
                                                                "開く",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Error,
                                                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            return null;
                        }
                    }
                    // With bInterleaved set, the name must also match at 0x7fc0. The
                    // de-interleaving loop below moves file offset 0x7fc0 to body offset 0x8000 +
                    // 0x7fc0 = 0xffc0.
                    if (Project.bInterleaved)
                    {
                        if (!Project.bHeaderd)
                        {
                            if (Tmp[0x7fc0 + i] != CartName[i])
                            {
                                System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ名が一致しないか壊れたROMです。",
                                                                    "開く",
                                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                                    System.Windows.Forms.MessageBoxIcon.Error,
                                                                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                return null;
                            }
                        }
                        else
                        {
                            if (Tmp[0x7fc0 + i + Project.ROM_HEADER_SIZE] != CartName[i])
                            {
                                System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ名が一致しないか壊れたROMです。",
                                                                    "開く",
                                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                                    System.Windows.Forms.MessageBoxIcon.Error,
                                                                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                return null;
                            }
                        }
                    }
                }
            }
            //ROM情報コピー判別
            if (Project.bExpanded)
            {
                // Expanded bodies must hold an identical 0x40-byte copy of the header area at
                // 0x400000 + 0xffc0, since 0x8000 * (2 * (0x3f + 1)) = 0x8000 * 128 = 0x400000.
                // The smallest expanded body, 0x410000 bytes, still reaches the last compared
                // byte, 0x40ffff.
                for (Int32 i = 0; i < 0x40; i++)
                {
                    if (!Project.bHeaderd)
                    {
                        if (Tmp[0xffc0 + i] != Tmp[0x8000 * (2 * (0x3f + 1)) + 0xffc0 + i])
                        {
                            System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ情報に矛盾があります。",
                                                                "開く",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Error,
                                                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            return null;
                        }
                    }
                    else
                    {
                        if (Tmp[0xffc0 + i + Project.ROM_HEADER_SIZE] != Tmp[0x8000 * (2 * (0x3f + 1)) + 0xffc0 + i + Project.ROM_HEADER_SIZE])
                        {
                            System.Windows.Forms.MessageBox.Show("フォーマットを特定できません。カートリッジ情報に矛盾があります。",
                                                                "開く",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Error,
                                                                System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            return null;
                        }
                    }
                }
            }
            // Byte 0xffdb (0x7fdb in interleaved order) must be zero. Any other value rejects the
            // file with the message that it is not the early version.
            if (!Project.bInterleaved)
            {
                if (!Project.bHeaderd)
                {
                    if (Tmp[0xffdb] != 0)
                    {
                        System.Windows.Forms.MessageBox.Show("このROMは前期版ではありません。ROMのオープンに失敗しました。",
                                                            "開く",
                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Error,
                                                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return null;
                    }
                }
                else
                {
                    if (Tmp[0x0ffdb + Project.ROM_HEADER_SIZE] != 0)
                    {
                        System.Windows.Forms.MessageBox.Show("このROMは前期版ではありません。ROMのオープンに失敗しました。",
                                                            "開く",
                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Error,
                                                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return null;
                    }
                }
            }
            else
            {
                if (!Project.bHeaderd)
                {
                    if (Tmp[0x7fdb] != 0)
                    {
                        System.Windows.Forms.MessageBox.Show("このROMは前期版ではありません。ROMのオープンに失敗しました。",
                                                            "開く",
                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Error,
                                                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return null;
                    }
                }
                else
                {
                    if (Tmp[0x7fdb + Project.ROM_HEADER_SIZE] != 0)
                    {
                        System.Windows.Forms.MessageBox.Show("このROMは前期版ではありません。ROMのオープンに失敗しました。",
                                                            "開く",
                                                            System.Windows.Forms.MessageBoxButtons.OK,
                                                            System.Windows.Forms.MessageBoxIcon.Error,
                                                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        return null;
                    }
                }
            }
            // The mapping byte at 0xffd5 is expected to be 0x31 for bodies up to 4 MiB and 0x35
            // for expanded ones. On a mismatch the user may patch Tmp. Answering No keeps the
            // byte, and loading continues either way.
            if (!Project.bExpanded)
            {
                if (!Project.bInterleaved)
                {
                    if (!Project.bHeaderd)
                    {
                        if (Tmp[0xffd5] != 0x31)
                        {
                            DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0xffd5] = 0x31;
                            }
                        }
                    }
                    else
                    {
                        if (Tmp[0x0ffd5 + Project.ROM_HEADER_SIZE] != 0x31)
                        {
                            DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0x0ffd5 + Project.ROM_HEADER_SIZE] = 0x31;
                            }
                        }
                    }
                }
                else
                {
                    if (!Project.bHeaderd)
                    {
                        if (Tmp[0x7fd5] != 0x31)
                        {
                            DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0x7fd5] = 0x31;
                            }
                        }
                    }
                    else
                    {
                        if (Tmp[0x7fd5 + Project.ROM_HEADER_SIZE] != 0x31)
                        {
                            DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0x7fd5 + Project.ROM_HEADER_SIZE] = 0x31;
                            }
                        }
                    }
                }
            }
            else
            {
                if (!Project.bHeaderd)
                {
                    if (Tmp[0xffd5] != 0x35)
                    {
                        DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                        "開く",
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Error,
                                                        MessageBoxDefaultButton.Button1);
                        if (exit == DialogResult.Yes)
                        {
                            Tmp[0xffd5] = 0x35;
                            // For expanded bodies the same patch goes into the header copy at
                            // 0x400000 + 0xffd5, so that copy stays equal to the area compared
                            // above.
                            Tmp[0x8000 * (2 * (0x3f + 1)) + 0xffd5] = 0x35;
                        }
                    }
                }
                else
                {
                    if (Tmp[0x0ffd5 + Project.ROM_HEADER_SIZE] != 0x35)
                    {
                        DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                        "開く",
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Error,
                                                        MessageBoxDefaultButton.Button1);
                        if (exit == DialogResult.Yes)
                        {
                            Tmp[0x0ffd5 + Project.ROM_HEADER_SIZE] = 0x35;
                            Tmp[0x8000 * (2 * (0x3f + 1)) + 0x0ffd5 + Project.ROM_HEADER_SIZE] = 0x35;
                        }
                    }
                }
            }
            // Byte 0xffd7 follows the same pattern: 0x0c is expected up to 4 MiB and 0x0d for
            // expanded bodies, which are patched in both header copies.
            if (!Project.bExpanded)
            {
                if (!Project.bInterleaved)
                {
                    if (!Project.bHeaderd)
                    {
                        if (Tmp[0xffd7] != 0x0c)
                        {
                            DialogResult exit = MessageBox.Show("ROMサイズに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0xffd7] = 0x0c;
                            }
                        }
                    }
                    else
                    {
                        if (Tmp[0x0ffd7 + Project.ROM_HEADER_SIZE] != 0x0c)
                        {
                            DialogResult exit = MessageBox.Show("ROMサイズに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0x0ffd7 + Project.ROM_HEADER_SIZE] = 0x0c;
                            }
                        }
                    }
                }
                else
                {
                    if (!Project.bHeaderd)
                    {
                        if (Tmp[0x7fd7] != 0x0c)
                        {
                            DialogResult exit = MessageBox.Show("ROMサイズに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0x7fd7] = 0x0c;
                            }
                        }
                    }
                    else
                    {
                        if (Tmp[0x7fd7 + Project.ROM_HEADER_SIZE] != 0x0c)
                        {
                            DialogResult exit = MessageBox.Show("ROMサイズに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                            "開く",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);
                            if (exit == DialogResult.Yes)
                            {
                                Tmp[0x7fd7 + Project.ROM_HEADER_SIZE] = 0x0c;
                            }
                        }
                    }
                }
            }
            else
            {
                if (!Project.bHeaderd)
                {
                    if (Tmp[0xffd7] != 0x0d)
                    {
                        DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                        "開く",
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Error,
                                                        MessageBoxDefaultButton.Button1);
                        if (exit == DialogResult.Yes)
                        {
                            Tmp[0xffd7] = 0x0d;
                            Tmp[0x8000 * (2 * (0x3f + 1)) + 0xffd7] = 0x0d;
                        }
                    }
                }
                else
                {
                    if (Tmp[0x0ffd7 + Project.ROM_HEADER_SIZE] != 0x0d)
                    {
                        DialogResult exit = MessageBox.Show("ROMのマッピングに矛盾があります。正常に起動できない可能性があります。\n修正しますか?",
                                                        "開く",
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Error,
                                                        MessageBoxDefaultButton.Button1);
                        if (exit == DialogResult.Yes)
                        {
                            Tmp[0x0ffd7 + Project.ROM_HEADER_SIZE] = 0x0d;
                            Tmp[0x8000 * (2 * (0x3f + 1)) + 0x0ffd7 + Project.ROM_HEADER_SIZE] = 0x0d;
                        }
                    }
                }
            }
            // The output is sized to the body alone, so the copies below drop any header.
            ROM_Open_Tmp = new byte[Project.ROM_SIZE_NO_HEADER];
            if (!Project.bHeaderd)
            {
                if (!Project.bInterleaved)
                {
                    // In a linear file without a header the body is the file itself, copied byte
                    // for byte.
                    Array.Copy(Tmp, ROM_Open_Tmp, Project.ROM_SIZE_NO_HEADER);
                    Tmp = null;
                    Project.RF = ROM_Format.N;
                    return ROM_Open_Tmp;
                }
                // Rebuilds linear order from 0x40 pairs of 32 KiB halves. For i = 1, file bytes
                // 0x208000-0x20ffff become body 0x10000-0x17fff, and file bytes 0x8000-0xffff
                // become body 0x18000-0x1ffff. The 0x40 iterations fill 4 MiB.
                for (Int32 i = 0; i < 0x40; i++)
                {
                    Array.Copy(Tmp, (0x8000 * i) + 0x200000, ROM_Open_Tmp, 0x010000 * i, 0x8000);
                    Array.Copy(Tmp, 0x8000 * i, ROM_Open_Tmp, (0x010000 * i) + 0x8000, 0x8000);
                }
                Tmp = null;
                Project.RF = ROM_Format.I;
                return ROM_Open_Tmp;
            }
            else
            {
                if (!Project.bInterleaved)
                {
                    // In a headered linear file, copying starts after the 512 header bytes, so
                    // file offset 512 becomes body offset 0.
                    Array.Copy(Tmp, Project.ROM_HEADER_SIZE, ROM_Open_Tmp, 0, Project.ROM_SIZE_NO_HEADER);
                    Tmp = null;
                    Project.RF = ROM_Format.NH;
                    return ROM_Open_Tmp;
                }
                for (Int32 i = 0; i < 0x40; i++)
                {
                    Array.Copy(Tmp, (0x8000 * i) + 0x200000, ROM_Open_Tmp, 0x010000 * i, 0x8000 + Project.ROM_HEADER_SIZE);
                    Array.Copy(Tmp, 0x8000 * i, ROM_Open_Tmp, (0x010000 * i) + 0x8000, 0x8000 + Project.ROM_HEADER_SIZE);
                }
                Tmp = null;
                Project.RF = ROM_Format.IH;
                return ROM_Open_Tmp;
            }
        }

        /// <summary>
        /// Writes Project.ROM in the layout that Format names, and a value outside the four cases
        /// writes nothing. Each writer that goes on to write first calls ChecksumCorrect, which
        /// changes the checksum bytes inside Project.ROM itself as well as in the output.
        /// </summary>
        public static void ROM_SAVE(string FileName, ROM_Format Format)
        {
            switch (Format)
            {
                case ROM_Format.N:
                    ROM_SAVE_AS_NORMAL(FileName);
                    break;
                case ROM_Format.NH:
                    ROM_SAVE_AS_HNORMAL(FileName);
                    break;
                case ROM_Format.I:
                    ROM_SAVE_AS_INTERLEAVE(FileName);
                    break;
                case ROM_Format.IH:
                    ROM_SAVE_AS_HINTERLEAVE(FileName);
                    break;
                default:
                    break;
            }
        }

        private static void ROM_SAVE_AS_NORMAL(string FileName)
        {
            ChecksumCorrect();
            // The whole Project.ROM array is written, so its length sets the file size.
            File.WriteAllBytes(FileName, Project.ROM);
        }

        private static void ROM_SAVE_AS_HNORMAL(string FileName)
        {
            ChecksumCorrect();
            // The output is the body plus 512 bytes, with the CreateHeader block at offset 0 and
            // the body at offset 512. For example, a 4194304-byte body gives a 4194816-byte file,
            // which ROM_OPEN recognizes as headered again.
            byte[] ROM_Headered = new byte[Project.ROM_SIZE_NO_HEADER + Project.ROM_HEADER_SIZE];
            Array.Copy(CreateHeader(), ROM_Headered, Project.ROM_HEADER_SIZE);
            Array.Copy(Project.ROM, 0, ROM_Headered, Project.ROM_HEADER_SIZE, Project.ROM_SIZE_NO_HEADER);
            File.WriteAllBytes(FileName, ROM_Headered);
        }

        private static void ROM_SAVE_AS_INTERLEAVE(string FileName)
        {
            // Expanded bodies are refused before ChecksumCorrect runs, so Project.ROM stays
            // unchanged and no file is written.
            if (Project.bExpanded)
            {
                MessageBox.Show("拡張ROMのInterleave書出しはサポートされていません。", "保存", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            ChecksumCorrect();
            byte[] ROM_Interleaved = new byte[Project.ROM_SIZE_NO_HEADER];
            // Reverses the split done in ROM_OPEN. The first 32 KiB of body bank i go to 0x200000
            // + 0x8000 * i, and its second 32 KiB go to 0x8000 * i. For i = 0, body 0x8000-0xffff
            // lands at file 0x0000, so the header area at body 0xffc0 ends up at file 0x7fc0,
            // where ROM_OPEN looks for it in interleaved files.
            for (Int32 i = 0; i < 0x40; i++)
            {
                Array.Copy(Project.ROM, 0x010000 * i, ROM_Interleaved, (0x8000 * i) + 0x200000, 0x8000);
                Array.Copy(Project.ROM, (0x010000 * i) + 0x8000, ROM_Interleaved, 0x8000 * i, 0x8000);
            }
            File.WriteAllBytes(FileName, ROM_Interleaved);
        }

        private static void ROM_SAVE_AS_HINTERLEAVE(string FileName)
        {
            if (Project.bExpanded)
            {
                MessageBox.Show("拡張ROMのInterleave書出しはサポートされていません。", "保存", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }
            ChecksumCorrect();
            byte[] ROM_Interleaved = new byte[Project.ROM_SIZE_NO_HEADER];
            byte[] ROM_Interleaved_Headered = new byte[Project.ROM_SIZE_NO_HEADER + Project.ROM_HEADER_SIZE];
            // Interleaves into a temporary array exactly as the plain variant does, then copies it
            // after the 512-byte header, giving a file of body size plus 512 bytes.
            for (Int32 i = 0; i < 0x40; i++)
            {
                Array.Copy(Project.ROM, 0x010000 * i, ROM_Interleaved, (0x8000 * i) + 0x200000, 0x8000);
                Array.Copy(Project.ROM, (0x010000 * i) + 0x8000, ROM_Interleaved, 0x8000 * i, 0x8000);
            }
            Array.Copy(CreateHeader(), ROM_Interleaved_Headered, Project.ROM_HEADER_SIZE);
            Array.Copy(ROM_Interleaved, 0, ROM_Interleaved_Headered, Project.ROM_HEADER_SIZE, Project.ROM_SIZE_NO_HEADER);
            File.WriteAllBytes(FileName, ROM_Interleaved_Headered);
        }

        /// <summary>
        /// Builds the 512-byte block placed before the body in headered saves. Every byte not set
        /// here stays zero, including bytes 3 to 7 and everything after byte 10.
        /// </summary>
        private static byte[] CreateHeader()
        {
            byte[] data = new byte[Project.ROM_HEADER_SIZE];
            // Bytes 0-1 hold the body size in 8 KiB units, written through
            // data_rw.write_data_word. For example, 4194304 / 0x2000 = 512 (0x0200).
            UInt16 ROM_Size_8KB = (UInt16)(Project.ROM_SIZE_NO_HEADER / 0x2000);
            // Computed as 0x3C minus four times the value data_rw.read_data_byte gives for offset
            // 0x0ffd8 of Project.ROM. A value of 3 gives 0x3C - 0x0C = 0x30. Values above 15 go
            // below zero and wrap when cast to byte, so 16 gives 0xFC.
            byte SRAM_Size_2KB = (byte)(0x3C - (data_rw.read_data_byte(Project.ROM, 0x0ffd8) * 0x04));
            data_rw.write_data_word(data, 0x00, ROM_Size_8KB);
            data[0x02] = SRAM_Size_2KB;
            // Bytes 8, 9 and 10 always receive these fixed values, whatever the ROM contains.
            data[0x08] = 0xaa;
            data[0x09] = 0xbb;
            data[0x0a] = 0x04;
            return data;
        }

        /// <summary>
        /// Recomputes the 16-bit checksum of Project.ROM and stores it with its complement in the
        /// header, and also in the mirrored header for expanded bodies. The first 4 MiB are summed
        /// byte by byte. The bytes beyond them are summed and then scaled so that the extra part
        /// counts as if it filled another 4 MiB.
        /// </summary>
        public static void ChecksumCorrect()
        {
            Int64 checksum_byte_sum = 0;
            if (!Project.bExpanded)
            {
                for (Int32 i = 0; i < Project.MINIMUM_ROM_SIZE_NO_HEADER; i++)
                {
                    checksum_byte_sum += Project.ROM[i];
                }
            }
            else
            {
                for (Int32 i = 0; i < Project.MINIMUM_ROM_SIZE_NO_HEADER; i++)
                {
                    checksum_byte_sum += Project.ROM[i];
                }
                Int64 multi_count = 0;
                for (Int32 i = Project.MINIMUM_ROM_SIZE_NO_HEADER; i < Project.ROM_SIZE_NO_HEADER; i++)
                {
                    multi_count += Project.ROM[i];
                }
                // Multiplying before the integer division keeps the fraction from being lost. For
                // a 6 MiB body, the sum of the extra 2 MiB is multiplied by 4194304 and divided by
                // 2097152, which doubles it. The product stays far inside Int64, at most about 255
                // * 2 MiB * 4 MiB. The divisor cannot be zero, because ROM_OPEN sets bExpanded
                // only when the body exceeds 4194304 bytes.
                multi_count = (multi_count * Project.MINIMUM_ROM_SIZE_NO_HEADER) / (Project.ROM_SIZE_NO_HEADER - Project.MINIMUM_ROM_SIZE_NO_HEADER);
                checksum_byte_sum += multi_count;
            }
            // Only the low 16 bits are kept, so a total of 0x1234ABCD yields 0xABCD. The
            // complement is its bitwise inverse, 0x5432, and the two always add up to 0xFFFF.
            UInt16 ROM_Sum = (UInt16)(checksum_byte_sum & 0x0000ffff);
            UInt16 ROM_Complement = (UInt16)(ROM_Sum ^ 0xFFFF);
            // The complement goes to 0xffdc and the sum to 0xffde. Both lie inside the 0x40 bytes
            // from 0xffc0 that ROM_OPEN compares with the copy at 0x400000 for expanded bodies.
            data_rw.write_data_word(Project.ROM, 0x0ffdc, ROM_Complement);
            data_rw.write_data_word(Project.ROM, 0x0ffde, ROM_Sum);
            if (Project.bExpanded)
            {
                // Writes the same two values into the copy at 0x400000 + 0xffdc, so these checksum
                // bytes match in both header copies, as that comparison in ROM_OPEN requires.
                data_rw.write_data_word(Project.ROM, 0x8000 * (2 * (0x3f + 1)) + 0x00ffdc, ROM_Complement);
                data_rw.write_data_word(Project.ROM, 0x8000 * (2 * (0x3f + 1)) + 0x00ffde, ROM_Sum);
            }
        }
    }
}
