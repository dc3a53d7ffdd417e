/*
 * Sets the session user's home room to the id the client sends, both in memory and in the users
 * table. It confirms with a reply that carries that id twice.
 */
using System;

using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class SetAsHomeRoom : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.SetHomeRoom; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint room_id = Msg.getUInt32();
            Session.User._homeRoom = room_id;
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET home_room = '" + room_id + "' WHERE id = '" + Session.User._id + "'");

            Init(Composers.HomeRoom);
            // Both values are read from the user after the assignment, so they equal room_id.
            AppendUInt32(Session.User._homeRoom);
            AppendUInt32(Session.User._homeRoom);
            Send(Session);
        }
    }
}
