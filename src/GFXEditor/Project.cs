/*
 * Holds the shared static state for the one open cartridge image: its header-free data, its size,
 * the layout flags and the format found on load. Main starts the Windows Forms main window on an
 * STA thread.
 */
using System;
using System.Windows.Forms;

namespace GFXeditor
{
    static class Project
    {
        /// <summary>
        /// 4194304 bytes is 4 MiB. A body larger than this is flagged as expanded, and
        /// ChecksumCorrect sums this many bytes directly before it scales the rest.
        /// </summary>
        public const int MINIMUM_ROM_SIZE_NO_HEADER = 4194304;
        public const int MAXIMUM_ROM_SIZE_NO_HEADER = 6291456;
        public const int ROM_HEADER_SIZE = 512;
        public static string rominfoFileName = AppDomain.CurrentDomain.BaseDirectory + "rominfo.ini";
        public static byte[] ROM = null;
        public static bool bEdited = false;
        public static rom_rw.ROM_Format RF = rom_rw.ROM_Format.N;
        public static bool bExpanded = false;
        public static bool bHeaderd = false;
        public static bool bInterleaved = false;
        public static int ROM_SIZE_NO_HEADER;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
