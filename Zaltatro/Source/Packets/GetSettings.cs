/*
 * Looks up a room through the navigator manager by the id the client sends and writes its settings
 * into one reply. The reply carries caption, description, state, category, user limit, tags, pet
 * and walkthrough flags, the hidewall flag and both thicknesses, followed by fixed trailing
 * values.
 */
using System;
using System.Linq;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GetSettings : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.RoomSettings; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            RoomData Room = HarmonyEnvironment.Game.NavigatorManager.GetRoomsById(Msg.getUInt32());

            Init(Composers.GetSettings);
            AppendUInt32(Room.Id);
            AppendStringWithBreak(Room.Caption);
            AppendStringWithBreak(Room.Description);
            // RoomState is sent as its underlying integer value.
            AppendInt32((int)Room.RoomState);
            AppendInt32(Room.Category);
            AppendInt32(Room.UsersMax);
            AppendInt32(50);
            // The tag count precedes the tag strings, so the client reads exactly that many
            // strings next.
            AppendInt32(Room.Tags.Count());

            foreach (string Tag in Room.Tags) { AppendStringWithBreak(Tag); }

            AppendInt32(1);
            // Each boolean setting is sent as an integer, 1 for true and 0 for false.
            AppendInt32(Room.AllowPets ? 1 : 0);
            AppendInt32(Room.AllowPetsEat ? 1 : 0);
            AppendInt32(Room.AllowWalkthrough ? 1 : 0);
            AppendInt32(Room.AllowHidewall ? 1 : 0);
            AppendInt32(Room.WallThickness);
            AppendInt32(Room.FloorThickness);
            AppendInt32(2);
            AppendInt32(1);
            AppendInt32(2);
            Send(Session);
        }
    }
}
