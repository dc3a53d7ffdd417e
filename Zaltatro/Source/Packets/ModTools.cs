/*
 * Moderation request handlers: user details, room details, caution delivery and a room chat log
 * reply. They follow the same pattern as the other packet handlers: Id selects the incoming event,
 * and Invoke fills this ServerMessage and sends it back to the requesting session. GetUserInfo and
 * SendCaution return silently, sending nothing, unless the caller's rank is above 5. Room details
 * are parsed through RoomData.Parse, and cautions are delivered only to users whose session is
 * currently open.
 */
using System;
using System.Linq;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Database;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Configuration;
using Zaltatro.Source.Virtual;
using System.Data;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GetUserInfo : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.ModToolUserInfo; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            if (Session.User._rank <= 5) // moderation tools are for staff, the ranks above 5
                return;
            uint UID = Msg.getUInt32();
            DataRow Row = null;
            // Both rows are fetched before any check is made. A missing users row sends nothing at
            // all, while a missing user_info row falls back to zeros for the time and counter
            // fields.
            HarmonyEnvironment.dbManager.popOutput<DataRow>("SELECT * FROM users WHERE id = '" + UID + "'", out Row);
            DataRow InfoRow = null;
            HarmonyEnvironment.dbManager.popOutput<DataRow>("SELECT * FROM user_info WHERE user_id = '" + UID + "'", out InfoRow);
            if (Row == null)
                return;
            Init(Composers.UserInformation);     
            AppendUInt32(UID);
            using (DatabaseReader reader = new DatabaseReader(Row))
            {
                AppendStringWithBreak(reader.getString("username"));
                AppendStringWithBreak("");
                if (InfoRow != null)
                {
                    using (DatabaseReader InfoReader = new DatabaseReader(InfoRow))
                    {
                        // Each value is the current timestamp minus the stored one, divided by 60
                        // and passed through Cast.getCeilingInt. A difference of 150 gives 2.5
                        // before that call.
                        AppendInt32(Cast.getCeilingInt((HarmonyEnvironment.TimeStamp - InfoReader.getDouble("reg_timestamp")) / 60));
                        AppendInt32(Cast.getCeilingInt((HarmonyEnvironment.TimeStamp - InfoReader.getDouble("login_timestamp")) / 60));
                    } 
                }
                else
                {
                    AppendInt32(0);
                    AppendInt32(0);
                }
                // Online means a session keyed by this user id is present.
                AppendBool(HarmonyEnvironment.Sessions.ContainsKey(UID));
                if (InfoRow != null)
                {
                    using (DatabaseReader InfoReader = new DatabaseReader(InfoRow))
                    {
                        // The four counters are sent in this fixed order, and the else branch
                        // sends four zeros so the field count stays the same.
                        AppendInt32(InfoReader.getInt32("cfhs"));
                        AppendInt32(InfoReader.getInt32("cfhs_abusive"));
                        AppendInt32(InfoReader.getInt32("cautions"));
                        AppendInt32(InfoReader.getInt32("bans"));
                    }
                }
                else
                {
                    AppendInt32(0);
                    AppendInt32(0);
                    AppendInt32(0);
                    AppendInt32(0);
                }
                AppendStringWithBreak(reader.getString("motto"));
                AppendInt32(0); 
                AppendInt32(0);
                AppendStringWithBreak(reader.getString("mail"));
            }
            Send(Session);
        }
    }

    class RoomInfo : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.ModToolRoomInfo; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            uint Id = Msg.getUInt32();
            // An unknown room id ends the handler without any reply.
            var Room = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM rooms WHERE id = '" + Id + "'");
            if (Room == null)
                return;
            var _Room = RoomData.Parse(Room);
            Init(Composers.RoomInformation);
            AppendUInt32(Id);
            AppendInt32(0);
            AppendBool(false);
            // The owner's numeric id is found by a second query on the room's owner name, which is
            // escaped before being placed in the SQL text.
            AppendUInt32(HarmonyEnvironment.dbManager.getOutput<uint>("SELECT id FROM users WHERE username = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(_Room.Owner ?? "") + "'"));
            AppendStringWithBreak(_Room.Owner);
            AppendBool(true);
            AppendStringWithBreak(_Room.Caption);
            AppendStringWithBreak(_Room.Description);
            // The tag count is written before the tags so the client knows how many strings
            // follow.
            AppendInt32(_Room.Tags.Count());
            foreach (var Tag in _Room.Tags)
                AppendStringWithBreak(Tag);
            AppendBool(false);
            Send(Session);
        }
    }

    class SendCaution : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.ModToolSendCaution; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            if (Session.User._rank <= 5)
                return;
            uint ID = Msg.getUInt32();
            string Author = Msg.getString();
            string Report = Msg.getString();

            // A caution is delivered only when the target has an open session. Otherwise nothing
            // is sent and the moderator gets no reply.
            if (HarmonyEnvironment.Sessions.ContainsKey(ID))
            {
                HarmonyEnvironment.Sessions[ID].sendAlert(Author, "");
            }
        }
    }

    class RoomChatlog : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.ModToolRoomChatlog; } }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // The room id is read before the chat id, but only the chat id is written into the
            // reply.
            int room_id = Msg.getInt32();
            int chat_id = Msg.getInt32();
            Init(Composers.RoomChatlogs);
            AppendBool(false);
            AppendInt32(chat_id);
            AppendStringWithBreak("hi");
            AppendInt32(1);
            int h = (default(System.DateTime).TimeOfDay.Milliseconds+60000);
            var dates = new DateTime(h);
            string times = HarmonyEnvironment.ChatlogDecoder(dates.Hour, dates.Minute);
            AppendInt32(0);
            AppendInt32(22);
            AppendStringWithBreak("hi");
            AppendStringWithBreak("hi");
            Send(Session);
        }
    }
}
