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
            string[] Data2 = Data.Split(' ');
            uint ItemId = uint.Parse(Data2[0]);
            string wall = Data2[1];
            if (wall.StartsWith(":")) {
                
            }
            else
            {
                System.Data.DataRow dRow = HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM user_items WHERE id = '" + ItemId + "'");
                if (dRow == null || !Session.User.InventoryComponent.getItems().ContainsKey(ItemId))
                    return;
                BaseFurniture Furni = new BaseFurniture().Parse((uint)dRow["base_item"]);
                int x = int.Parse(Data2[1]);
                int y = int.Parse(Data2[2]);
                int z = int.Parse(Data2[3]);
                HarmonyEnvironment.dbManager.getOutput<Action>("INSERT INTO room_items (id,room_id,base_item,extra_data,x,y,z,rot) VALUES ('" + ItemId + "', '" + Session.Room.Id + "', '" + (uint)dRow["base_item"] + "', '" + MySqlHelper.EscapeString(dRow["extra_data"].ToString()) + "', '" + int.Parse(Data2[1]) + "', '" + int.Parse(Data2[2]) + "', '0', '" + int.Parse(Data2[3]) + "')");
                Session.User.InventoryComponent.removeItem(ItemId);

                Init(Composers.PlaceItem);
                AppendUInt32(ItemId);
                AppendInt32(Furni.SpriteId);
                AppendInt32(int.Parse(Data2[1]));
                AppendInt32(int.Parse(Data2[2]));
                AppendInt32(int.Parse(Data2[3]));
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
