/*
 * Creates a room from a caption and a model name, read in that order. The room is owned by the
 * session's username, and the reply carries the new room's id and caption.
 */
using System;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class CreateRoom : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.CreateRoom; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            string caption = Msg.getString();
            string model = Msg.getString();

            // The uint returned by getActionOutput is sent back as the new room id. A null
            // username is stored as an empty owner.
            uint id = HarmonyEnvironment.dbManager.getActionOutput<uint>("INSERT INTO rooms (caption, model_name, owner) VALUES ('" + MySqlHelper.EscapeString(caption) + "', '" + MySqlHelper.EscapeString(model) + "', '" + MySqlHelper.EscapeString(Session.User._username ?? "") + "')");

            Init(Composers.RoomCreationDone);
            AppendUInt32(id);
            AppendStringWithBreak(caption);
            Send(Session);
        }
    }
}
