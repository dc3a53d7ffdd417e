namespace HabboCodificación
{
    /// <summary>
    /// The numbers of the messages, big-endian.
    /// </summary>
    public static class HabboEncoding
    {
        public static int DecodeInt32(byte[] bytes)
        {
            return (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
        }

        public static int DecodeInt16(byte[] bytes)
        {
            return (bytes[0] << 8) | bytes[1];
        }

        /// <summary>
        /// The first four characters of the text, a character a byte.
        /// </summary>
        public static int DecodeInt32(string s)
        {
            return DecodeInt32(new byte[] { (byte)s[0], (byte)s[1], (byte)s[2], (byte)s[3] });
        }

        public static byte[] EncodeInt32(int value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        public static byte[] EncodeInt16(short value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }
    }
}
