/*
 * Reads and writes values in a byte buffer addressed either by a linear int or by a bank byte plus
 * a 16-bit offset, which GetLadrs turns into bank * 0x10000 + offset and uses directly as the
 * array index. The indirect forms first read a dword at the address and keep either its low 16
 * bits, combined with the same bank, or its low 24 bits as a full linear address, then access that
 * target. A short Index is added as a signed byte offset. Word and dword reads use BitConverter in
 * the machine's byte order, while writes store bytes low first.
 */
using System;

namespace GFXeditor
{
    class data_rw
    {
        /* utilities */
        public static byte GetBank(int LADRS)
        {
            // Bits 16-23 of the linear address; higher bits are dropped, e.g. 0x123456 gives 0x12.
            byte Bank;
            Bank = (byte)((LADRS & 0xff0000) >> 16);
            return Bank;
        }
        /// <summary>
        /// Low 16 bits, the offset within the bank; together with GetBank it inverts GetLadrs, e.g.
        /// 0x123456 gives 0x3456.
        /// </summary>
        public static ushort GetAdrs(int LADRS)
        {
            ushort Adrs;
            Adrs = (ushort)(LADRS & 0x00ffff);
            return Adrs;
        }
        /// <summary>
        /// Bank 0x12 and offset 0x3456 give 0x123456; the result is at most 0xFFFFFF and every
        /// accessor indexes the buffer with it, so the buffer must reach that far.
        /// </summary>
        public static int GetLadrs(byte Bank, ushort Adrs)
        {
            int LADRS;
            LADRS = Bank * 0x10000 + Adrs;
            return LADRS;
        }
        /// <summary>
        /// The short is sign-extended to int before masking, but only bits 0-7 survive, so -2
        /// (0xFFFE) gives 0xFE.
        /// </summary>
        public static byte GetLoByte(short Data_word)
        {
            byte data;
            data = (byte)(Data_word & 0x00ff);
            return data;
        }
        public static byte GetLoByte(ushort Data_word)
        {
            byte data;
            data = (byte)(Data_word & 0x00ff);
            return data;
        }
        public static byte GetLoByte(int Data_24bit)
        {
            byte data;
            data = (byte)(Data_24bit & 0x0000ff);
            return data;
        }
        /// <summary>
        /// The 0xff00 mask drops the sign-extended upper bits, so -2 gives 0xFF and 0x1234 gives
        /// 0x12.
        /// </summary>
        public static byte GetHiByte(short Data_word)
        {
            byte data;
            data = (byte)((Data_word & 0xff00) >> 8);
            return data;
        }
        public static byte GetHiByte(ushort Data_word)
        {
            byte data;
            data = (byte)((Data_word & 0xff00) >> 8);
            return data;
        }
        /// <summary>
        /// For an int this returns bits 16-23, not 8-15, and overload choice follows the argument's
        /// static type: an int 0x1234 gives 0x00 here, while the same value as a ushort gives 0x12.
        /// GetMidByte supplies bits 8-15.
        /// </summary>
        public static byte GetHiByte(int Data_24bit)
        {
            byte data;
            data = (byte)((Data_24bit & 0xff0000) >> 16);
            return data;
        }
        /// <summary>
        /// Middle byte of a 24-bit value, e.g. 0x123456 gives 0x34; write_data_24bit stores it
        /// second.
        /// </summary>
        public static byte GetMidByte(int Data_24bit)
        {
            byte data;
            data = (byte)((Data_24bit & 0xff00) >> 8);
            return data;
        }
        /* read data */
        public static byte read_data_byte(byte[] buffer, byte Bank, ushort Adrs)
        {
            byte data = buffer[GetLadrs(Bank, Adrs)];
            return data;
        }
        public static byte read_data_byte(byte[] buffer, int LADRS)
        {
            byte data = buffer[LADRS];
            return data;
        }
        /// <summary>
        /// Index is added after bank and offset are combined, so offset 0xFFFF with Index 1 reads
        /// the first byte of the next bank rather than wrapping, and a negative Index reads before
        /// the offset.
        /// </summary>
        public static byte read_data_byte(byte[] buffer, byte Bank, ushort Adrs, short Index)
        {
            byte data = buffer[GetLadrs(Bank, Adrs) + Index];
            return data;
        }
        public static byte read_data_byte(byte[] buffer, int LADRS, short Index)
        {
            byte data = buffer[LADRS + Index];
            return data;
        }
        /// <summary>
        /// Reads four bytes at the address and keeps the low 16 bits as an offset in the same bank,
        /// so all four must lie inside the buffer though only two are used. E.g. bytes 0x00 0x80
        /// 0x7F 0x01 point to offset 0x8000 in Bank.
        /// </summary>
        public static byte read_data_byte_indirect(byte[] buffer, byte Bank, ushort Adrs)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            byte data = read_data_byte(buffer, Bank, Temp_adrs);
            return data;
        }
        /// <summary>
        /// Index moves where the pointer is read, not the byte it points to.
        /// </summary>
        public static byte read_data_byte_indirect(byte[] buffer, byte Bank, ushort Adrs, short Index)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs), Index);
            byte data = read_data_byte(buffer, Bank, Temp_adrs);
            return data;
        }
        /// <summary>
        /// The low 24 bits of the dword form a full linear address, so the target may lie in any
        /// bank; the fourth byte is ignored.
        /// </summary>
        public static byte read_data_byte_indirect_long(byte[] buffer, byte Bank, ushort Adrs)
        {
            int Temp_LADRS = read_data_dword(buffer, GetLadrs(Bank, Adrs)) & 0x00ffffff;
            byte data = read_data_byte(buffer, Temp_LADRS);
            return data;
        }
        /// <summary>
        /// BitConverter takes two bytes starting at the address and needs both inside the buffer;
        /// at offset 0xFFFF the second byte comes from the next bank.
        /// </summary>
        public static short read_data_word(byte[] buffer, byte Bank, ushort Adrs)
        {
            short data = BitConverter.ToInt16(buffer, GetLadrs(Bank, Adrs));
            return data;
        }
        public static short read_data_word(byte[] buffer, int LADRS)
        {
            short data = BitConverter.ToInt16(buffer, LADRS);
            return data;
        }
        public static short read_data_word(byte[] buffer, byte Bank, ushort Adrs, short Index)
        {
            short data = BitConverter.ToInt16(buffer, GetLadrs(Bank, Adrs) + Index);
            return data;
        }
        public static short read_data_word(byte[] buffer, int LADRS, short Index)
        {
            short data = BitConverter.ToInt16(buffer, LADRS + Index);
            return data;
        }
        /// <summary>
        /// Same pointer rule as read_data_byte_indirect, followed by a two-byte read at the target
        /// in the same bank.
        /// </summary>
        public static short read_data_word_indirect(byte[] buffer, byte Bank, ushort Adrs)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            short data = read_data_word(buffer, Bank, Temp_adrs);
            return data;
        }
        public static short read_data_word_indirect(byte[] buffer, byte Bank, ushort Adrs, short Index)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs), Index);
            short data = read_data_word(buffer, Bank, Temp_adrs);
            return data;
        }
        public static short read_data_word_indirect_long(byte[] buffer, byte Bank, ushort Adrs)
        {
            int Temp_LADRS = read_data_dword(buffer, GetLadrs(Bank, Adrs)) & 0x00ffffff;
            short data = read_data_word(buffer, Temp_LADRS);
            return data;
        }
        /// <summary>
        /// Four-byte read; every indirect accessor in this class fetches its pointer through one of
        /// these overloads.
        /// </summary>
        public static int read_data_dword(byte[] buffer, byte Bank, ushort Adrs)
        {
            int data = BitConverter.ToInt32(buffer, GetLadrs(Bank, Adrs));
            return data;
        }
        public static int read_data_dword(byte[] buffer, int LADRS)
        {
            int data = BitConverter.ToInt32(buffer, LADRS);
            return data;
        }
        public static int read_data_dword(byte[] buffer, byte Bank, ushort Adrs, short Index)
        {
            int data = BitConverter.ToInt32(buffer, GetLadrs(Bank, Adrs) + Index);
            return data;
        }
        public static int read_data_dword(byte[] buffer, int LADRS, short Index)
        {
            int data = BitConverter.ToInt32(buffer, LADRS + Index);
            return data;
        }
        /// <summary>
        /// Pointer and target are both read as dwords, but only the pointer is cut to 16 bits.
        /// </summary>
        public static int read_data_dword_indirect(byte[] buffer, byte Bank, ushort Adrs)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            int data = read_data_dword(buffer, Bank, Temp_adrs);
            return data;
        }
        public static int read_data_dword_indirect(byte[] buffer, byte Bank, ushort Adrs, short Index)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs), Index);
            int data = read_data_dword(buffer, Bank, Temp_adrs);
            return data;
        }
        /// <summary>
        /// The target of the 24-bit pointer needs four readable bytes, as does the pointer itself.
        /// </summary>
        public static int read_data_dword_indirect_long(byte[] buffer, byte Bank, ushort Adrs)
        {
            int Temp_LADRS = read_data_dword(buffer, GetLadrs(Bank, Adrs)) & 0x00ffffff;
            int data = read_data_dword(buffer, Temp_LADRS);
            return data;
        }
        /// <summary>
        /// The stack argument is replaced by a new array of size bytes, so the caller's array is
        /// not filled and the result comes only from the return value. size 0 yields an empty
        /// array; a range past the buffer end throws partway through the loop.
        /// </summary>
        public static byte[] read_data(byte[] buffer, byte[] stack, byte Bank, ushort Adrs, int size)
        {
            stack = new byte[size];
            for (int index = 0; index < size; index++)
            {
                stack[index] = read_data_byte(buffer, GetLadrs(Bank, Adrs) + index);
            }
            return stack;
        }
        public static byte[] read_data(byte[] buffer, byte[] stack, int LADRS, int size)
        {
            stack = new byte[size];
            for (int index = 0; index < size; index++)
            {
                stack[index] = read_data_byte(buffer, LADRS + index);
            }
            return stack;
        }
        /// <summary>
        /// Each byte comes from bank:offset + index + Index through the int overload, so the block
        /// simply starts Index bytes from the address.
        /// </summary>
        public static byte[] read_data(byte[] buffer, byte[] stack, byte Bank, ushort Adrs, short Index, int size)
        {
            stack = new byte[size];
            for (int index = 0; index < size; index++)
            {
                stack[index] = read_data_byte(buffer, GetLadrs(Bank, Adrs) + index, Index);
            }
            return stack;
        }
        public static byte[] read_data(byte[] buffer, byte[] stack, int LADRS, short Index, int size)
        {
            stack = new byte[size];
            for (int index = 0; index < size; index++)
            {
                stack[index] = read_data_byte(buffer, LADRS + index, Index);
            }
            return stack;
        }
        /// <summary>
        /// The 16-bit pointer is resolved once, then size bytes are read from its target; as in the
        /// other block reads, indices past offset 0xFFFF continue into the next bank.
        /// </summary>
        public static byte[] read_data_indirect(byte[] buffer, byte[] stack, byte Bank, ushort Adrs, int size)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            stack = new byte[size];
            for (int index = 0; index < size; index++)
            {
                stack[index] = read_data_byte(buffer, GetLadrs(Bank, Temp_adrs) + index);
            }
            return stack;
        }
        /// <summary>
        /// Index moves only the pointer location; the block is read from the pointer target without
        /// it.
        /// </summary>
        public static byte[] read_data_indirect(byte[] buffer, byte[] stack, byte Bank, ushort Adrs, short Index, int size)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs), Index);
            stack = new byte[size];
            for (int index = 0; index < size; index++)
            {
                stack[index] = read_data_byte(buffer, GetLadrs(Bank, Temp_adrs) + index);
            }
            return stack;
        }
        /// <summary>
        /// The block is read from the 24-bit linear target, which can be in any bank.
        /// </summary>
        public static byte[] read_data_indirect_long(byte[] buffer, byte[] stack, byte Bank, ushort Adrs, int size)
        {
            int Temp_LADRS = read_data_dword(buffer, GetLadrs(Bank, Adrs)) & 0x00ffffff;
            stack = new byte[size];
            for (int index = 0; index < size; index++)
            {
                stack[index] = read_data_byte(buffer, Temp_LADRS + index);
            }
            return stack;
        }

        /* write data */
        public static void write_data_byte(byte[] buffer, byte Bank, ushort Adrs, byte data)
        {
            // Stores one byte at bank:offset through the linear index.
            buffer[GetLadrs(Bank, Adrs)] = data;
        }
        public static void write_data_byte(byte[] buffer, int LADRS, byte data)
        {
            buffer[LADRS] = data;
        }
        /// <summary>
        /// As in the matching read, the sum of address and Index is not wrapped within the bank.
        /// </summary>
        public static void write_data_byte(byte[] buffer, byte Bank, ushort Adrs, short Index, byte data)
        {
            buffer[GetLadrs(Bank, Adrs) + Index] = data;
        }
        public static void write_data_byte(byte[] buffer, int LADRS, short Index, byte data)
        {
            buffer[LADRS + Index] = data;
        }
        /// <summary>
        /// The pointer is fetched as in read_data_byte_indirect, so four bytes at the address must
        /// be readable before the write happens.
        /// </summary>
        public static void write_data_byte_indirect(byte[] buffer, byte Bank, ushort Adrs, byte data)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            buffer[GetLadrs(Bank, Temp_adrs)] = data;
        }
        /// <summary>
        /// The pointer is read at bank:Adrs + Index, the same location the indexed read overload
        /// uses.
        /// </summary>
        public static void write_data_byte_indirect(byte[] buffer, byte Bank, ushort Adrs, short Index, byte data)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs) + Index);
            buffer[GetLadrs(Bank, Temp_adrs)] = data;
        }
        /// <summary>
        /// The long pointer comes through the bank/offset dword read, and the byte goes to its
        /// 24-bit linear target.
        /// </summary>
        public static void write_data_byte_indirect_long(byte[] buffer, byte Bank, ushort Adrs, byte data)
        {
            int Temp_LADRS = read_data_dword(buffer, Bank, Adrs) & 0x00ffffff;
            buffer[Temp_LADRS] = data;
        }
        /// <summary>
        /// Stores the low byte then the high byte whatever the machine's byte order, so on
        /// little-endian hardware read_data_word returns the written value. For the same bit
        /// pattern the short and ushort overloads write the same bytes: -2 and 0xFFFE both give
        /// 0xFE 0xFF.
        /// </summary>
        public static void write_data_word(byte[] buffer, byte Bank, ushort Adrs, short data)
        {
            buffer[GetLadrs(Bank, Adrs)] = GetLoByte(data);
            buffer[GetLadrs(Bank, Adrs) + 1] = GetHiByte(data);
        }
        public static void write_data_word(byte[] buffer, int LADRS, short data)
        {
            buffer[LADRS] = GetLoByte(data);
            buffer[LADRS + 1] = GetHiByte(data);
        }
        /// <summary>
        /// Index shifts both bytes together; the two stores touch consecutive indices.
        /// </summary>
        public static void write_data_word(byte[] buffer, byte Bank, ushort Adrs, short Index, short data)
        {
            buffer[GetLadrs(Bank, Adrs) + Index] = GetLoByte(data);
            buffer[GetLadrs(Bank, Adrs) + Index + 1] = GetHiByte(data);
        }
        public static void write_data_word(byte[] buffer, int LADRS, short Index, short data)
        {
            buffer[LADRS + Index] = GetLoByte(data);
            buffer[LADRS + Index + 1] = GetHiByte(data);
        }
        public static void write_data_word(byte[] buffer, byte Bank, ushort Adrs, ushort data)
        {
            buffer[GetLadrs(Bank, Adrs)] = GetLoByte(data);
            buffer[GetLadrs(Bank, Adrs) + 1] = GetHiByte(data);
        }
        public static void write_data_word(byte[] buffer, int LADRS, ushort data)
        {
            buffer[LADRS] = GetLoByte(data);
            buffer[LADRS + 1] = GetHiByte(data);
        }
        public static void write_data_word(byte[] buffer, byte Bank, ushort Adrs, short Index, ushort data)
        {
            buffer[GetLadrs(Bank, Adrs) + Index] = GetLoByte(data);
            buffer[GetLadrs(Bank, Adrs) + Index + 1] = GetHiByte(data);
        }
        public static void write_data_word(byte[] buffer, int LADRS, short Index, ushort data)
        {
            buffer[LADRS + Index] = GetLoByte(data);
            buffer[LADRS + Index + 1] = GetHiByte(data);
        }
        /// <summary>
        /// Both bytes go to the 16-bit pointer target in Bank; a target at offset 0xFFFF puts the
        /// second byte at the start of the next bank.
        /// </summary>
        public static void write_data_word_indirect(byte[] buffer, byte Bank, ushort Adrs, short data)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            buffer[GetLadrs(Bank, Temp_adrs)] = GetLoByte(data);
            buffer[GetLadrs(Bank, Temp_adrs) + 1] = GetHiByte(data);
        }
        public static void write_data_word_indirect(byte[] buffer, byte Bank, ushort Adrs, short Index, short data)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs) + Index);
            buffer[GetLadrs(Bank, Temp_adrs)] = GetLoByte(data);
            buffer[GetLadrs(Bank, Temp_adrs) + 1] = GetHiByte(data);
        }
        public static void write_data_word_indirect(byte[] buffer, byte Bank, ushort Adrs, ushort data)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            buffer[GetLadrs(Bank, Temp_adrs)] = GetLoByte(data);
            buffer[GetLadrs(Bank, Temp_adrs) + 1] = GetHiByte(data);
        }
        public static void write_data_word_indirect(byte[] buffer, byte Bank, ushort Adrs, short Index, ushort data)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs) + Index);
            buffer[GetLadrs(Bank, Temp_adrs)] = GetLoByte(data);
            buffer[GetLadrs(Bank, Temp_adrs) + 1] = GetHiByte(data);
        }
        /// <summary>
        /// Both bytes go to the 24-bit linear target of the pointer, in the same order as the
        /// direct writes.
        /// </summary>
        public static void write_data_word_indirect_long(byte[] buffer, byte Bank, ushort Adrs, short data)
        {
            int Temp_LADRS = read_data_dword(buffer, Bank, Adrs) & 0x00ffffff;
            buffer[Temp_LADRS] = GetLoByte(data);
            buffer[Temp_LADRS + 1] = GetHiByte(data);
        }
        public static void write_data_word_indirect_long(byte[] buffer, byte Bank, ushort Adrs, ushort data)
        {
            int Temp_LADRS = read_data_dword(buffer, Bank, Adrs) & 0x00ffffff;
            buffer[Temp_LADRS] = GetLoByte(data);
            buffer[Temp_LADRS + 1] = GetHiByte(data);
        }
        /// <summary>
        /// Stores three bytes low, middle, high, e.g. 0x123456 becomes 0x56 0x34 0x12, and drops
        /// bits 24-31; this is the layout the long-pointer accessors read back by masking a dword
        /// with 0x00ffffff.
        /// </summary>
        public static void write_data_24bit(byte[] buffer, byte Bank, ushort Adrs, int data_24bit)
        {
            buffer[GetLadrs(Bank, Adrs)] = GetLoByte(data_24bit);
            buffer[GetLadrs(Bank, Adrs) + 1] = GetMidByte(data_24bit);
            buffer[GetLadrs(Bank, Adrs) + 2] = GetHiByte(data_24bit);
        }
        public static void write_data_24bit(byte[] buffer, int LADRS, int data_24bit)
        {
            buffer[LADRS] = GetLoByte(data_24bit);
            buffer[LADRS + 1] = GetMidByte(data_24bit);
            buffer[LADRS + 2] = GetHiByte(data_24bit);
        }
        public static void write_data_24bit(byte[] buffer, byte Bank, ushort Adrs, short Index, int data_24bit)
        {
            buffer[GetLadrs(Bank, Adrs) + Index] = GetLoByte(data_24bit);
            buffer[GetLadrs(Bank, Adrs) + Index + 1] = GetMidByte(data_24bit);
            buffer[GetLadrs(Bank, Adrs) + Index + 2] = GetHiByte(data_24bit);
        }
        public static void write_data_24bit(byte[] buffer, int LADRS, short Index, int data_24bit)
        {
            buffer[LADRS + Index] = GetLoByte(data_24bit);
            buffer[LADRS + Index + 1] = GetMidByte(data_24bit);
            buffer[LADRS + Index + 2] = GetHiByte(data_24bit);
        }
        /// <summary>
        /// The pointer is resolved once per store, and the three bytes land at consecutive offsets
        /// of its target in Bank.
        /// </summary>
        public static void write_data_24bit_indirect(byte[] buffer, byte Bank, ushort Adrs, int data_24bit)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            buffer[GetLadrs(Bank, Temp_adrs)] = GetLoByte(data_24bit);
            buffer[GetLadrs(Bank, Temp_adrs) + 1] = GetMidByte(data_24bit);
            buffer[GetLadrs(Bank, Temp_adrs) + 2] = GetHiByte(data_24bit);
        }
        public static void write_data_24bit_indirect(byte[] buffer, byte Bank, ushort Adrs, short Index, int data_24bit)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs) + Index);
            buffer[GetLadrs(Bank, Temp_adrs)] = GetLoByte(data_24bit);
            buffer[GetLadrs(Bank, Temp_adrs) + 1] = GetMidByte(data_24bit);
            buffer[GetLadrs(Bank, Temp_adrs) + 2] = GetHiByte(data_24bit);
        }
        public static void write_data_24bit_indirect_long(byte[] buffer, byte Bank, ushort Adrs, int data_24bit)
        {
            int Temp_LADRS = read_data_dword(buffer, Bank, Adrs) & 0x00ffffff;
            buffer[Temp_LADRS] = GetLoByte(data_24bit);
            buffer[Temp_LADRS + 1] = GetMidByte(data_24bit);
            buffer[Temp_LADRS + 2] = GetHiByte(data_24bit);
        }
        /// <summary>
        /// Copies every byte of data to consecutive indices starting at bank:offset; writing is
        /// byte by byte, so a range past the buffer end throws after the earlier bytes have already
        /// been changed.
        /// </summary>
        public static void write_data(byte[] buffer, byte[] data, byte Bank, ushort Adrs)
        {
            for (int index = 0; index < data.Length; index++)
            {
                buffer[GetLadrs(Bank, Adrs) + index] = data[index];
            }
        }
        public static void write_data(byte[] buffer, byte[] data, int LADRS)
        {
            for (int index = 0; index < data.Length; index++)
            {
                buffer[LADRS + index] = data[index];
            }
        }
        /// <summary>
        /// The block starts at bank:offset + Index, and the index keeps counting across a bank
        /// boundary.
        /// </summary>
        public static void write_data(byte[] buffer, byte[] data, byte Bank, ushort Adrs, short Index)
        {
            for (int index = 0; index < data.Length; index++)
            {
                buffer[GetLadrs(Bank, Adrs) + Index + index] = data[index];
            }
        }
        public static void write_data(byte[] buffer, byte[] data, int LADRS, short Index)
        {
            for (int index = 0; index < data.Length; index++)
            {
                buffer[LADRS + Index + index] = data[index];
            }
        }
        /// <summary>
        /// The 16-bit pointer is resolved once before the loop, then the whole block goes to its
        /// target in Bank.
        /// </summary>
        public static void write_data_indirect(byte[] buffer, byte[] data, byte Bank, ushort Adrs)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs));
            for (int index = 0; index < data.Length; index++)
            {
                buffer[GetLadrs(Bank, Temp_adrs) + index] = data[index];
            }
        }
        /// <summary>
        /// Index moves only where the pointer is read; the data goes to the pointer target itself.
        /// </summary>
        public static void write_data_indirect(byte[] buffer, byte[] data, byte Bank, ushort Adrs, short Index)
        {
            ushort Temp_adrs = (ushort)read_data_dword(buffer, GetLadrs(Bank, Adrs), Index);
            for (int index = 0; index < data.Length; index++)
            {
                buffer[GetLadrs(Bank, Temp_adrs) + index] = data[index];
            }
        }
        /// <summary>
        /// The block goes to the 24-bit linear target of the pointer, which may lie in another
        /// bank.
        /// </summary>
        public static void write_data_indirect_long(byte[] buffer, byte[] data, byte Bank, ushort Adrs)
        {
            int Temp_LADRS = read_data_dword(buffer, GetLadrs(Bank, Adrs)) & 0x00ffffff;
            for (int index = 0; index < data.Length; index++)
            {
                buffer[Temp_LADRS + index] = data[index];
            }
        }
    }
}
