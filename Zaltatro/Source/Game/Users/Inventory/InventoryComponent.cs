/*
 * Keeps a session user's furniture and pets that are not placed in any room. Furniture is held as
 * raw rows keyed by item id, and pets as Pet objects, all loaded once at construction. AddItem
 * stores a purchase in the database, adds it to memory and sends the client the matching
 * notifications. Pets and furniture take separate paths. The floor and wall views filter the
 * cached items with one furniture-type query per item. The remove methods change only memory and
 * return an update message for the caller to send.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Shop;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Pets;
using MySql.Data.MySqlClient;
using HabboEvents;

namespace Zaltatro.Source.Game.Users.Inventory
{
    public class InventoryComponent
    {
        public SessionComponent Session;
        /// <summary>
        /// Holds the rows as loaded from items, keyed by item id.
        /// </summary>
        private Dictionary<uint, DataRow> Items = new Dictionary<uint, DataRow>();
        private List<Pet> Pets = new List<Pet>();

        public InventoryComponent(SessionComponent Session)
        {
            this.Session = Session;
            foreach (DataRow row in HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM items WHERE userid = '" + Session.User._id + "' AND roomid = '0'").Rows)
            {
                Items.Add((uint)row["id"], row);
            }
            foreach (DataRow row in HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM user_pets WHERE user_id = '" + Session.User._id + "' AND room_id = '0'").Rows)
            {
                this.Pets.Add(new Pet(row));
            }
        }

        public void AddItem(catalogueProducts Item, uint BaseItem, string Extradata)
        {
            var furni = new BaseFurniture().Parse(BaseItem);
            ServerMessage Message = new ServerMessage();
            // A product counts as a pet when its catalogue name contains "a0 pet". The rest of the
            // name is parsed as the pet type; for example, "a0 pet3" gives type 3.
            if (Item.CatalogName.Contains("a0 pet"))
            {
                if (Extradata == null)
                    return;
                // The pet extradata lines are separated by the newline character (10): name, race,
                // look. Null, too few lines or a non-numeric race all return without storing
                // anything and without sending a reply.
                string[] PetData = Extradata.Split(System.Convert.ToChar(10));
                uint race;
                if (PetData.Length < 3 || !uint.TryParse(PetData[1], out race))
                    return;
                string name = PetData[0];
                string look = PetData[2];
                // The value returned by the insert is used as the new pet's id for the reload and
                // for the messages below.
                uint PetId = HarmonyEnvironment.dbManager.getActionOutput<uint>("INSERT INTO user_pets (user_id, room_id, name, race, color, type) VALUES ('" + Session.User._id + "', '0', '" + Escape(name) + "', '" + race + "', '" + Escape(look) + "', '" + uint.Parse(Item.CatalogName.Replace("a0 pet", "")) + "')");
                Pet NewPet = new Pet(HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM user_pets WHERE id = '" + PetId + "'"));
                Pets.Add(NewPet);
                // Four messages go out in order: the pet addition (3400), the purchase
                // confirmation, the new-items notice in category 3, and then 3827.
                ServerMessage Reply = new ServerMessage(3400);
                Reply.AppendBool(false);
                NewPet.SerializeInventory(Reply);
                Reply.Send(Session);

                Reply = new ServerMessage(Composers.PurchaseDone);
                Reply.AppendUInt32(Item.Id);
                Reply.AppendStringWithBreak(Item.CatalogName); //Name
                Reply.AppendInt32(Item.CostCredits); //Credits
                // The pixel slot carries the pixel cost, or the crystal cost when no pixel cost is
                // set. The next field is 105 only when a crystal cost exists.
                Reply.AppendInt32(Item.CostPixels > 0 ? Item.CostPixels : Item.CostCrystal); //Pixels
                Reply.AppendInt32(Item.CostCrystal > 0 ? 105 : 0);
                Reply.AppendBool(true);
                Reply.AppendInt32(1);
                // Each getBaseItem call builds a new furniture definition, so these two lines load
                // it twice.
                Reply.AppendStringWithBreak(Item.getBaseItem(BaseItem).Type);
                Reply.AppendInt32(Item.getBaseItem(BaseItem).SpriteId); //ID or SpriteId
                Reply.AppendStringWithBreak("");
                Reply.AppendInt32(1);
                Reply.AppendInt32(0);
                Reply.AppendStringWithBreak("");
                Reply.AppendInt32(1);
                Reply.Send(Session);

                Message.Init(Composers.InventoryNewItems);
                Message.AppendInt32(1);
                Message.AppendInt32(3);
                Message.AppendInt32(1);
                Message.AppendUInt32(PetId);
                Message.Send(Session);

                Reply = new ServerMessage(3827);
                NewPet.SerializeInventory(Reply);
                Reply.AppendBool(false);
                Reply.Send(Session);
            }
            else
            {
                // Floor, wallpaper and landscape products store the third '_'-separated part of
                // their catalogue name as extradata; for example, "wallpaper_single_101" stores
                // "101". Every other product stores the given Extradata. A name with fewer than
                // three parts throws.
                int ItemId = HarmonyEnvironment.dbManager.getActionOutput<int>("INSERT INTO items (baseid, userid, extradata) VALUES ('" + BaseItem + "', '" + Session.User._id + "', '" + Escape(!Item.CatalogName.Contains("floor") && !Item.CatalogName.Contains("wallpaper") && !Item.CatalogName.Contains("landscape") ? Extradata : Item.CatalogName.Split('_')[2]) + "')");
                var row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM items WHERE id = '" + ItemId + "'");
                // The row is added through the session user's InventoryComponent rather than
                // through this instance.
                Session.User.InventoryComponent.Items.Add((uint)ItemId, row);
                // The category sent to the client is 2 for "i", 4 for "b", 5 for "r", and 1 for
                // every other type.
                int Type = 1;
                if (furni.Type == "i")
                    Type = 2;
                if (furni.Type == "b")
                    Type = 4;
                if (furni.Type == "r")
                    Type = 5;
                Message.Init(Composers.InventoryNewItems);
                Message.AppendInt32(1);
                Message.AppendInt32(Type);
                Message.AppendInt32(1);
                Message.AppendInt32(ItemId);
                Message.Send(Session);
            }
        }
        /// <summary>
        /// Escapes text for the hand-built SQL strings, and passes null through unchanged.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }
        internal Dictionary<uint, DataRow> getItems()
        {
            return Items;
        }
        /// <summary>
        /// Runs one furniture-type query per cached item and keeps only the floor ("s") items. The
        /// result is a new dictionary that shares the same rows.
        /// </summary>
        internal Dictionary<uint, DataRow> getFloorItems()
        {
            Dictionary<uint, DataRow> dico = new Dictionary<uint, DataRow>();
            foreach (KeyValuePair<uint, DataRow> item in this.getItems())
            {
                if (HarmonyEnvironment.dbManager.getOutput<string>("SELECT type FROM furniture WHERE id = '" + (uint)item.Value["baseid"] + "'") == "s")
                    dico.Add(item.Key, item.Value);
                else
                    continue;
            }
            return dico;
        }
        /// <summary>
        /// The same per-item lookup as getFloorItems, keeping only wall ("i") items.
        /// </summary>
        internal Dictionary<uint, DataRow> getWallItems()
        {
            Dictionary<uint, DataRow> dico = new Dictionary<uint, DataRow>();
            foreach (KeyValuePair<uint, DataRow> item in this.getItems())
            {
                if (HarmonyEnvironment.dbManager.getOutput<string>("SELECT type FROM furniture WHERE id = '" + (uint)item.Value["baseid"] + "'") == "i")
                    dico.Add(item.Key, item.Value);
                else
                    continue;
            }
            return dico;
        }

        public List<Pet> GetPets()
        {
            return this.Pets;
        }

        /// <summary>
        /// Removing an id that is not present does nothing. The returned message is empty, and the
        /// caller is left to send it.
        /// </summary>
        internal ServerMessage removeItem(uint Id)
        {
            Items.Remove(Id);
            ServerMessage Message = new ServerMessage(Composers.UpdateInventory);
            return Message;
        }
        internal ServerMessage removePet(uint Id)
        {
            // First throws InvalidOperationException when no pet has this id.
            Pets.Remove(Pets.Where(i => i.ID == Id).First());
            ServerMessage Message = new ServerMessage(Composers.UpdateInventory);
            return Message;
        }
    }
}
