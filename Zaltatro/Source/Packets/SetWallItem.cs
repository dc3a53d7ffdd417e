/*
 * Places an inventory item into the session's current room from a space-separated string whose
 * first token is the item id and whose next three tokens are x, y and rotation. The item must
 * exist both in user_items and in the user's in-memory inventory, otherwise nothing happens. It
 * then inserts a room_items row at height 0, removes the item from the inventory component, sends
 * a placement message, deletes the user_items row and sends an inventory update. A second token
 * starting with a colon takes no action.
 */
using System;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Furniture;
using MySql.Data.MySqlClient;
using HabboEvents;


namespace Zaltatro.Source.Packets
{
    class SetWallItem : ServerMessage
    {
        public int Id { get { return Events.PlaceItem; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            string Data = Msg.getString();
            string[] Parts = Data.Split(' ');
            uint ItemId = uint.Parse(Parts[0]);
            string wall = Parts[1];
            if (wall.StartsWith(":")) {
                
            }
            else
            {
                System.Data.DataRow dRow = HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM user_items WHERE id = '" + ItemId + "'");
                if (dRow == null || !Session.User.InventoryComponent.getItems().ContainsKey(ItemId))
                    return;
                BaseFurniture Furni = new BaseFurniture().Parse((uint)dRow["base_item"]);
                int x = int.Parse(Parts[1]);
                int y = int.Parse(Parts[2]);
                int rot = int.Parse(Parts[3]);
                HarmonyEnvironment.dbManager.getOutput<Action>("INSERT INTO room_items (id,room_id,base_item,extra_data,x,y,z,rot) VALUES ('" + ItemId + "', '" + Session.Room.Id + "', '" + (uint)dRow["base_item"] + "', '" + MySqlHelper.EscapeString(dRow["extra_data"].ToString()) + "', '" + x + "', '" + y + "', '0', '" + rot + "')");
                Session.User.InventoryComponent.removeItem(ItemId);

                Init(Composers.PlaceItem);
                AppendUInt32(ItemId);
                AppendInt32(Furni.SpriteId);
                AppendInt32(x);
                AppendInt32(y);
                AppendInt32(rot);
                AppendStringWithBreak("0.0");
                AppendInt32(0);
                AppendInt32(0);
                AppendStringWithBreak(dRow["extra_data"].ToString()); 
                AppendInt32(-1);
                AppendInt32(1);
                AppendUInt32(Session.User._id);
                AppendStringWithBreak(Session.User._username);

                Send(Session);

                HarmonyEnvironment.dbManager.getOutput<Action>("DELETE FROM user_items WHERE id = '" + ItemId + "'");
                Init(Composers.UpdateInventory);
                Send(Session);
            }
        }
    }
}
