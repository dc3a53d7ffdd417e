/*
 * Moves a piece of room furniture for the room owner. It reads the item id, target tile and
 * rotation, loads the item's row from the items table, and removes it from the list of its stored
 * tile in the room's Furniture map. Users on the old tile get a cleared status. The new height is
 * the sum of the stack heights already on the target tile. The row and the map are then updated,
 * an ItemUpdate goes back to the caller, and users on the target tile are set to sit.
 */
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class ChangeItemObj : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get
            {
                return Events.ChangeItemObject;
            }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Fields are read in packet order (item id, X, Y, rotation), so this order must match
            // what the client writes.
            var ItemID = Msg.getUInt32();
		    var X = Msg.getInt32();
			var Y = Msg.getInt32();
			var Rot = Msg.getInt32();	
		    // The item comes from its database row, so item.X and item.Y still hold the old tile
		    // and are used below to find it in the Furniture map.
		    var item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM items WHERE id = '" + ItemID + "'"));
            // The owner of the room moves an item that is in it: off its tile, leaving the rest of the stack.
            List<RoomItem> Tile;
            // The owner check runs first, so RemoveAll (which does the actual removal) only runs
            // for the owner. If no entry on the stored tile has this id, the handler returns with
            // no reply. An emptied tile list stays in the map.
            if (Session.Room.Owner != Session.User._username || !Session.Room.Furniture.TryGetValue(new KeyValuePair<int, int>(item.X, item.Y), out Tile) || Tile.RemoveAll(i => i.Id == ItemID) == 0)
                return;
            //Next, we unsit all Users if non will be seated again.
            var sittingUsers = Session.Room.SessionsActive.Where(i => i.RoomUser.X == item.X && i.RoomUser.Y == item.Y);
            // Each matching user is turned to the new rotation and given an empty status string.
            foreach (var Client in sittingUsers)
            {
                Client.RoomUser.Direction = Rot;
                Client.RoomUser.SerializeStatus("");
            }
            item.X = X;
            item.Y = Y;
            // Z starts at 0.0, so an empty target tile puts the item on the floor; two items of
            // stack height "1.0" and "0.5" give Z = 1.5.
            var Z = 0.0;
            if(Session.Room.Furniture.ContainsKey(new KeyValuePair<int, int>(X, Y)))
            {
                foreach(RoomItem i in Session.Room.Furniture[new KeyValuePair<int, int>(X, Y)])
                {
                    /** We first obtain the item's height, next
                    * we stack it. This will be used as the
                    * new Z value
                    **/
                    Z += Double.Parse(i.GetBase().StackHeight);
                }
            }
            // Z is written in its own UPDATE before the position and rotation are written in a
            // second one.
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET z = '" + Z + "' WHERE id = '" + ItemID + "'");
            item.Z = Z.ToString();
            item.Rot = Rot;
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET x = '" + X + "', y = '" + Y + "', rot = '" + Rot + "' WHERE id = '" + ItemID + "'");
            // The item is added only after Z is summed, so its own stack height is not counted in
            // its height.
            if(Session.Room.Furniture.ContainsKey(new KeyValuePair<int, int>(X, Y)))
            Session.Room.Furniture[new KeyValuePair<int, int>(X, Y)].Add(item);
            else
            {
               Session.Room.Furniture.Add(new KeyValuePair<int, int>(X, Y), new List<RoomItem>());
               Session.Room.Furniture[new KeyValuePair<int, int>(X, Y)].Add(item);
            }
            // The ItemUpdate is built in this field order and sent only to the moving session, not
            // to the rest of the room.
            Init(Composers.ItemUpdate);
            AppendUInt32(ItemID);
            AppendInt32(item.GetBase().SpriteId);
            AppendInt32(X);
            AppendInt32(Y);
            AppendInt32(Rot);
            AppendStringWithBreak(item.Z);
            AppendInt32(0);
            AppendInt32(0);
            AppendStringWithBreak(item.Extradata);
            AppendInt32(-1);
            AppendInt32(1);
            AppendUInt32(Session.User._id);
            Send(Session);
		
            // Users now on the target tile get the new rotation and a fixed sit status of height
            // 1.0, whatever kind of item was placed.
            var Sitters = Session.Room.SessionsActive.Where(i => i.RoomUser.X == X && i.RoomUser.Y == Y);
            foreach (var Client in Sitters)
            {
                Client.RoomUser.Direction = Rot;
                Client.RoomUser.SerializeStatus("sit 1.0 1/");
            }
        }
    }
}
