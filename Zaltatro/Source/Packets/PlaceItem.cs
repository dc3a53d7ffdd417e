/*
 * Places an item from the owner's inventory into the room they are in. The client sends one
 * space-separated string: the item id, then either a wall position starting with ':' or x, y and
 * rotation. Wall items with sprite 3001, 3002 or 4055 are deleted and their extradata becomes the
 * room's wallpaper, floor or landscape. Other wall items get the room id and a wall position.
 * Floor items get coordinates, are stacked on the top item of their tile and are added to
 * Room.Furniture. Every path removes the item from the inventory and replies to the sender only.
 */
using System;
using System.Collections.Generic;
using System.Data;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Users;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class PlaceItem : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.PlaceItem; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            string str = Msg.getString();
            // For example, "12 3 5 2" gives item 12 at x 3, y 5, rotation 2, while a wall
            // placement has a second token starting with ':'. A non-numeric id makes uint.Parse
            // throw, and a single token makes args[1] throw.
            string[] args = str.Split(' ');
            uint itm_id = uint.Parse(args[0]);
            String wallpos = args[1];

            // The owner of the room places items of his own inventory.
            if (Session.Room.Owner != Session.User._username || !Session.User.InventoryComponent.getItems().ContainsKey(itm_id))
                return;

            // A leading ':' selects wall placement. Any other second token is parsed as the x
            // coordinate.
            if (wallpos.StartsWith(":"))
            {
                DataRow row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM items WHERE id = '" + itm_id + "'");
                RoomItem item = new RoomItem(row);

                // The three decoration sprites share one sequence. The item leaves the inventory
                // and is deleted from items, then its extradata is set on the live room, saved to
                // rooms and sent in a decoration message named by the branch.
                if (item.GetBase().SpriteId == 3001)
                {
                    // removeItem returns a packet, which is sent straight to this session.
                    Session.SendPacket(Session.User.InventoryComponent.removeItem(itm_id));
                    HarmonyEnvironment.dbManager.getOutput<Action>("DELETE FROM items WHERE id = '" + itm_id + "'");
                    // The room field changes before the database write, so the reply below uses
                    // the same value that was saved.
                    Session.Room.Wallpaper = item.Extradata;
                    HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE rooms SET wallpaper = '" + MySqlHelper.EscapeString(Session.Room.Wallpaper ?? "") + "' WHERE id = '" + Session.Room.Id + "'");

                    Init(Composers.RoomDecoration);
                    AppendStringWithBreak("wallpaper");
                    AppendStringWithBreak(Session.Room.Wallpaper);
                    Send(Session);
                }
                else if (item.GetBase().SpriteId == 3002)
                {
                    Session.SendPacket(Session.User.InventoryComponent.removeItem(itm_id));
                    HarmonyEnvironment.dbManager.getOutput<Action>("DELETE FROM items WHERE id = '" + itm_id + "'");
                    Session.Room.Floor = item.Extradata;
                    HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE rooms SET floor = '" + MySqlHelper.EscapeString(Session.Room.Floor ?? "") + "' WHERE id = '" + Session.Room.Id + "'");

                    Init(Composers.RoomDecoration);
                    AppendStringWithBreak("floor");
                    AppendStringWithBreak(Session.Room.Floor);
                    Send(Session);
                }
                else if (item.GetBase().SpriteId == 4055)
                {
                    Session.SendPacket(Session.User.InventoryComponent.removeItem(itm_id));
                    HarmonyEnvironment.dbManager.getOutput<Action>("DELETE FROM items WHERE id = '" + itm_id + "'");
                    Session.Room.Landscape = item.Extradata;
                    HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE rooms SET landscape = '" + MySqlHelper.EscapeString(Session.Room.Landscape ?? "") + "' WHERE id = '" + Session.Room.Id + "'");

                    Init(Composers.RoomDecoration);
                    AppendStringWithBreak("landscape");
                    AppendStringWithBreak(Session.Room.Landscape);
                    Send(Session);
                }
                else
                {
                    BaseFurniture Furni = new BaseFurniture().Parse((uint)row["baseid"]);
                    // The position is rebuilt from the whole message: the text between the first
                    // and second ':' with one ':' put back. For example, "12 :abc" gives ":abc",
                    // and anything after a second ':' is dropped.
                    string WallPosition = ":" + str.Split(':')[1];

                    HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET roomid = '" + Session.Room.Id + "', wallpos = '" + MySqlHelper.EscapeString(WallPosition) + "' WHERE id = '" + itm_id + "'");
                    // The row is read again after the update, so the serialized item carries its
                    // new room id and wall position.
                    row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM items WHERE id = '" + itm_id + "'");
                    item = new RoomItem(row);
                    Session.SendPacket(Session.User.InventoryComponent.removeItem(itm_id));


                    // This reply holds the serialized wall item followed by the owner's username.
                    Init(2755);
                    item.Serialize(Session.User._id, this);
                    AppendStringWithBreak(Session.User._username);
                    Send(Session);
                }
            }
            else
            {
                DataRow row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM items WHERE id = '" + itm_id + "'");
                BaseFurniture Furni = new BaseFurniture().Parse((uint)row["baseid"]);

                // The floor branch needs args[1] to args[3] to be integers; fewer than four tokens
                // or non-numeric text makes it throw.
                int x = int.Parse(args[1]);
                int y = int.Parse(args[2]);
                int rot = int.Parse(args[3]);

                // The room and coordinates are saved before the item leaves the inventory. Height
                // is handled separately below.
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET x = '" + x + "', y = '" + y + "', rot = '" + rot + "', roomid = '" + Session.Room.Id + "' WHERE id = '" + itm_id + "'");
                Session.SendPacket(Session.User.InventoryComponent.removeItem(itm_id));
                RoomItem item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM items WHERE id = '" + itm_id + "'"));

                // z stays 0 on an empty tile. If the tile already has items, the last one in its
                // list is treated as the top, and z becomes its Z plus its base StackHeight. For
                // example, a top at 0.5 with height 1.0 gives 1.5, which is saved and set on the
                // item.
                double z = 0;
                if (Session.Room.Furniture.ContainsKey(new KeyValuePair<int, int>(x, y)) == true)
                {
                    RoomItem Top = Session.Room.Furniture[new KeyValuePair<int, int>(x, y)][Session.Room.Furniture[new KeyValuePair<int, int>(x, y)].Count - 1];
                    // Z and StackHeight are held as strings and parsed here, so both must hold
                    // numbers.
                    z += double.Parse(Top.Z) + double.Parse(Top.GetBase().StackHeight);
                    HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET z = '" + z.ToString() + "' WHERE id = '" + itm_id + "'");
                    item.Z = z.ToString();
                }

                // Tiles are keyed by the (x, y) pair. A tile seen for the first time gets a new
                // list, and the item is appended last, so it becomes the top for the next
                // placement there.
                if (!Session.Room.Furniture.ContainsKey(new KeyValuePair<int, int>(x, y)))
                {
                    Session.Room.Furniture.Add(new KeyValuePair<int, int>(x, y), new List<RoomItem>());
                    Session.Room.Furniture[new KeyValuePair<int, int>(x, y)].Add(item);
                }
                else { Session.Room.Furniture[new KeyValuePair<int, int>(x, y)].Add(item); }


                // The placement reply carries id, sprite, position, rotation, height as text,
                // extradata, fixed values, and the owner's id and name.
                Init(Composers.PlaceItem);
                AppendUInt32(itm_id);
                AppendInt32(Furni.SpriteId);
                AppendInt32(x);
                AppendInt32(y);
                AppendInt32(rot);
                AppendStringWithBreak(item.Z);
                AppendInt32(0);
                AppendInt32(0);
                // row was read before the coordinates were saved; extradata is not touched by that
                // update.
                AppendStringWithBreak(row["extradata"].ToString());
                AppendInt32(-1);
                AppendInt32(1);
                AppendUInt32(Session.User._id);
                AppendStringWithBreak(Session.User._username);
                Send(Session);
            }
        }
    }
}
