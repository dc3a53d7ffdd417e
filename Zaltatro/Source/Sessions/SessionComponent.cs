/*
 * Keeps one client connection. A background thread, started by the constructor, reads the socket
 * until it closes or fails and adds the bytes to a buffer, deciphering them with RC4 once
 * Crypto.Rc4 exists. HandleBuffer then cuts whole frames off the front of the buffer and passes
 * each one, with the session itself, to HarmonyEnvironment.getMessageEvent, whose handlers may set
 * Crypto, User and Room along the way. When reading stops, Disconnect closes the client and drops
 * the session from the shared Sessions and Rooms tables. Writes from any thread go through Write
 * under a single lock.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using HabboCodificación;
using HabboEvents;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Virtual;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Users.Emblems;

namespace Zaltatro.Source.Sessions
{
    /// <summary>
    /// One client connection. It reads its socket on a thread of its own, cuts the stream into
    /// messages and hands each to the message registry.
    /// </summary>
    public class SessionComponent
    {
        #region Public Fields
        public int Id;
        public VirtualUser User;
        public HabboCrypto Crypto;
        public EmblemManager EmblemManager;
        public RoomData Room;
        public RoomUser RoomUser;
        public uint QuestId;
        public bool IsSpectator;
        public List<uint> VotedRooms = new List<uint>();
        #endregion

        #region Private Fields
        private TcpClient Client;
        private NetworkStream Stream;
        /// <summary>
        /// Received bytes that do not yet make a whole frame, deciphered when RC4 is on; only Read
        /// and HandleBuffer, on the read thread, touch it after construction.
        /// </summary>
        private List<byte> Buffer = new List<byte>();
        private readonly object WriteLock = new object();
        #endregion

        public SessionComponent(int Id, TcpClient Client)
        {
            this.Id = Id;
            this.Client = Client;
            this.Stream = Client.GetStream();

            // Reading starts before the constructor returns, so messages can be handled before the
            // caller has stored the session; as a background thread it does not keep the process
            // alive.
            Thread ReadThread = new Thread(Read);
            ReadThread.IsBackground = true;
            ReadThread.Start();
        }

        #region Private Methods
        private void Read()
        {
            byte[] Data = new byte[4096];
            try
            {
                int Length;
                while ((Length = Stream.Read(Data, 0, Data.Length)) > 0)
                {
                    // The copy holds exactly the Length bytes just read, so deciphering never sees
                    // stale bytes left from an earlier, longer read.
                    byte[] Received = new byte[Length];
                    Array.Copy(Data, Received, Length);
                    Buffer.AddRange(Crypto != null && Crypto.Rc4 != null ? Crypto.Rc4.Decipher(Received) : Received);
                    HandleBuffer();
                }
            }
            catch (Exception)
            {
            }
            // Reached when the peer closes the connection (Read returns 0) or when any exception
            // ends the loop.
            Disconnect();
        }

        private void HandleBuffer()
        {
            while (Buffer.Count >= 6)
            {
                // The 4-byte length counts the 2-byte header plus the body. For example, Length 10
                // needs 14 buffered bytes and gives an 8-byte body; the loop's 6-byte minimum
                // makes sure the length and header are both present.
                int Length = HabboEncoding.DecodeInt32(Buffer.GetRange(0, 4).ToArray());
                if (Buffer.Count < 4 + Length)
                    return;

                ClientMessage Message = new ClientMessage(Buffer.GetRange(0, 4).ToArray(), Buffer.GetRange(4, 2).ToArray(), Buffer.GetRange(6, Length - 2).ToArray());
                Buffer.RemoveRange(0, 4 + Length);

                // Taken before the handler runs, so it records whether this message arrived plain
                // even if the handler turns RC4 on.
                bool Plain = Crypto == null || Crypto.Rc4 == null;
                try
                {
                    HarmonyEnvironment.getMessageEvent.Handle(this, Message);
                }
                catch (Exception e)
                {
                    Logging.PrintLog("[{0}] Message {1} failed: {2}", ConsoleColor.Red, Id, Message.getHeader(), e);
                }

                // Bytes that came after the message that keyed RC4 were read as plain text.
                if (Plain && Crypto != null && Crypto.Rc4 != null)
                    Buffer = new List<byte>(Crypto.Rc4.Decipher(Buffer.ToArray()));
            }
        }

        /// <summary>
        /// The text formatted with its arguments; without arguments it stays as it is.
        /// </summary>
        private static string Format(string Text, object[] Args)
        {
            // Without arguments the text skips string.Format, so braces in it, such as a literal
            // {0}, are sent unchanged instead of throwing.
            return Args.Length > 0 ? string.Format(Text, Args) : Text;
        }

        private void Disconnect()
        {
            Client.Close();

            if (User != null)
            {
                SessionComponent Session;
                // The entry is removed only when it is this session, so a newer session stored
                // under the same user id stays registered.
                if (HarmonyEnvironment.Sessions.TryGetValue(User._id, out Session) && Session == this)
                    HarmonyEnvironment.Sessions.Remove(User._id);
            }

            if (Room != null && HarmonyEnvironment.Rooms.ContainsKey(Room.Id))
                HarmonyEnvironment.Rooms[Room.Id].Remove(this);
        }
        #endregion

        #region Public Methods
        public void Write(byte[] Data)
        {
            try
            {
                // The lock keeps frames from concurrent callers whole on the stream; a failing
                // write is dropped silently.
                lock (WriteLock)
                {
                    Stream.Write(Data, 0, Data.Length);
                }
            }
            catch (Exception)
            {
            }
        }

        public void SendPacket(ServerMessage Message)
        {
            Write(Message.ToByteArray());
        }

        public void sendAlert(string Text, string Link = "", params object[] Args)
        {
            ServerMessage Message = new ServerMessage(Composers.Alert);
            Message.AppendStringWithBreak(Format(Text, Args));
            Message.AppendStringWithBreak(Link);
            SendPacket(Message);
        }

        public void sendBroadcast(string Text, params object[] Args)
        {
            ServerMessage Message = new ServerMessage(Composers.MessageOfTheDay);
            Message.AppendInt32(1);
            Message.AppendStringWithBreak(Format(Text, Args));
            SendPacket(Message);
        }
        #endregion
    }
}
