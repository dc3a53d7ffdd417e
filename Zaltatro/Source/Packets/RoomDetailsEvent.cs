/*
 * Handles the mod-tool room info request by reading a room id from the incoming message, loading
 * that room's row from the database and replying to the requesting session with a room information
 * message. The room stores its owner by name, so a second query looks up the owner's user id by
 * username. An unknown room id sends nothing.
 */
using System;
using System.Linq;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;
using MySql.Data.MySqlClient;
using HabboEvents;


namespace Zaltatro.Source.Packets
{
    class RoomDetailsEvent : ServerMessage
    {
        public int Id { get { return Events.ModToolRoomInfo; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            uint RoomId = Msg.getUInt32();

            System.Data.DataRow dRow = HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM rooms WHERE id = '" + RoomId + "'");

            if (dRow == null)
                return;

            RoomData Room = RoomData.Parse(dRow);

            Init(Composers.RoomInformation);

            AppendUInt32(RoomId);
            AppendInt32(0);
            AppendBool(false);
            AppendUInt32(HarmonyEnvironment.dbManager.getOutput<uint>("SELECT id FROM users WHERE username = '" + MySqlHelper.EscapeString(Room.Owner ?? string.Empty) + "'"));          // owner id
            AppendStringWithBreak(Room.Owner);
            AppendBool(true);
            AppendStringWithBreak(Room.Caption);
            AppendStringWithBreak(Room.Description);
            // The tag count is written before the tags so the reader knows how many strings
            // follow.
            AppendInt32(Room.Tags.Count());
            foreach (string Tag in Room.Tags)
                AppendStringWithBreak(Tag);
            AppendBool(false);
            Send(Session);
        }
    }
}
