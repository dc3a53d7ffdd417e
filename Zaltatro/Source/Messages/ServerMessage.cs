/*
 * Builds an outgoing message in Body and frames it in ToByteArray: a 4-byte length covering header
 * and body, the 2-byte header, then the body. Init resets header and body, so one instance can
 * carry one reply after another.
 */
using System;
using System.Collections.Generic;
using System.Text;
using HabboCodificación;

namespace Zaltatro.Source.Messages
{
    /// <summary>
    /// A message to the client: 4-byte length, 2-byte header, body, big-endian, the form
    /// ClientMessage reads. Every handler builds its replies on itself through Init and Append.
    /// </summary>
    public class ServerMessage
    {
        #region Private Fields
        private int Header;
        private List<byte> Body = new List<byte>();
        #endregion

        public ServerMessage()
        {
        }

        public ServerMessage(int Header)
        {
            Init(Header);
        }

        #region Public Methods
        public void Init(int Header)
        {
            this.Header = Header;
            // Drops any body left from the previous message.
            this.Body = new List<byte>();
        }

        public void AppendInt32(int Value)
        {
            Body.AddRange(HabboEncoding.EncodeInt32(Value));
        }

        public void AppendUInt32(uint Value)
        {
            // The cast keeps the bits: 4294967295 goes out as FF FF FF FF.
            AppendInt32((int)Value);
        }

        public void AppendBool(bool Value)
        {
            Body.Add(Value ? (byte)1 : (byte)0);
        }

        public void AppendStringWithBreak(string Value)
        {
            // The length counts UTF-8 bytes, not characters: "é" writes 00 02 C3 A9. Null goes out
            // as an empty string.
            byte[] Bytes = Encoding.UTF8.GetBytes(Value ?? "");
            Body.AddRange(HabboEncoding.EncodeInt16((short)Bytes.Length));
            Body.AddRange(Bytes);
        }

        public byte[] ToByteArray()
        {
            List<byte> Bytes = new List<byte>();
            // The 2 counts the header: a 10-byte body writes a length of 12.
            Bytes.AddRange(HabboEncoding.EncodeInt32(Body.Count + 2));
            Bytes.AddRange(HabboEncoding.EncodeInt16((short)Header));
            Bytes.AddRange(Body);
            return Bytes.ToArray();
        }

        public void Send(Sessions.SessionComponent Session)
        {
            Session.Write(ToByteArray());
        }
        #endregion
    }
}
