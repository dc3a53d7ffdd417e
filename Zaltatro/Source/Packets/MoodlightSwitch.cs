/*
 * Flips the room's moodlight between enabled and disabled. It writes the moodlight's generated
 * extra data onto every dimmer item in the room, both in memory and in the items table. It then
 * sends the sender the serialized room_items row of the last dimmer processed.
 */
using System.Collections.Generic;
using System.Linq;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;

namespace Zaltatro.Source.Packets
{
    class MoodlightSwitch : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 1908; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            var Dictionary = Session.Room.Furniture;
            uint item_id = 0;
            // The flag is flipped before the loop, so GenerateExtraData already reflects the new
            // state.
            Session.Room.Moodlight.Enabled = !Session.Room.Moodlight.Enabled;
            foreach (var roomItems in Dictionary.Values.ToArray())
            {
                foreach (RoomItem item in roomItems.Where(items => items.GetBase().InteractionType == "dimmer"))
                {
                    item.Extradata = Session.Room.Moodlight.GenerateExtraData();
                    item_id = item.Id;
                    // This update passes its values as parameters instead of building them into
                    // the SQL text.
                    HarmonyEnvironment.dbManager.getOutput<System.Action>("UPDATE items SET extradata = @extradata WHERE id = @id", new MySql.Data.MySqlClient.MySqlParameter("@extradata", item.Extradata), new MySql.Data.MySqlClient.MySqlParameter("@id", item.Id));
                }
            }

            Init(402);
            // item_id holds the id of the last dimmer scanned. If the room has no dimmer it stays
            // 0, and the lookup uses id 0.
            var Item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM room_items WHERE id = '" + item_id + "'"));
            Item.Serialize(Session.User._id, this);
            Send(Session);
        }
    }
}
