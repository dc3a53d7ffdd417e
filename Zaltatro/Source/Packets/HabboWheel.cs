/*
 * Spins a wheel item in two steps, each time saving extra_data in room_items and sending the
 * item's serialized state back to the sender. The first step stores -1; the second stores a random
 * number from 0 to 9. The item is read back from the table after each update.
 */
using System;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;

namespace Zaltatro.Source.Packets
{
    class HabboWheel : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 4; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint Item_id = Msg.getUInt32();
            // The first serialized state always carries -1.
            int Data = -1;
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE room_items SET extra_data = '" + Data + "' WHERE id = '" + Item_id + "'");

            Init(402);
            RoomItem Item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM room_items WHERE id = '" + Item_id + "'"));
            Item.Serialize(Session.User._id, this);
            Send(Session);

            // Next(0, 10) excludes 10, so the result is 0 to 9. The seed is the current
            // millisecond, so there are at most 1000 possible seeds.
            int Rnd = new Random(DateTime.Now.Millisecond).Next(0, 10);
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE room_items SET extra_data = '" + Rnd + "' WHERE id = '" + Item_id + "'");

            Init(402);
            new RoomItem(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM room_items WHERE id = '" + Item_id + "'")).Serialize(Session.User._id, this);
            Send(Session);
        }
    }
}
