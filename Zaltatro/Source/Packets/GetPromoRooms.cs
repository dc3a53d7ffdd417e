/*
 * Lists the rooms the navigator manager returns for the session user's username, in message 241.
 * The reply starts with false and the room count, then gives each room's id, its caption and a
 * false flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltatro.Source.Database;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
    class GetPromoRooms : ServerMessage, IMessageEvent
    {
        public int Id { get { return 2832; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Rooms are matched by username, not by user id.
            List<RoomData> rooms = HarmonyEnvironment.Game.NavigatorManager.GetRoomListByOwner(Session.User._username);

            Init(241);
            AppendBool(false);
            AppendInt32(rooms.Count());
            foreach (RoomData data in rooms)
            {
                AppendUInt32(data.Id);
                AppendStringWithBreak(data.Caption);
                AppendBool(false);
            }
            Send(Session);
        }
    }
}
