/*
 * Wraps a received packet as header bytes and content bytes: four length bytes then two id bytes
 * form the header. Values are decoded with separate read cursors, so header and content reads do
 * not disturb each other. Each content read advances ContentReader. getInt32, getBool and
 * getString must therefore be called in exactly the order the sender wrote the fields. Reading
 * past the end of either list throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zaltatro.Source.Messages
{
    public class ClientMessage
    {
        #region Public Fields
        public List<byte> Header = new List<byte>();
        public List<byte> Content = new List<byte>();
        #endregion

        #region Private Fields
        private int ContentReader = 0;
        private int HeaderReader = 0;
        #endregion

        public ClientMessage(byte[] LengthBytes, byte[] HeaderBytes, byte[] ContentBytes)
        {
            Header.AddRange(LengthBytes);
            Header.AddRange(HeaderBytes);
            Content.AddRange(ContentBytes);
        }

        #region Public Methods
        /// <summary>
        /// Reads from the header cursor's current position, so it must run before getHeader, which
        /// moves that cursor.
        /// </summary>
        public int getLength()
        {
            byte[] Bytes = new byte[4];

            for (int Index = 0; Index < 4; Index++)
                Bytes[Index] = Header[HeaderReader++];

            return HabboCodificación.HabboEncoding.DecodeInt32(Bytes);
        }

        public short getHeader()
        {
            byte[] Bytes = new byte[2];
            // Jumps past the four length bytes whether or not getLength ran first.
            HeaderReader = 4;

            for (int Index = 0; Index < 2; Index++)
                Bytes[Index] = Header[HeaderReader++];

            return (short)HabboCodificación.HabboEncoding.DecodeInt16(Bytes);
        }

        public int getInt32()
        {
            byte[] Bytes = new byte[4];

            for (int Index = 0; Index < 4; Index++)
                Bytes[Index] = Content[ContentReader++];

            return HabboCodificación.HabboEncoding.DecodeInt32(Bytes);
        }

        public uint getUInt32()
        {
            return (uint)getInt32();
        }

        /// <summary>
        /// Consumes one byte; only the value 1 counts as true.
        /// </summary>
        public bool getBool()
        {
            byte Value = Content[ContentReader++];
            return Value == 1;
        }

        /// <summary>
        /// A string is a two-byte length prefix followed by that many bytes, decoded with the
        /// system default encoding; a prefix of 0 yields an empty string.
        /// </summary>
        public string getString()
        {
            byte[] LengthBytes = new byte[2];
            LengthBytes[0] = Content[ContentReader++];
            LengthBytes[1] = Content[ContentReader++];

            short Length = (short)HabboCodificación.HabboEncoding.DecodeInt16(LengthBytes);
            byte[] Data = new byte[Length];

            for (int Index = 0; Index < Length; Index++)
                Data[Index] = Content[ContentReader++];

            return Encoding.Default.GetString(Data);
        }
        #endregion
    }
}
