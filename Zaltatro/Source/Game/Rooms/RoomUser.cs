/*
 * An avatar inside a room. It is created at the room model's door position and builds the packets
 * for its status, chat, idle state and user-list entry. Chat sends text starting with ":" to the
 * chat command handler first. Otherwise it either whispers to one online session or broadcasts
 * talk and shout to the room with an emotion code. Serialize queries the user's current group
 * membership on each call.
 */
using System;
using Zaltatro.Source.Core;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Virtual;
using Zaltatro.Source.Sessions;
using System.Data;
using MySql.Data.MySqlClient;
using HabboEvents;

namespace Zaltatro.Source.Game.Rooms
{
    public class RoomUser
    {
        public SessionComponent Session;
        public int X, Y;
        /// <summary>
        /// Height is kept as text because it is written with AppendStringWithBreak wherever it is
        /// sent.
        /// </summary>
        public string Z;
        public int Direction;
        public string Status;

        public int GoalX;
        public int GoalY;
        private VirtualUser user;

        /// <summary>
        /// Needs Session.Room and its Model set already. The user object is captured here and later
        /// read by Serialize.
        /// </summary>
        public RoomUser(SessionComponent Session)
        {
            this.Session = Session;
            this.X = Session.Room.Model.DoorX;
            this.Y = Session.Room.Model.DoorY;
            this.Z = Session.Room.Model.DoorZ.ToString();
            this.Direction = Session.Room.Model.DoorRot;
            this.Status = "";
            this.user = Session.User;
        }

        /// <summary>
        /// Sends the update to everyone in the room. The leading 1 is the count of the single entry
        /// that follows.
        /// </summary>
        public void SerializeStatus(string Status)
        {
            // Position and direction come from Session.RoomUser, not from this instance. Direction
            // fills two consecutive slots. The Status argument is what gets sent, and the Status
            // field is left unchanged.
            var Message = new ServerMessage();

            Message.Init(Composers.RoomUserState);
            Message.AppendUInt32(1);
            Message.AppendUInt32(Session.User._id);
            Message.AppendInt32(Session.RoomUser.X);
            Message.AppendInt32(Session.RoomUser.Y);
            Message.AppendStringWithBreak(Session.RoomUser.Z);
            Message.AppendInt32(Session.RoomUser.Direction);
            Message.AppendInt32(Session.RoomUser.Direction);
            Message.AppendStringWithBreak(Status);

            Session.Room.SendToRoom(Message);
        }

        public bool RequestWalk = false;
        private bool isWalking = false;
        public bool IsWalking
        {
            get { return isWalking; }
            set { isWalking = value; }
        }

        public bool CompleteWalk = true;
        /// <summary>
        /// Send a Chat message
        /// </summary>
        /// <param name="color">The color of the text</param>
        /// <param name="Talk">The text</param>
        /// <param name="Type">The type of chat</param>
        public void Chat(int color, string Talk, ChatType Type)
        {
            // Runs before any check, so even a rejected chat or a handled command broadcasts the
            // not-idle update.
            UnIdle();

            // Each chat type maps to its packet header. A type outside the three leaves 0, which
            // triggers the alert and ends the call.
            short Header = 0;
            if (Type == ChatType.TALK)
                Header = 616;
            else if (Type == ChatType.SHOUT)
                Header = 675;
            else if (Type == ChatType.WHISPER)
                Header = 3486;

            if (Header == 0)
            {
                Session.sendAlert("Wrong chat type, are you a haxx0r or you didn't update the fucking headers? XD");
                return;
            }

            // A handler result of true consumes the text. False falls through, so an unrecognised
            // ":" command is sent as normal chat.
            if (Talk.StartsWith(":"))
            {
                if (HarmonyEnvironment.getChatCommands.Handle(Talk, Session) == true)
                {
                    return;
                }
            }

            var Chat = new ServerMessage(Header);

            if (Type == ChatType.WHISPER)
            {
                // Whisper text is read as a username followed by the message. The first word names
                // the recipient and all that follows it is sent.
                string[] Data = Talk.Split(' ');
                // For example, "bob hi there" gives username "bob" and Text "hi there". Text with
                // no space gives an empty Text.
                string username = Data[0];
                string Text = string.Join(" ", Data, 1, Data.Length - 1);

                // A result of 0 is treated as no such user. An existing user without an open
                // session gets the same alert.
                uint UserId = HarmonyEnvironment.dbManager.getOutput<uint>("SELECT id FROM users WHERE username = '" + MySqlHelper.EscapeString(username) + "'");
                if (UserId == 0 || !HarmonyEnvironment.Sessions.ContainsKey(UserId))
                {
                    Session.sendAlert("Sorry, this user is offline or doesnt exist");
                    return;
                }

                Chat.AppendUInt32(Session.User._id);
                Chat.AppendStringWithBreak(Text);
                // Whispers carry 0 in the slot where talk and shout carry the emotion code. The
                // packet goes only to the recipient's session, not to the sender.
                Chat.AppendInt32(0);
                Chat.AppendInt32(color);
                Chat.AppendInt32(0);
                Chat.AppendInt32(-1);
                HarmonyEnvironment.Sessions[UserId].SendPacket(Chat);
            }
            else
            {
                Chat.AppendUInt32(Session.User._id);
                Chat.AppendStringWithBreak(Talk);
                // Emotion code from ChatEmotion, 0 when the text has no emoticon.
                Chat.AppendInt32(ChatEmotion.getEmotionNumber(Talk));
                Chat.AppendInt32(color);
                Chat.AppendInt32(0);
                Chat.AppendInt32(-1);
                Session.Room.SendToRoom(Chat);
            }
        }

        public void UnIdle()
        {
            ServerMessage Message = new ServerMessage(Composers.Idle);
            Message.AppendUInt32(Session.User._id);
            Message.AppendBool(false);
            Session.Room.SendToRoom(Message);
        }

        /// <summary>
        /// Writes the avatar's entry for the room user list, at its current X, Y and Z.
        /// </summary>
        public void Serialize(ServerMessage message)
        {
            // At most one membership marked current is read. Its groupid then selects the group's
            // details.
            DataTable group = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM groups_memberships WHERE is_current = '1' AND userid = '" + Session.User._id + "' LIMIT 1");
            DataTable groupDetails = null;

            if (group.Rows.Count > 0)
                groupDetails = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM groups_details WHERE id = '" + (int)group.Rows[0]["groupid"] + "'");

            // Fields come from the user captured in the constructor. The id is written twice, in
            // two separate slots.
            message.AppendUInt32(user._id);
            message.AppendStringWithBreak(user._username);
            message.AppendStringWithBreak(user._motto);
            message.AppendStringWithBreak(user._look);
            message.AppendUInt32(user._id);
            message.AppendInt32(X);
            message.AppendInt32(Y);
            message.AppendStringWithBreak(Z);
            message.AppendInt32(0);
            message.AppendInt32(1);
            message.AppendStringWithBreak(user._gender);
            // With a current group, this writes the group id, 1, name and badge. Without one, it
            // writes 0, -1 and two empty strings.
            message.AppendInt32((group.Rows.Count > 0 ? (int)groupDetails.Rows[0]["id"] : 0));
            message.AppendInt32((group.Rows.Count > 0 ? 1 : -1));
            message.AppendStringWithBreak((group.Rows.Count > 0 ? groupDetails.Rows[0]["name"].ToString() : ""));
            message.AppendStringWithBreak((group.Rows.Count > 0 ? groupDetails.Rows[0]["badge"].ToString() : ""));
            message.AppendInt32(0);
        }

        /// <summary>
        /// Writes the current position and status.
        /// </summary>
        public void SerializeState(ServerMessage message)
        {
            // Same layout as the body of SerializeStatus, but the status text comes from this
            // user's Status field.
            message.AppendUInt32(Session.User._id);
            message.AppendInt32(Session.RoomUser.X);
            message.AppendInt32(Session.RoomUser.Y);
            message.AppendStringWithBreak(Session.RoomUser.Z);
            message.AppendInt32(Session.RoomUser.Direction);
            message.AppendInt32(Session.RoomUser.Direction);
            message.AppendStringWithBreak(Session.RoomUser.Status);
        }
    }
}
