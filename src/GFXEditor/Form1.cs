using System;
using System.Text;
using System.Windows.Forms;

namespace GFXeditor
{
    /// <summary>
    /// The main window: opens an image with rom_rw, shows one sprite and one tile set of it, lets
    /// a click paint a sprite pixel, and saves the image in one of the four layouts.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Linear addresses (header excluded) in the opened image, read in hex from the ROMInfo
        /// section of rominfo.ini when the image opens: the sprite graphics pointer table and the
        /// tile set table.
        /// </summary>
        public static int SpImgBase;
        public static int TileSetBase;
        /// <summary>
        /// Five-bit components of sprite colours 1-15 and of the 128 tile set colours (8 rows of
        /// 16), read from the image at the SpPalette and Palette128 addresses of rominfo.ini.
        /// </summary>
        public static byte[] SpPaletteR = new byte[15], SpPaletteG = new byte[15], SpPaletteB = new byte[15];
        public static byte[] Palette128R = new byte[128], Palette128G = new byte[128], Palette128B = new byte[128];
        /// <summary>
        /// Row of Palette128 used for the tile set, 0 to 7.
        /// </summary>
        public static int TileSetPal;

        private string romFileName;                                 //開いているファイル
        // Keeps the tile addresses and positions of the sprite last drawn, for the pixel edit.
        private sprite spriteView = new sprite();

        public Form1()
        {
            InitializeComponent();
        }

        //ファイルを開く
        private void tsmiOpen_Click(object sender, EventArgs e)
        {
            if (!ConfirmDiscard())
            {
                return;
            }
            OpenFileDialog OD = new OpenFileDialog();
            OD.Filter = "ROM (*.smc;*.sfc)|*.smc;*.sfc|すべてのファイル (*.*)|*.*";
            if (OD.ShowDialog() == DialogResult.OK)
            {
                OpenRom(OD.FileName);
            }
        }

        /// <summary>
        /// ROM_OPEN clears the flags of the image opened before, so a refused file leaves no
        /// image open.
        /// </summary>
        internal void OpenRom(string FileName)
        {
            Project.ROM = rom_rw.ROM_OPEN(FileName);
            Project.bEdited = false;
            tsmiSave.Enabled = tsmiSaveAs.Enabled = Project.ROM != null;
            pbSprite.Image = pbTileSet.Image = null;
            if (Project.ROM == null)
            {
                Text = "GFXEditor";
                return;
            }
            romFileName = FileName;
            Text = "GFXEditor - " + FileName;
            SpImgBase = ReadRomInfo("SpImgBase");
            TileSetBase = ReadRomInfo("TileSetBase");
            ReadPalette(ReadRomInfo("SpPalette"), SpPaletteR, SpPaletteG, SpPaletteB);
            ReadPalette(ReadRomInfo("Palette128"), Palette128R, Palette128G, Palette128B);
            ShowSprite();
            ShowTileSet();
        }

        private static int ReadRomInfo(string Key)
        {
            StringBuilder Value = new StringBuilder(16);
            rom_rw.GetPrivateProfileString("ROMInfo", Key, "0", Value, Convert.ToUInt32(Value.Capacity), Project.rominfoFileName);
            return Convert.ToInt32(Value.ToString(), 16);
        }

        // SNES BGR555 words: red in bits 0-4, green in 5-9, blue in 10-14.
        private static void ReadPalette(int LADRS, byte[] R, byte[] G, byte[] B)
        {
            for (int i = 0; i < R.Length; ++i)
            {
                int c = data_rw.read_data_word(Project.ROM, LADRS + i * 2);
                R[i] = (byte)(c & 0x1f);
                G[i] = (byte)((c >> 5) & 0x1f);
                B[i] = (byte)((c >> 10) & 0x1f);
            }
        }

        private void ShowSprite()
        {
            pbSprite.Image = spriteView.sprite_decode((int)nudSprite.Value);
        }

        private void ShowTileSet()
        {
            TileSetPal = (int)nudPalette.Value;
            pbTileSet.Image = TileSetManager.mapchip_decode((int)nudTileSet.Value);
        }

        private void nudSprite_ValueChanged(object sender, EventArgs e)
        {
            if (Project.ROM != null)
            {
                ShowSprite();
            }
        }

        private void nudTileSet_ValueChanged(object sender, EventArgs e)
        {
            if (Project.ROM != null)
            {
                ShowTileSet();
            }
        }

        //クリックした点を選択中の色で塗り、タイルをROMに戻す
        private void pbSprite_MouseClick(object sender, MouseEventArgs e)
        {
            if (Project.ROM == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            int x, y;
            int TileAdrs = FindTile(e.X, e.Y, out x, out y);
            if (TileAdrs == -1)
            {
                return;
            }
            byte[,] graph = spriteView.tile_decode_8x8(TileAdrs);
            graph[x, y] = (byte)nudColor.Value;
            // tile_decode_8x8 gives [x,y] and tile_encode_8x8 takes [y*8+x].
            byte[] GRAPH = new byte[64];
            for (int j = 0; j < 8; ++j)
            {
                for (int i = 0; i < 8; ++i)
                {
                    GRAPH[j * 8 + i] = graph[i, j];
                }
            }
            spriteView.tile_encode_8x8(GRAPH, TileAdrs);
            Project.bEdited = true;
            ShowSprite();
        }

        /// <summary>
        /// Address of the 8x8 tile that sprite_decode drew last at the point, and the point inside
        /// it, or -1. sprite_decode draws the 16x16 tiles, then group 1, then group 2, so they are
        /// searched in the reverse order.
        /// </summary>
        private int FindTile(int X, int Y, out int x, out int y)
        {
            for (int i = spriteView.TileX8x8b.Length - 1; i >= 0; --i)
            {
                if (Covers(spriteView.TileX8x8b[i], spriteView.TileY8x8b[i], 8, X, Y, out x, out y))
                {
                    return spriteView.TileAdrs8x8b[i];
                }
            }
            for (int i = spriteView.TileX8x8a.Length - 1; i >= 0; --i)
            {
                if (Covers(spriteView.TileX8x8a[i], spriteView.TileY8x8a[i], 8, X, Y, out x, out y))
                {
                    return spriteView.TileAdrs8x8a[i];
                }
            }
            for (int i = spriteView.TileX16x16.Length - 1; i >= 0; --i)
            {
                if (Covers(spriteView.TileX16x16[i], spriteView.TileY16x16[i], 16, X, Y, out x, out y))
                {
                    int TileAdrs = (y < 8) ? (x < 8 ? spriteView.TileAdrs16x16tl[i] : spriteView.TileAdrs16x16tr[i])
                                           : (x < 8 ? spriteView.TileAdrs16x16bl[i] : spriteView.TileAdrs16x16br[i]);
                    x %= 8;
                    y %= 8;
                    return TileAdrs;
                }
            }
            x = y = 0;
            return -1;
        }

        private static bool Covers(int TileX, int TileY, int Size, int X, int Y, out int x, out int y)
        {
            x = X - TileX;
            y = Y - TileY;
            return x >= 0 && x < Size && y >= 0 && y < Size;
        }

        //上書き保存
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            SaveRom(romFileName, Project.RF);
        }

        //名前を付けて保存：ファイルの種類で4つの形式から選ぶ
        private void tsmiSaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog SD = new SaveFileDialog();
            // The file types are in the order of ROM_Format, so FilterIndex - 1 is the format.
            SD.Filter = "ROM (*.smc)|*.smc|ヘッダ付きROM (*.smc)|*.smc|Interleave ROM (*.smc)|*.smc|ヘッダ付きInterleave ROM (*.smc)|*.smc";
            SD.FilterIndex = (int)Project.RF + 1;
            if (SD.ShowDialog() == DialogResult.OK)
            {
                Project.RF = (rom_rw.ROM_Format)(SD.FilterIndex - 1);
                romFileName = SD.FileName;
                Text = "GFXEditor - " + SD.FileName;
                SaveRom(SD.FileName, Project.RF);
            }
        }

        internal void SaveRom(string FileName, rom_rw.ROM_Format Format)
        {
            rom_rw.ROM_SAVE(FileName, Format);
            Project.bEdited = false;
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !ConfirmDiscard();
        }

        //未保存の変更があれば破棄してよいか聞く
        private bool ConfirmDiscard()
        {
            if (!Project.bEdited)
            {
                return true;
            }
            return MessageBox.Show("変更が保存されていません。破棄しますか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
    }
}
