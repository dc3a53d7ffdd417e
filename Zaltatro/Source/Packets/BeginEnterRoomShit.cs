/*
 * Handles a room entry request: leaves any current room, resolves the target room and checks its
 * password. It then sends the setup packets in order: init, init data, decorations, user level,
 * ownership for owners, and score. Heightmaps are sent directly from here only when the room is
 * the user's home room.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;
using System;
using System.Collections.Generic;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    internal class BeginEnterRoomShit : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.BeginEnterRoom; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            uint room_id = Msg.getUInt32();
            string pw = Msg.getString();
            int rating = Msg.getInt32();

            // The session is removed from its previous room before Session.Room is overwritten;
            // otherwise the old room would keep listing it.
            if (Session.Room != null && HarmonyEnvironment.Rooms.ContainsKey(Session.Room.Id)) { HarmonyEnvironment.Rooms[Session.Room.Id].Remove(Session); }

            Session.Room = HarmonyEnvironment.Game.NavigatorManager.GetRoomsById(room_id);

            // An unknown id leaves Session.Room null and sends no reply.
            if (Session.Room == null) return;

            // Owners skip the password check; a wrong password clears Session.Room, so the user
            // ends up in no room.
            if (Session.Room.RoomState == RoomState.PASSWORD && pw != Session.Room.Password && Session.Room.Owner != Session.User._username)
            {
                Session.Room = null;
                return;
            }

            Init(Composers.RoomInit);
            Send(Session);

            Init(Composers.RoomInitData);
            AppendStringWithBreak(Session.Room.ModelName);
            AppendUInt32(Session.Room.Id);

            Send(Session);

            // "0.0" means no custom wallpaper and no packet is sent. Floor follows the same rule,
            // while landscape is always sent.
            if (Session.Room.Wallpaper != "0.0")
            {
                Init(Composers.RoomDecoration);
                AppendStringWithBreak("wallpaper");
                AppendStringWithBreak(Session.Room.Wallpaper);

                Send(Session);
            }

            if (Session.Room.Floor != "0.0")
            {
                Init(Composers.RoomDecoration);
                AppendStringWithBreak("floor");
                AppendStringWithBreak(Session.Room.Floor);

                Send(Session);
            }

            Init(Composers.RoomDecoration);
            AppendStringWithBreak("landscape");
            AppendStringWithBreak(Session.Room.Landscape);
            Send(Session);

            Init(Composers.RoomUserLevel);
            // The owner gets level 4, and everyone else gets 0.
            AppendInt32(Session.Room.Owner == Session.User._username ? 4 : 0);
            Send(Session);

            if (Session.Room.Owner == Session.User._username)
            {
                Init(Composers.RoomOwnership);
                Send(Session);
            }

            Init(Composers.RoomScore);
            AppendInt32(Session.Room.Score);
            // True when the user may still vote; false for the owner and for rooms already in
            // VotedRooms.
            AppendBool(!(Session.Room.Owner == Session.User._username || Session.VotedRooms.Contains(Session.Room.Id)));
            Send(Session);

            // Msg has already been fully read here; GetModelData does not read from it.
            if(Session.Room.Id == Session.User._homeRoom)
             new GetModelData().Invoke(Session, Msg);
        }
    }
}
