/*
 * Stores a new motto on the session user and in the users table, then sends two user-update
 * messages. The first carries -1 as the user id and goes only to the sender. The second carries
 * the user's real id and goes to the whole room, or only to the sender when the session has no
 * room.
 */
using System;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Users;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class ChangeMotto : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 3166; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            string motto = Msg.getString();
            // The in-memory user is changed before the database write, so the messages below
            // already use the new value.
            Session.User._motto = motto;
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET motto = '" + MySqlHelper.EscapeString(motto) + "' WHERE id = '" + Session.User._id + "'");

            // This first update reaches only this session and uses -1 in place of an id.
            Init(Composers.RoomUpdateUser);
            AppendInt32(-1);
            AppendStringWithBreak(Session.User._look);
            AppendStringWithBreak(Session.User._gender);
            AppendStringWithBreak(motto);
            AppendInt32(0);
            Send(Session);

            // Both messages are written into this same object, so the first must be sent before
            // the second Init starts rebuilding it.
            Init(Composers.RoomUpdateUser);
            AppendUInt32(Session.User._id);
            AppendStringWithBreak(Session.User._look);
            AppendStringWithBreak(Session.User._gender);
            AppendStringWithBreak(motto);
            AppendInt32(0);
            if (Session.Room != null)
                Session.Room.SendToRoom(this);
            else
                Send(Session);
        }
    }
}
