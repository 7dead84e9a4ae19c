/*
 * Builds a preview sheet of one tile set from the ROM image. A record found through the table at
 * Form1.TileSetBase gives the bank, address, storage mode and size. The graphic bytes are then
 * either expanded by data_expand or copied raw. Each 32-byte 4bpp tile is unpacked and painted
 * with the palette block chosen by Form1.TileSetPal. On an expansion failure or an unknown mode it
 * shows an error box and returns null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GFXeditor {
    class TileSetManager {

        //タイルセットを読み、Bitmap形式で返す。
        public static Bitmap mapchip_decode(int tileset) {

            // Each set has a 2-byte entry at tileset*2, whose value is the offset of that set's
            // record, again relative to TileSetBase.
            short pos = data_rw.read_data_word(Project.ROM, Form1.TileSetBase, (short)(tileset * 2));

            byte bank = data_rw.read_data_byte(Project.ROM, Form1.TileSetBase, pos);
            // Banks of 0xc0 and above lose 0xc0 before GetLadrs maps bank and address to a ROM
            // index, so 0xc3 and 0x03 reach the same data.
            if (bank >= 0xc0) {
                bank -= 0xc0;
            }
            // The address, mode and size follow the bank byte at offsets 1, 3 and 5, and only the
            // low 16 bits of each read are kept.
            ushort adrs = (ushort)(data_rw.read_data_dword(Project.ROM, Form1.TileSetBase, (short)(pos + 1)));
            ushort mode = (ushort)(data_rw.read_data_dword(Project.ROM, Form1.TileSetBase, (short)(pos + 3)));
            ushort size = (ushort)(data_rw.read_data_dword(Project.ROM, Form1.TileSetBase, (short)(pos + 5)));



             
            byte[] entire_data = new byte[size];
            // Mode 0xa000 takes the expander's whole output and ignores size, while mode 0x2000
            // copies exactly size bytes from the ROM.
            switch (mode) {
                case 0xa000:
                    short result = (short)data_expand.ExpandData(data_rw.GetLadrs(bank, adrs));
                    if (result == -1) {
                        MessageBox.Show("マップチップグラフィックデータの展開に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return null;
                    } else {
                        entire_data = new byte[data_expand.data.Length];
                        Array.Copy(data_expand.data, entire_data, data_expand.data.Length);
                    }
                    break;
                case 0x2000:
                    Array.Copy(Project.ROM, data_rw.GetLadrs(bank, adrs), entire_data, 0, size);
                    break;
                default:
                    MessageBox.Show("マップチップグラフィックデータが見つかりませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return null;
            }

            // Trailing bytes short of a whole 32-byte tile are dropped.
            int tileNo = entire_data.Length / 32;
            byte[,,] buffer = new byte[tileNo, 8, 8];
            //4bppタイルデータを[チップNo,X(Xが上位),Y(Yが上位)]の並び配列にする
            for (int t = 0; t < tileNo; ++t) {
                for (int y = 0; y < 8; ++y) {
                    // Bytes 2y and 2y+1 hold planes 0 and 1 of row y, and bytes 2y+16 and 2y+17
                    // hold planes 2 and 3. Pixel x takes bit 7-x of each, so b1 = b3 = 0x80 gives
                    // pixel 0 the value 1|4 = 5.
                    byte b1 = entire_data[t * 32 + 2 * y];
                    byte b2 = entire_data[t * 32 + 2 * y + 1];
                    byte b3 = entire_data[t * 32 + 2 * y + 16];
                    byte b4 = entire_data[t * 32 + 2 * y + 17];

                    buffer[t, 0, y] = (byte)(((b4 & 0x80) >> 4 | (b3 & 0x80) >> 5 | (b2 & 0x80) >> 6 | (b1 & 0x80) >> 7));
                    buffer[t, 1, y] = (byte)(((b4 & 0x40) >> 3 | (b3 & 0x40) >> 4 | (b2 & 0x40) >> 5 | (b1 & 0x40) >> 6));
                    buffer[t, 2, y] = (byte)(((b4 & 0x20) >> 2 | (b3 & 0x20) >> 3 | (b2 & 0x20) >> 4 | (b1 & 0x20) >> 5));
                    buffer[t, 3, y] = (byte)(((b4 & 0x10) >> 1 | (b3 & 0x10) >> 2 | (b2 & 0x10) >> 3 | (b1 & 0x10) >> 4));
                    buffer[t, 4, y] = (byte)(((b4 & 0x08) >> 0 | (b3 & 0x08) >> 1 | (b2 & 0x08) >> 2 | (b1 & 0x08) >> 3));
                    buffer[t, 5, y] = (byte)(((b4 & 0x04) << 1 | (b3 & 0x04) >> 0 | (b2 & 0x04) >> 1 | (b1 & 0x04) >> 2));
                    buffer[t, 6, y] = (byte)(((b4 & 0x02) << 2 | (b3 & 0x02) << 1 | (b2 & 0x02) >> 0 | (b1 & 0x02) >> 1));
                    buffer[t, 7, y] = (byte)(((b4 & 0x01) << 3 | (b3 & 0x01) << 2 | (b2 & 0x01) << 1 | (b1 & 0x01) >> 0));
                }
            }

            //32タイル（256px）を横幅に置いたBitmapを敷く
            Bitmap mix = new Bitmap(256, ((tileNo / 32) * 8) + 8);
            //マップチップを書く
            for (int t = 0; t < tileNo; ++t) {
                for (int y = 0; y < 8; ++y) {
                    for (int x = 0; x < 8; ++x) {
                        // TileSetPal picks a 16-entry block, so palette 2, color 5 reads entry 37.
                        // Color 0 is drawn opaque here.
                        byte R = (byte)(Form1.Palette128R[(buffer[t, x, y]) + Form1.TileSetPal * 16] * 8);
                        byte G = (byte)(Form1.Palette128G[(buffer[t, x, y]) + Form1.TileSetPal * 16] * 8);
                        byte B = (byte)(Form1.Palette128B[(buffer[t, x, y]) + Form1.TileSetPal * 16] * 8);
                        // Times 8 plus the top three bits spreads 5-bit levels over 0-255: 31
                        // gives 248|7 = 255, and 16 gives 128|4 = 132.
                        R = (byte)(R | (R >> 5));
                        G = (byte)(G | (G >> 5));
                        B = (byte)(B | (B >> 5));
                        Color c = Color.FromArgb(255, R, G, B);
                        // With 40 tiles the sheet is (40/32)*8+8 = 16 pixels tall, and tile 33
                        // lands at (8, 8).
                        mix.SetPixel(((t % 32) * 8) + x, ((t / 32) * 8) + y, c);
                    }
                }
            }

            return mix;
        }
    }
}
