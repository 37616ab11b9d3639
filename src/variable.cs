/*
 * Decodes values from raw PLC byte buffers, reading multi-byte values most significant byte first.
 */
using System;
using System.Text;

namespace ConnexionAPIWEB
{
    public class variable
    {
        public static bool GetBool(byte[] tabbuffer, int nBytePos, int nbitPos)
        {

            // Bit 0 is the lowest bit; for byte 0x05, bits 0 and 2 are true.
            return (tabbuffer[nBytePos] & (1 << nbitPos)) != 0;


        }

        public static int GetDint(byte[] tabbuffer, int nposition)
        {
            // Bytes 00 00 01 02 give 258; FF FF FF FF gives -1, since the first byte lands in the
            // sign bit.
            int result = tabbuffer[nposition];
            result <<= 8;
            result += tabbuffer[nposition + 1] & 0xff;
            result <<= 8;
            result += tabbuffer[nposition + 2] & 0xff;
            result <<= 8;
            result += tabbuffer[nposition + 3] & 0xff;
            return result;
        }

        public static int GetInt(byte[] tabbuffer, int nposition)
        {
            // No sign extension: 01 02 gives 258 and FF FF gives 65535.
            int result = tabbuffer[nposition];
            result <<= 8;
            result += tabbuffer[nposition + 1] & 0xff;
            return result;
        }

        public static float GetReal(byte[] Buffer, int Pos)
        {
            // The bits are rebuilt as an int and then reinterpreted as an IEEE float in machine
            // order, so 3F 80 00 00 gives 1.0.
            int intvalue = variable.GetDint(Buffer, Pos);
            byte[] data = BitConverter.GetBytes(intvalue);
            return BitConverter.ToSingle(data, 0);
        }

        public static byte GetByte(byte[] buffer, int pos)
        {
            return buffer[pos];
        }

    }

    }
