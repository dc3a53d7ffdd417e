using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace GameClient
{
    /// <summary>
    /// One whole message from the server: its header and its body (without length and header).
    /// </summary>
    public class Message
    {
        public short Header;
        public byte[] Body;
    }

    /// <summary>
    /// A TCP connection to the game server with its message framing. Both ways, big-endian:
    /// 4-byte length (2 + body length), 2-byte header, body. In a body an int is 4 bytes, a
    /// string is a 2-byte length and its UTF-8 bytes, a bool is one byte (1 or 0).
    /// Sending and receiving may happen on two different threads; Receive itself is not meant
    /// to be called from two threads at once.
    /// </summary>
    public class Connection : IDisposable
    {
        /// <summary>
        /// Once part of a message has arrived, Receive waits this long for each further piece
        /// of it, whatever its own timeout, and throws IOException when none comes.
        /// </summary>
        private const int PartialStallMs = 10000;

        /// <summary>
        /// A length field above this is taken as garbage rather than waited for.
        /// </summary>
        private const int MaxLength = 64 * 1024 * 1024;

        private readonly TcpClient Client;
        private readonly NetworkStream Stream;
        private byte[] Buffer = new byte[8192];
        private int Count;

        public Connection(string host, int port)
        {
            Client = new TcpClient();
            Client.NoDelay = true;
            Client.Connect(host, port);
            Stream = Client.GetStream();
        }

        /// <summary>
        /// True once the server has closed the connection (seen by Receive).
        /// </summary>
        public bool Closed { get; private set; }

        public static byte[] Frame(short header, params object[] values)
        {
            MemoryStream body = new MemoryStream();
            if (values != null)
            {
                foreach (object value in values)
                {
                    if (value is int)
                    {
                        WriteInt(body, (int)value);
                    }
                    else if (value is string)
                    {
                        byte[] text = Encoding.UTF8.GetBytes((string)value);
                        if (text.Length > ushort.MaxValue)
                        {
                            throw new ArgumentException("string longer than 65535 bytes");
                        }
                        body.WriteByte((byte)(text.Length >> 8));
                        body.WriteByte((byte)text.Length);
                        body.Write(text, 0, text.Length);
                    }
                    else if (value is bool)
                    {
                        body.WriteByte((bool)value ? (byte)1 : (byte)0);
                    }
                    else
                    {
                        string type = value == null ? "null" : value.GetType().Name;
                        throw new ArgumentException("cannot frame a value of type " + type + " (int, string or bool only)");
                    }
                }
            }
            MemoryStream frame = new MemoryStream();
            WriteInt(frame, 2 + (int)body.Length);
            frame.WriteByte((byte)(header >> 8));
            frame.WriteByte((byte)header);
            body.WriteTo(frame);
            return frame.ToArray();
        }

        public void Send(short header, params object[] values)
        {
            SendRaw(Frame(header, values));
        }

        public void SendRaw(byte[] bytes)
        {
            Stream.Write(bytes, 0, bytes.Length);
            Stream.Flush();
        }

        /// <summary>
        /// Reads exactly one whole message. Returns null when none has started to arrive within
        /// timeoutMs, or when the server has closed the connection between messages. A message
        /// that has started is completed even past timeoutMs; IOException when that stalls for
        /// PartialStallMs, when the connection closes in the middle of it, or on a bad length.
        /// Bytes beyond the message stay buffered for the next call.
        /// </summary>
        public Message Receive(int timeoutMs)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                Message message = TakeBuffered();
                if (message != null)
                {
                    return message;
                }
                int wait;
                if (Count > 0)
                {
                    wait = PartialStallMs;
                }
                else
                {
                    wait = timeoutMs - (int)clock.ElapsedMilliseconds;
                    if (wait < 0 || Closed)
                    {
                        return null;
                    }
                }
                if (Closed)
                {
                    throw new IOException("connection closed in the middle of a message");
                }
                if (!Client.Client.Poll(ToMicroseconds(wait), SelectMode.SelectRead))
                {
                    if (Count > 0)
                    {
                        throw new IOException("message incomplete: no more bytes within " + PartialStallMs + " ms");
                    }
                    return null;
                }
                if (Count == Buffer.Length)
                {
                    Array.Resize(ref Buffer, Buffer.Length * 2);
                }
                int read = Stream.Read(Buffer, Count, Buffer.Length - Count);
                if (read == 0)
                {
                    Closed = true;
                }
                Count += read;
            }
        }

        /// <summary>
        /// Receives until a message with this header arrives, skipping others; null on timeout.
        /// </summary>
        public Message WaitFor(short header, int timeoutMs)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                int left = Math.Max(0, timeoutMs - (int)clock.ElapsedMilliseconds);
                Message message = Receive(left);
                if (message == null)
                {
                    return null;
                }
                if (message.Header == header)
                {
                    return message;
                }
            }
        }

        public void Dispose()
        {
            Stream.Dispose();
            Client.Dispose();
        }

        private Message TakeBuffered()
        {
            if (Count < 4)
            {
                return null;
            }
            int length = (Buffer[0] << 24) | (Buffer[1] << 16) | (Buffer[2] << 8) | Buffer[3];
            if (length < 2 || length > MaxLength)
            {
                throw new IOException("bad message length " + length);
            }
            if (Count < 4 + length)
            {
                if (4 + length > Buffer.Length)
                {
                    Array.Resize(ref Buffer, 4 + length);
                }
                return null;
            }
            Message message = new Message();
            message.Header = (short)((Buffer[4] << 8) | Buffer[5]);
            message.Body = new byte[length - 2];
            Array.Copy(Buffer, 6, message.Body, 0, length - 2);
            Count -= 4 + length;
            Array.Copy(Buffer, 4 + length, Buffer, 0, Count);
            return message;
        }

        private static int ToMicroseconds(int ms)
        {
            return ms >= int.MaxValue / 1000 ? int.MaxValue : ms * 1000;
        }

        private static void WriteInt(MemoryStream stream, int value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }
    }
}
