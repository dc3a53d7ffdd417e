using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using HabboCodificación;

namespace GameClient
{
    /// <summary>
    /// One whole message from the server: its header and its body.
    /// </summary>
    public class Message
    {
        public short Header;
        public byte[] Body;
    }

    /// <summary>
    /// A connection to the game server with its message framing. Both ways, big-endian: 4-byte
    /// length (2 + body length), 2-byte header, body. In a body an int is 4 bytes, a string a
    /// 2-byte length and its UTF-8 bytes, a bool one byte (1 or 0).
    /// </summary>
    public class Connection : IDisposable
    {
        private readonly TcpClient Client;
        private readonly NetworkStream Stream;
        private readonly List<byte> Buffer = new List<byte>();

        public Connection(string host, int port)
        {
            Client = new TcpClient(host, port);
            Client.NoDelay = true;
            Stream = Client.GetStream();
        }

        /// <summary>
        /// True once the server has closed the connection.
        /// </summary>
        public bool Closed { get; private set; }

        public static byte[] Frame(short header, params object[] values)
        {
            List<byte> body = new List<byte>();
            foreach (object value in values)
            {
                if (value is int)
                {
                    body.AddRange(HabboEncoding.EncodeInt32((int)value));
                }
                else if (value is string)
                {
                    byte[] text = Encoding.UTF8.GetBytes((string)value);
                    body.AddRange(HabboEncoding.EncodeInt16((short)text.Length));
                    body.AddRange(text);
                }
                else if (value is bool)
                {
                    body.Add((bool)value ? (byte)1 : (byte)0);
                }
                else
                {
                    throw new ArgumentException("an int, a string or a bool, not " + value);
                }
            }
            List<byte> frame = new List<byte>(HabboEncoding.EncodeInt32(2 + body.Count));
            frame.AddRange(HabboEncoding.EncodeInt16(header));
            frame.AddRange(body);
            return frame.ToArray();
        }

        public void Send(short header, params object[] values)
        {
            SendRaw(Frame(header, values));
        }

        public void SendRaw(byte[] bytes)
        {
            Stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// One whole message, or null when none has come within timeoutMs or the server has
        /// closed. Bytes beyond the message stay for the next call.
        /// </summary>
        public Message Receive(int timeoutMs)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                if (Buffer.Count >= 6)
                {
                    int length = HabboEncoding.DecodeInt32(Buffer.GetRange(0, 4).ToArray());
                    if (Buffer.Count >= 4 + length)
                    {
                        Message message = new Message { Header = (short)HabboEncoding.DecodeInt16(Buffer.GetRange(4, 2).ToArray()), Body = Buffer.GetRange(6, length - 2).ToArray() };
                        Buffer.RemoveRange(0, 4 + length);
                        return message;
                    }
                }

                int wait = timeoutMs - (int)clock.ElapsedMilliseconds;
                if (Closed || wait < 0 || !Client.Client.Poll(wait * 1000, SelectMode.SelectRead))
                {
                    return null;
                }
                byte[] read = new byte[8192];
                int count = Stream.Read(read, 0, read.Length);
                Closed = count == 0;
                Buffer.AddRange(new ArraySegment<byte>(read, 0, count));
            }
        }

        /// <summary>
        /// Receives until a message with this header arrives, skipping others; null on timeout.
        /// </summary>
        public Message WaitFor(short header, int timeoutMs)
        {
            Stopwatch clock = Stopwatch.StartNew();
            Message message;
            do
            {
                message = Receive(Math.Max(0, timeoutMs - (int)clock.ElapsedMilliseconds));
            }
            while (message != null && message.Header != header);
            return message;
        }

        public void Dispose()
        {
            Client.Dispose();
        }
    }
}
