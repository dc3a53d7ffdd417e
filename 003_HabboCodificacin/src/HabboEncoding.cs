using System;

namespace HabboCodificación
{
    public static class HabboEncoding
    {
        public static int DecodeInt32(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (bytes.Length < 4)
            {
                throw new ArgumentException("At least 4 bytes are required.", "bytes");
            }
            return (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
        }

        public static int DecodeInt16(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }
            if (bytes.Length < 2)
            {
                throw new ArgumentException("At least 2 bytes are required.", "bytes");
            }
            return (bytes[0] << 8) | bytes[1];
        }

        public static int DecodeInt32(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            if (s.Length < 4)
            {
                throw new ArgumentException("At least 4 characters are required.", "s");
            }
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                bytes[i] = (byte)(s[i] & 0xFF);
            }
            return DecodeInt32(bytes);
        }

        public static byte[] EncodeInt32(int value)
        {
            byte[] buffer = new byte[4];
            buffer[0] = (byte)(value >> 24);
            buffer[1] = (byte)(value >> 16);
            buffer[2] = (byte)(value >> 8);
            buffer[3] = (byte)value;
            return buffer;
        }

        public static byte[] EncodeInt16(short value)
        {
            byte[] buffer = new byte[2];
            buffer[0] = (byte)(value >> 8);
            buffer[1] = (byte)value;
            return buffer;
        }
    }
}
