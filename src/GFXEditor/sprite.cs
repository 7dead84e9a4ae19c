/*
 * Turns a sprite's ROM data into a 256x256 bitmap and writes edited 8x8 tiles back. sprite_decode
 * follows the table at Form1.SpImgBase to an 8-byte header, a list of x/y positions and then 4bpp
 * tile data. It decodes each tile with tile_decode and joins quarters into 16x16 blocks. It then
 * stacks the 16x16 layer and the two 8x8 layers onto the canvas. The header, positions and
 * per-tile ROM indexes stay in public fields after each call, and tile_decode_8x8 and
 * tile_encode_8x8 read or write single tiles at such indexes.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace GFXeditor {
    class sprite {
        /// <summary>
        /// Header of the last sprite decoded: b[0], b[1] and b[3] count the 16x16 blocks and the
        /// two 8x8 groups, while b[2], b[4], b[5] and b[7] feed tile offsets.
        /// </summary>
        public byte[] b = new byte[8];
        /// <summary>
        /// Canvas positions of each block, one byte per axis, in list order: the 16x16 blocks, then
        /// group a, then group b.
        /// </summary>
        public byte[] TileX16x16, TileY16x16, TileX8x8a, TileY8x8a, TileX8x8b, TileY8x8b;

        public int ImgAdrs;                                                                         //画像データアドレス
        /// <summary>
        /// ROM index each tile or 16x16 quarter was decoded from, rebuilt on every sprite_decode
        /// call.
        /// </summary>
        public int[] TileAdrs16x16tl, TileAdrs16x16tr, TileAdrs16x16bl, TileAdrs16x16br, TileAdrs8x8a, TileAdrs8x8b;//タイルのアドレスを格納する配列

        //スプライトデータをデコードし、Bitmap形式で返します。
        //スプライト番号を入力してください。
        public Bitmap sprite_decode(int SpriteNo) {
            //画像データアドレスの読み出し
            ImgAdrs = data_rw.read_data_dword(Project.ROM, Form1.SpImgBase, (short)(SpriteNo * 4));
            // Each sprite has a 4-byte entry at SpriteNo*4. The low 16 bits are the address and
            // byte 2 is the bank, which loses 0xc0 when at or above it.
            byte BankNo = data_rw.read_data_byte(Project.ROM, Form1.SpImgBase, (short)(SpriteNo * 4 + 2));

            if (BankNo >= 0xc0) {
                BankNo -= 0xc0;
            }

            ImgAdrs = data_rw.GetLadrs(BankNo, (ushort)(ImgAdrs & 0xffff));
            //スタートアドレスからデータ長分読み出し
            for (int i = 0; i < 8; ++i) {
                b[i] = Project.ROM[ImgAdrs + i];
            }
            byte T16x16CNT = b[0];
            byte T8x8CNT1 = b[1];
            byte BNK = b[2];
            byte T8x8CNT2 = b[3];
            byte BNK2 = b[4];
            byte GBNK = b[5];
            byte GNUM = b[6];
            byte GBNK2 = b[7];
            // Positions take two bytes per block, so tile data starts at ImgAdrs + 8 + CNT*2; with
            // counts 3, 2 and 1 that is 20 bytes in.
            int CNT = T16x16CNT + T8x8CNT1 + T8x8CNT2;

            //各タイルのアドレスを格納する配列を初期化
            TileX16x16 = new byte[T16x16CNT];
            TileY16x16 = new byte[T16x16CNT];
            TileX8x8a = new byte[T8x8CNT1];
            TileY8x8a = new byte[T8x8CNT1];
            TileX8x8b = new byte[T8x8CNT2];
            TileY8x8b = new byte[T8x8CNT2];

            //16x16ブロック
            for (int k = 0; k < T16x16CNT; ++k) {
                TileX16x16[k] = Project.ROM[ImgAdrs + 8 + k * 2];
                TileY16x16[k] = Project.ROM[ImgAdrs + 8 + k * 2 + 1];
            }
            //8x8ブロック１
            for (int k = 0; k < T8x8CNT1; ++k) {
                // Position pairs lie back to back in the order 16x16, group a, group b, so each
                // group skips the pairs of those before it.
                TileX8x8a[k] = Project.ROM[ImgAdrs + 8 + T16x16CNT * 2 + k * 2];
                TileY8x8a[k] = Project.ROM[ImgAdrs + 8 + T16x16CNT * 2 + k * 2 + 1];
            }
            //8x8ブロック2
            for (int k = 0; k < T8x8CNT2; ++k) {
                TileX8x8b[k] = Project.ROM[ImgAdrs + 8 + T16x16CNT * 2 + T8x8CNT1 * 2 + k * 2];
                TileY8x8b[k] = Project.ROM[ImgAdrs + 8 + T16x16CNT * 2 + T8x8CNT1 * 2 + k * 2 + 1];
            }

            Bitmap mix = new Bitmap(256, 256);                          //合成用
            Bitmap[] tile16x16 = new Bitmap[T16x16CNT];                 //16x16タイルを切り貼りしたものを格納
            Bitmap[] tl16x16 = new Bitmap[T16x16CNT];
            Bitmap[] tr16x16 = new Bitmap[T16x16CNT];
            Bitmap[] bl16x16 = new Bitmap[T16x16CNT];
            Bitmap[] br16x16 = new Bitmap[T16x16CNT];
            Bitmap[] tile8x8a = new Bitmap[T8x8CNT1];
            Bitmap[] tile8x8b = new Bitmap[T8x8CNT2];

            TileAdrs16x16tl = new int[T16x16CNT];
            TileAdrs16x16tr = new int[T16x16CNT];
            TileAdrs16x16bl = new int[T16x16CNT];
            TileAdrs16x16br = new int[T16x16CNT];
            TileAdrs8x8a = new int[T8x8CNT1];
            TileAdrs8x8b = new int[T8x8CNT2];

            //16x16左上タイルをデコード
            for (int i = 0; i < T16x16CNT; ++i) {
                // Blocks sit 8 to a strip, 64 bytes apart, with strips 1024 bytes apart. Block 9
                // reads its top-left at +1088 from the tile data start and its top-right 32 bytes
                // later at +1120.
                int TileAdrs = ImgAdrs + 8 + CNT * 2 + (i % 8 * 64) + (i / 8 * 1024);
                TileAdrs16x16tl[i] = TileAdrs;
                tl16x16[i] = tile_decode(TileAdrs);
                //16x16右上タイルをデコード
                TileAdrs = TileAdrs + 32;
                TileAdrs16x16tr[i] = TileAdrs;
                tr16x16[i] = tile_decode(TileAdrs);
            }
            //16x16左下タイルをデコード
            for (int i = 0; i < T16x16CNT; ++i) {

                int TileAdrs;
                // The last GBNK2/2 blocks take their bottom halves from a run at GBNK*32, and the
                // others find theirs 512 bytes below their tops. With 10 blocks and GBNK2 = 4,
                // local is 8, so block 3's bottom-left is at 3*64+512 = 704 and block 9's is at
                // GBNK*32+64.
                int local = T16x16CNT - GBNK2 / 2;
                if (i < local) {
                    TileAdrs = ImgAdrs + 8 + CNT * 2 + (i % 8 * 64) + (i / 8 * 1024) + 512;
                    TileAdrs16x16bl[i] = TileAdrs;
                } else {
                    TileAdrs = ImgAdrs + 8 + CNT * 2 + GBNK * 32 + (i - local) * 64;
                    TileAdrs16x16bl[i] = TileAdrs;
                }
                bl16x16[i] = tile_decode(TileAdrs);
                //16x16右下タイルをデコード
                TileAdrs = TileAdrs + 32;
                TileAdrs16x16br[i] = TileAdrs;
                br16x16[i] = tile_decode(TileAdrs);

            }
            ////---------16x16を切り貼り&配列
            for (int i = 0; i < T16x16CNT; ++i) {
                //16x16タイルに貼り付けていく
                tile16x16[i] = new Bitmap(16, 16);

                // Each quarter is drawn into its corner and then disposed, so only the joined
                // 16x16 bitmap reaches compositing.
                using (Graphics g = Graphics.FromImage(tile16x16[i])) {
                    g.DrawImage(tl16x16[i], new Point(0, 0));                   //タイル左上
                    g.DrawImage(tr16x16[i], new Point(8, 0));                   //タイル右上
                    g.DrawImage(bl16x16[i], new Point(0, 8));                   //同左下
                    g.DrawImage(br16x16[i], new Point(8, 8));                   //同右下
                    tl16x16[i].Dispose();
                    tr16x16[i].Dispose();
                    bl16x16[i].Dispose();
                    br16x16[i].Dispose();
                }
            }

            //8x8タイル１デコード
            for (int i = 0; i < T8x8CNT1; ++i) {
                // Each 8x8 group is a run of 32-byte tiles starting BNK*32 (group a) or BNK2*32
                // (group b) bytes after the tile data start.
                int TileAdrs = ImgAdrs + 8 + CNT * 2 + BNK * 32 + i * 32;
                TileAdrs8x8a[i] = TileAdrs;
                tile8x8a[i] = tile_decode(TileAdrs);
            }
            //8x8タイル２デコード
            for (int i = 0; i < T8x8CNT2; ++i) {
                int TileAdrs = ImgAdrs + 8 + CNT * 2 + BNK2 * 32 + i * 32;
                TileAdrs8x8b[i] = TileAdrs;
                tile8x8b[i] = tile_decode(TileAdrs);
            }

            //タイルを貼り付け
            //16x16ブロック
            using (Graphics g = Graphics.FromImage(mix)) {
                // Layers go down 16x16 first, then group a, then group b, so later tiles cover
                // earlier ones except at transparent pixels. Each tile bitmap is disposed once
                // drawn.
                for (int i = 0; i < T16x16CNT; ++i) {
                    g.DrawImage(tile16x16[i], new Point(TileX16x16[i], TileY16x16[i]));
                    tile16x16[i].Dispose();
                }
            }
            //8x8ブロック１
            using (Graphics g = Graphics.FromImage(mix)) {
                for (int i = 0; i < T8x8CNT1; ++i) {
                    g.DrawImage(tile8x8a[i], new Point(TileX8x8a[i], TileY8x8a[i]));
                    tile8x8a[i].Dispose();
                }
            }
            //8x8ブロック2
            using (Graphics g = Graphics.FromImage(mix)) {
                for (int i = 0; i < T8x8CNT2; ++i) {
                    g.DrawImage(tile8x8b[i], new Point(TileX8x8b[i], TileY8x8b[i]));
                    tile8x8b[i].Dispose();
                }
            }
            return mix;
        }

        //スタートアドレスを実アドレスで入力し、スプライトチップを読み出してBitmap形式で返します。
        public byte[,] graph = new byte[8, 8];
        /// <summary>
        /// Unpacks 32 bytes at TileAdrs into the shared graph field, indexed [x, y], then paints an
        /// 8x8 bitmap from it. graph is overwritten by every call here or in tile_decode_8x8.
        /// </summary>
        public Bitmap tile_decode(int TileAdrs) {
            Bitmap sp;

            ////スタートアドレスからデータ長分読み出し
            sp = new Bitmap(8, 8);

            for (int i = 0; i < 8; ++i) {
                // Uses the same plane layout as the tile set decoder: rows come from bytes 2i,
                // 2i+1, 2i+16 and 2i+17, and pixel x takes bit 7-x.
                byte b1 = Project.ROM[TileAdrs + 2 * i];
                byte b2 = Project.ROM[TileAdrs + 2 * i + 1];
                byte b3 = Project.ROM[TileAdrs + 2 * i + 16];
                byte b4 = Project.ROM[TileAdrs + 2 * i + 17];

                graph[0, i] = (byte)(((b4 & 0x80) >> 4 | (b3 & 0x80) >> 5 | (b2 & 0x80) >> 6 | (b1 & 0x80) >> 7));
                graph[1, i] = (byte)(((b4 & 0x40) >> 3 | (b3 & 0x40) >> 4 | (b2 & 0x40) >> 5 | (b1 & 0x40) >> 6));
                graph[2, i] = (byte)(((b4 & 0x20) >> 2 | (b3 & 0x20) >> 3 | (b2 & 0x20) >> 4 | (b1 & 0x20) >> 5));
                graph[3, i] = (byte)(((b4 & 0x10) >> 1 | (b3 & 0x10) >> 2 | (b2 & 0x10) >> 3 | (b1 & 0x10) >> 4));
                graph[4, i] = (byte)(((b4 & 0x08) >> 0 | (b3 & 0x08) >> 1 | (b2 & 0x08) >> 2 | (b1 & 0x08) >> 3));
                graph[5, i] = (byte)(((b4 & 0x04) << 1 | (b3 & 0x04) >> 0 | (b2 & 0x04) >> 1 | (b1 & 0x04) >> 2));
                graph[6, i] = (byte)(((b4 & 0x02) << 2 | (b3 & 0x02) << 1 | (b2 & 0x02) >> 0 | (b1 & 0x02) >> 1));
                graph[7, i] = (byte)(((b4 & 0x01) << 3 | (b3 & 0x01) << 2 | (b2 & 0x01) << 1 | (b1 & 0x01) >> 0));

            }

            for (int j = 0; j < 8; ++j) {
                for (int i = 0; i < 8; ++i) {
                    // Color 0 becomes fully transparent, and colors 1 to 15 read SpPalette entries
                    // 0 to 14. Components widen from 5 to 8 bits as for tile sets, so 31 gives
                    // 255.
                    if (graph[i, j] != 0) {
                        byte R = (byte)(Form1.SpPaletteR[graph[i, j] - 1] * 8);
                        byte G = (byte)(Form1.SpPaletteG[graph[i, j] - 1] * 8);
                        byte B = (byte)(Form1.SpPaletteB[graph[i, j] - 1] * 8);
                        R = (byte)(R | (R >> 5));
                        G = (byte)(G | (G >> 5));
                        B = (byte)(B | (B >> 5));
                        Color c = Color.FromArgb(255, R, G, B);
                        sp.SetPixel(i, j, c);
                    } else {                                                        //透明色は透明色に
                        Color c = Color.FromArgb(0, 0, 0, 0);
                        sp.SetPixel(i, j, c);
                    }
                }
            }

            return sp;
        }

        //スタートアドレスを実アドレスで入力し、スプライトチップを読み出して色番号配列（[x,y]形式）を返します。
        public byte[,] tile_decode_8x8(int TileAdrs) {
            ////スタートアドレスからデータ長分読み出し
            for (int i = 0; i < 8; ++i) {
                byte b1 = Project.ROM[TileAdrs + 2 * i];
                byte b2 = Project.ROM[TileAdrs + 2 * i + 1];
                byte b3 = Project.ROM[TileAdrs + 2 * i + 16];
                byte b4 = Project.ROM[TileAdrs + 2 * i + 17];

                graph[0, i] = (byte)(((b4 & 0x80) >> 4 | (b3 & 0x80) >> 5 | (b2 & 0x80) >> 6 | (b1 & 0x80) >> 7));
                graph[1, i] = (byte)(((b4 & 0x40) >> 3 | (b3 & 0x40) >> 4 | (b2 & 0x40) >> 5 | (b1 & 0x40) >> 6));
                graph[2, i] = (byte)(((b4 & 0x20) >> 2 | (b3 & 0x20) >> 3 | (b2 & 0x20) >> 4 | (b1 & 0x20) >> 5));
                graph[3, i] = (byte)(((b4 & 0x10) >> 1 | (b3 & 0x10) >> 2 | (b2 & 0x10) >> 3 | (b1 & 0x10) >> 4));
                graph[4, i] = (byte)(((b4 & 0x08) >> 0 | (b3 & 0x08) >> 1 | (b2 & 0x08) >> 2 | (b1 & 0x08) >> 3));
                graph[5, i] = (byte)(((b4 & 0x04) << 1 | (b3 & 0x04) >> 0 | (b2 & 0x04) >> 1 | (b1 & 0x04) >> 2));
                graph[6, i] = (byte)(((b4 & 0x02) << 2 | (b3 & 0x02) << 1 | (b2 & 0x02) >> 0 | (b1 & 0x02) >> 1));
                graph[7, i] = (byte)(((b4 & 0x01) << 3 | (b3 & 0x01) << 2 | (b2 & 0x01) << 1 | (b1 & 0x01) >> 0));

            }

            // The result is the graph field itself, so a later decode changes what an earlier
            // caller holds.
            return graph;
        }

        //4bppのドットイメージ配列（[y*8+x]形式）とエンコードするスタートアドレスを入力すると、タイルを8x8単位でエンコードしてROMに戻し込みます
        public void tile_encode_8x8(byte[] GRAPH, int LADRS) {

            //渡されてきたノーマルな配列から4bpp8x8タイルを作る。
            byte[] tile = new byte[32];
            // Works as the decoder's inverse: pixel bits 0, 1, 2 and 3 go to bytes 2y, 2y+1, 2y+16
            // and 2y+17, with pixel x at bit 7-x. Only each value's low four bits count, so 5 at x
            // = 0 sets bit 7 of bytes 2y and 2y+16.
            for (int y = 0; y < 8; ++y) {
                tile[y * 2] = (byte)((GRAPH[y * 8 + 0] & 1) << 7 | (GRAPH[y * 8 + 1] & 1) << 6 | (GRAPH[y * 8 + 2] & 1) << 5 | (GRAPH[y * 8 + 3] & 1) << 4 | (GRAPH[y * 8 + 4] & 1) << 3 | (GRAPH[y * 8 + 5] & 1) << 2 | (GRAPH[y * 8 + 6] & 1) << 1 | (GRAPH[y * 8 + 7] & 1));
                tile[y * 2 + 1] = (byte)((GRAPH[y * 8 + 0] & 2) << 6 | (GRAPH[y * 8 + 1] & 2) << 5 | (GRAPH[y * 8 + 2] & 2) << 4 | (GRAPH[y * 8 + 3] & 2) << 3 | (GRAPH[y * 8 + 4] & 2) << 2 | (GRAPH[y * 8 + 5] & 2) << 1 | (GRAPH[y * 8 + 6] & 2) | (GRAPH[y * 8 + 7] & 2) >> 1);
                tile[y * 2 + 0 + 16] = (byte)((GRAPH[y * 8 + 0] & 4) << 5 | (GRAPH[y * 8 + 1] & 4) << 4 | (GRAPH[y * 8 + 2] & 4) << 3 | (GRAPH[y * 8 + 3] & 4) << 2 | (GRAPH[y * 8 + 4] & 4) << 1 | (GRAPH[y * 8 + 5] & 4) | (GRAPH[y * 8 + 6] & 4) >> 1 | (GRAPH[y * 8 + 7] & 4) >> 2);
                tile[y * 2 + 1 + 16] = (byte)((GRAPH[y * 8 + 0] & 8) << 4 | (GRAPH[y * 8 + 1] & 8) << 3 | (GRAPH[y * 8 + 2] & 8) << 2 | (GRAPH[y * 8 + 3] & 8) << 1 | (GRAPH[y * 8 + 4] & 8) | (GRAPH[y * 8 + 5] & 8) >> 1 | (GRAPH[y * 8 + 6] & 8) >> 2 | (GRAPH[y * 8 + 7] & 8) >> 3);
            }

            //ほんでROMに
            data_rw.write_data(Project.ROM, tile, LADRS);
        }



    }
}
