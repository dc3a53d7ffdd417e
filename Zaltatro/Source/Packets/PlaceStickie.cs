/*
 * Puts a note from the user's wall-item inventory onto a wall of the current room. It saves the
 * room id and the wall position on the item, removes the item from the inventory, reads it back
 * and sends it serialized with the user's name.
 */
using System;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Rooms;

namespace Zaltatro.Source.Packets
{
    class PlaceStickie : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 1332; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint item_id = Msg.getUInt32();
            string wallpos = Msg.getString();

            // The item id has to be a key in getWallItems, and its row supplies the base id.
            var row = Session.User.InventoryComponent.getWallItems()[item_id];
            BaseFurniture b = new BaseFurniture().Parse((uint)row["baseid"]);
            string args = ":" + wallpos.Split(':')[1];

            // The wall string is stored as the client sent it, escaped, together with the current
            // room id.
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET roomid = '" + Session.Room.Id + "', wallpos = '" + MySqlHelper.EscapeString(wallpos) + "' WHERE id = '" + item_id + "'");
            // removeItem's result is sent to this session as a packet.
            Session.SendPacket(Session.User.InventoryComponent.removeItem(item_id));
            // The note is read back after the update, so the serialized note includes its room and
            // position.
            RoomItem item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM items WHERE id = '" + item_id + "'"));

            Init(2755);
            item.Serialize(Session.User._id, this);
            AppendStringWithBreak(Session.User._username);
            Send(Session);
        }
    }
}
