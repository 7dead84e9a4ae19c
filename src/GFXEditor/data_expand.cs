/*
 * Decompresses a block stored in Project.ROM into the static data array and returns its length, or
 * -1 when a size or back-reference check fails. After a short header, the body is a stream of
 * 4-bit units: each command nibble is followed by argument nibbles for literal bytes, runs, header
 * values or copies from earlier output. Because commands use odd or even numbers of nibbles, the
 * repeat flag marks when the next command is the pending low nibble of the last byte read, kept in
 * repeat_num. The two switches decode the same sixteen commands, one from a byte boundary and one
 * from half a byte in.
 */
using System;

namespace GFXeditor
{
    class data_expand
    {
        /// <summary>
        /// Holds the output of the most recent call that reached an end marker, sized to exactly
        /// its length; it is null until then, and a call that returns -1 leaves the previous result
        /// in place.
        /// </summary>
        public static byte[] data;

        /// <summary>
        /// adrs is the ROM index of the block; on success the return value equals data.Length.
        /// Reads from Project.ROM have no range check here, so a stream that runs past the array
        /// end without an end marker throws IndexOutOfRangeException.
        /// </summary>
        public static int ExpandData(int adrs)
        {
            // Output is built in this scratch buffer; size is one less than its length, and each
            // command compares ssize plus the number of bytes it will write against size first, so
            // writes stay inside the array.
            byte[] stack = new byte[0x1000000];
            int size = 0xffffff;
            int ssize = 0;
            // When true, the next command is the nibble in repeat_num and argument nibbles begin
            // at the high nibble of the next ROM byte; repeat_num is read only while this is true.
            bool repeat = false;
            int repeat_num = 0;
            int i;
            int tmp;
            int tmp2;
            int temp;
            // pattern[0] and pattern[1] fill runs for commands 4 and 5, pattern[2] and pattern[3]
            // are single bytes for commands 7 and 8; words[0] serves command 6 and words[1] to
            // words[16] serve command 15.
            byte[] pattern = new byte[4];
            ushort[] words = new ushort[17];

            // The byte at the starting address is skipped and never read; the four pattern bytes
            // and seventeen words follow, so the command stream begins 39 bytes after the original
            // adrs.
            adrs += 1;

            for (i = 0; i < 4; i++)
            {
                pattern[i] = Project.ROM[adrs];
                adrs += 1;
            }
            for (i = 0; i < 17; i++)
            {
                // Each word is read with BitConverter in the machine's byte order and later
                // emitted low byte first, so on little-endian hardware the two output bytes keep
                // their ROM order.
                words[i] = BitConverter.ToUInt16(Project.ROM, adrs);
                adrs += 1;
                adrs += 1;
            }

            // Leaves only through the count-zero form of command 0, which returns the length, or
            // through a failed check, which returns -1.
            while (true)
            {
                // Half-byte branch: commands that leave one nibble of their last byte unused store
                // it in repeat_num and stay here, while those whose arguments end on a byte
                // boundary clear repeat.
                if (repeat)
                {
                    switch (repeat_num)
                    {
                        // The high nibble counts literal bytes, and each literal straddles two ROM
                        // bytes. E.g. 0x2A 0xBC 0xDE gives count 2, writes 0xAB and 0xCD, and
                        // leaves command 0xE pending.
                        case 0:
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp = (tmp & 0xf0) >> 4;
                            // A count of 0 is the end marker: the output is cut to ssize bytes and
                            // copied into data.
                            if (temp == 0)
                            {
                                Array.Resize(ref stack, ssize);
                                data = new byte[ssize];
                                Array.Copy(stack, data, ssize);
                                return ssize;
                            }
                            if (ssize + temp > size)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                tmp2 = Project.ROM[adrs];
                                adrs += 1;
                                tmp = ((tmp & 0x0f) << 4) | ((tmp2 & 0xf0) >> 4);
                                stack[ssize] = (byte)tmp;
                                ssize += 1;
                                tmp = tmp2;
                            }
                            // tmp now holds the last byte read, whose low nibble is the next
                            // command, so decoding stays half a byte in.
                            repeat_num = (tmp & 0x0f);
                            break;
                        // With no argument nibble, the literal is a whole byte and the stream is
                        // back on a byte boundary, so repeat is cleared; command 2 does the same
                        // with two bytes.
                        case 1:
                            if (ssize + 1 > size)
                                return -1;
                            stack[ssize] = Project.ROM[adrs];
                            ssize += 1;
                            adrs += 1;
                            repeat = false;
                            break;
                        case 2:
                            if (ssize + 2 > size)
                                return -1;
                            stack[ssize] = Project.ROM[adrs];
                            ssize += 1;
                            adrs += 1;
                            stack[ssize] = Project.ROM[adrs];
                            ssize += 1;
                            adrs += 1;
                            repeat = false;
                            break;
                        // Writes count + 3 copies of a value taken from the low nibble of the
                        // first byte and the high nibble of the second. E.g. 0x21 0x50 writes 0x15
                        // five times and leaves command 0 pending.
                        case 3:
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp = ((tmp & 0xf0) >> 4) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp2 = Project.ROM[adrs];
                            adrs += 1;
                            tmp = ((tmp & 0x0f) << 4) | ((tmp2 & 0xf0) >> 4);
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = (byte)tmp;
                                ssize += 1;
                            }
                            repeat_num = (tmp2 & 0x0f);
                            break;
                        // Writes high nibble + 3 copies (3 to 18) of pattern[0]; the low nibble of
                        // the same byte is the next command. Command 5 does the same with
                        // pattern[1].
                        case 4:
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp = ((tmp & 0xf0) >> 4) + 3;
                            if (ssize + temp > size)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = pattern[0];
                                ssize += 1;
                            }
                            repeat_num = (tmp & 0x0f);
                            break;
                        case 5:
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp = ((tmp & 0xf0) >> 4) + 3;
                            if (ssize + temp > size)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = pattern[1];
                                ssize += 1;
                            }
                            repeat_num = (tmp & 0x0f);
                            break;
                        // Reads no argument, since the command nibble finished the previous byte;
                        // so decoding returns to a byte boundary.
                        case 6:
                            if (ssize + 2 > size)
                                return -1;
                            stack[ssize] = (byte)(words[0] & 0x00ff);
                            ssize += 1;
                            stack[ssize] = (byte)((words[0] & 0xff00) >> 8);
                            ssize += 1;
                            repeat = false;
                            break;
                        // Single pattern byte with no argument; like command 6 it clears repeat,
                        // and command 8 does the same with pattern[3].
                        case 7:
                            if (ssize + 1 > size)
                                return -1;
                            stack[ssize] = pattern[2];
                            ssize += 1;
                            repeat = false;
                            break;
                        case 8:
                            if (ssize + 1 > size)
                                return -1;
                            stack[ssize] = pattern[3];
                            ssize += 1;
                            repeat = false;
                            break;
                        // Copies two bytes from 2 to 17 back; ssize < offs rejects a source before
                        // the start of the output.
                        case 9:
                            if (ssize + 2 > size)
                                return -1;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            int offs = ((tmp & 0xf0) >> 4) + 2;
                            if (ssize < offs || offs < 2)
                                return -1;
                            stack[ssize] = stack[ssize - offs];
                            ssize += 1;
                            stack[ssize] = stack[ssize - offs];
                            ssize += 1;
                            repeat_num = (tmp & 0x0f);
                            break;
                        // The distance is an 8-bit value spread over two bytes plus the count, so
                        // it is never shorter than the copy. E.g. 0x11 0x23 gives count 4,
                        // distance 0x12 + 4 = 22, next command 3.
                        case 10:
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp = ((tmp & 0xf0) >> 4) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp2 = Project.ROM[adrs];
                            adrs += 1;
                            tmp = ((tmp & 0x0f) << 4) | ((tmp2 & 0xf0) >> 4);
                            tmp += temp;
                            if (ssize < tmp || temp > tmp)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = stack[ssize - tmp];
                                ssize += 1;
                            }
                            repeat_num = (tmp2 & 0x0f);
                            break;
                        // The 12-bit distance uses the low nibble of the first byte and all of the
                        // second, plus 259, so it spans 259 to 4354 back; these argument nibbles
                        // end on a byte boundary, hence repeat is cleared.
                        case 11:
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp = ((tmp & 0xf0) >> 4) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp2 = Project.ROM[adrs];
                            adrs += 1;
                            tmp = (((tmp & 0x0f) << 8) | tmp2) + 259;
                            if (ssize < tmp || temp > tmp)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = stack[ssize - tmp];
                                ssize += 1;
                            }
                            repeat = false;
                            break;
                        // The 16-bit distance uses the low nibble of the first byte, all of the
                        // second and the high nibble of the third; temp > tmp rejects distances
                        // shorter than the count, including zero.
                        case 12:
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp = ((tmp & 0xf0) >> 4) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp2 = Project.ROM[adrs];
                            adrs += 1;
                            tmp = tmp & 0x0f;
                            tmp = (tmp << 8) | tmp2;
                            tmp2 = Project.ROM[adrs];
                            adrs += 1;
                            tmp = (tmp << 4) | ((tmp2 & 0xf0) >> 4);
                            if (ssize < tmp || temp > tmp)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = stack[ssize - tmp];
                                ssize += 1;
                            }
                            repeat_num = (tmp2 & 0x0f);
                            break;
                        // Repeats the last output byte, so an empty output is rejected.
                        case 13:
                            if (ssize + 1 > size)
                                return -1;
                            if (ssize == 0)
                                return -1;
                            stack[ssize] = stack[ssize - 1];
                            ssize += 1;
                            repeat = false;
                            break;
                        // Repeats the last two output bytes as a pair, which needs at least two
                        // bytes already written.
                        case 14:
                            if (ssize + 2 > size)
                                return -1;
                            if (ssize < 2)
                                return -1;
                            stack[ssize] = stack[ssize - 2];
                            ssize += 1;
                            stack[ssize] = stack[ssize - 2];
                            ssize += 1;
                            repeat = false;
                            break;
                        // Index is high nibble + 1, so it always falls in words[1] to words[16];
                        // the low nibble is the next command.
                        case 15:
                            if (ssize + 2 > size)
                                return -1;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            tmp2 = ((tmp & 0xf0) >> 4) + 1;
                            /* don't need to check offset non-zero */
                            stack[ssize] = (byte)(words[tmp2] & 0x00ff);
                            ssize += 1;
                            stack[ssize] = (byte)((words[tmp2] & 0xff00) >> 8);
                            ssize += 1;
                            repeat_num = (tmp & 0x0f);
                            break;
                    }
                }
                else
                {
                    // Byte-aligned branch: the high nibble of the fetched byte is the command and
                    // the low nibble its first argument.
                    tmp = Project.ROM[adrs];
                    adrs += 1;
                    switch ((tmp & 0xf0) >> 4)
                    {
                        // The low nibble counts whole literal bytes copied straight from the ROM,
                        // and 0 is the end marker. E.g. 0x03 followed by three bytes copies them,
                        // and a lone 0x00 returns ssize.
                        case 0:
                            temp = tmp & 0x0f;
                            if (temp == 0)
                            {
                                Array.Resize(ref stack, ssize);
                                data = new byte[ssize];
                                Array.Copy(stack, data, ssize);
                                return ssize;
                            }
                            if (ssize + temp > size)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = Project.ROM[adrs];
                                ssize += 1;
                                adrs += 1;
                            }
                            break;
                        // One literal from the low nibble of this byte and the high nibble of the
                        // next; the leftover low nibble is the pending command. E.g. 0x1A 0xB7
                        // writes 0xAB, then command 7 writes pattern[2] and clears repeat.
                        case 1:
                            if (ssize + 1 > size)
                                return -1;
                            int temp2 = (tmp & 0x0f) << 4;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp2 |= (tmp & 0xf0) >> 4;
                            stack[ssize] = (byte)temp2;
                            ssize += 1;
                            repeat = true;
                            repeat_num = (tmp & 0x0f);
                            break;
                        // Like command 1 for two literals spread over three nibble pairs, again
                        // leaving one nibble pending.
                        case 2:
                            if (ssize + 2 > size)
                                return -1;
                            temp2 = (tmp & 0x0f) << 4;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp2 |= (tmp & 0xf0) >> 4;
                            stack[ssize] = (byte)temp2;
                            ssize += 1;
                            temp2 = (tmp & 0x0f) << 4;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            temp2 |= (tmp & 0xf0) >> 4;
                            stack[ssize] = (byte)temp2;
                            ssize += 1;
                            repeat = true;
                            repeat_num = (tmp & 0x0f);
                            break;
                        // Writes low nibble + 3 copies (3 to 18) of the next whole byte; e.g. 0x35
                        // 0xAA writes 0xAA eight times.
                        case 3:
                            temp = (tmp & 0x0f) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = (byte)tmp;
                                ssize += 1;
                            }
                            break;
                        // Runs of pattern[0] here and pattern[1] in command 5 take their count
                        // from the low nibble and read no further byte.
                        case 4:
                            temp = (tmp & 0x0f) + 3;
                            if (ssize + temp > size)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = pattern[0];
                                ssize += 1;
                            }
                            break;
                        case 5:
                            temp = (tmp & 0x0f) + 3;
                            if (ssize + temp > size)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = pattern[1];
                                ssize += 1;
                            }
                            break;
                        // The low nibble of this byte is already the next command, so the branch
                        // switches to half-byte mode without reading more; commands 7, 8, 13 and
                        // 14 work the same way.
                        case 6:
                            if (ssize + 2 > size)
                                return -1;
                            stack[ssize] = (byte)(words[0] & 0x00ff);
                            ssize += 1;
                            stack[ssize] = (byte)((words[0] & 0xff00) >> 8);
                            ssize += 1;
                            repeat = true;
                            repeat_num = (tmp & 0x0f);
                            break;
                        case 7:
                            if (ssize + 1 > size)
                                return -1;
                            stack[ssize] = pattern[2];
                            ssize += 1;
                            repeat = true;
                            repeat_num = (tmp & 0x0f);
                            break;
                        case 8:
                            if (ssize + 1 > size)
                                return -1;
                            stack[ssize] = pattern[3];
                            ssize += 1;
                            repeat = true;
                            repeat_num = (tmp & 0x0f);
                            break;
                        // Copies two bytes from 2 to 17 back; since the distance is at least 2,
                        // the pair never overlaps its source.
                        case 9:
                            if (ssize + 2 > size)
                                return -1;
                            temp = (tmp & 0x0f) + 2;
                            if (ssize < temp)
                                return -1;
                            stack[ssize] = stack[ssize - temp];
                            ssize += 1;
                            stack[ssize] = stack[ssize - temp];
                            ssize += 1;
                            break;
                        // The distance is the next byte plus the count, so 3 to 273 back and never
                        // shorter than the copy; e.g. 0xA2 0x10 copies 5 bytes from 21 back.
                        case 10:
                            temp = (tmp & 0x0f) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            int offset = tmp + temp;
                            if (ssize < offset)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = stack[ssize - offset];
                                ssize += 1;
                            }
                            break;
                        // The 12-bit distance is the whole next byte and the high nibble of the
                        // one after, plus 259; the remaining low nibble becomes the pending
                        // command.
                        case 11:
                            temp = (tmp & 0x0f) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            tmp2 = Project.ROM[adrs];
                            adrs += 1;
                            /* offset is nonzero */
                            int offset2 = ((tmp << 4 | (tmp2 & 0xf0) >> 4) + 259);
                            if (ssize < offset2 || temp > offset2)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = stack[ssize - offset2];
                                ssize += 1;
                            }
                            repeat = true;
                            repeat_num = (tmp2 & 0x0f);
                            break;
                        // The distance is two whole bytes, first byte high; it is rejected when
                        // zero or shorter than the count, and decoding stays byte-aligned.
                        case 12:
                            temp = (tmp & 0x0f) + 3;
                            if (ssize + temp > size)
                                return -1;
                            tmp = Project.ROM[adrs];
                            adrs += 1;
                            tmp2 = Project.ROM[adrs];
                            adrs += 1;
                            int offset3 = (tmp << 8 | tmp2);
                            if (ssize < offset3 || temp > offset3)
                                return -1;
                            for (i = 0; i < temp; i++)
                            {
                                stack[ssize] = stack[ssize - offset3];
                                ssize += 1;
                            }
                            break;
                        // Repeats the last output byte, then takes the low nibble as the pending
                        // command.
                        case 13:
                            if (ssize + 1 > size)
                                return -1;
                            if (ssize == 0)
                                return -1;
                            stack[ssize] = stack[ssize - 1];
                            ssize += 1;
                            repeat = true;
                            repeat_num = (tmp & 0x0f);
                            break;
                        case 14:
                            if (ssize + 2 > size)
                                return -1;
                            if (ssize < 2)
                                return -1;
                            stack[ssize] = stack[ssize - 2];
                            ssize += 1;
                            stack[ssize] = stack[ssize - 2];
                            ssize += 1;
                            repeat = true;
                            repeat_num = (tmp & 0x0f);
                            break;
                        // Writes words[low nibble + 1], one of words[1] to words[16]; both bytes
                        // are stored before ssize moves by two.
                        case 15:
                            if (ssize + 2 > size)
                                return -1;
                            temp = (tmp & 0x0f) + 1;
                            stack[ssize] = (byte)(words[temp] & 0x00ff);
                            stack[ssize + 1] = (byte)((words[temp] & 0xff00) >> 8);
                            ssize += 2;
                            break;
                    }
                }
            }
        }
    }
}
