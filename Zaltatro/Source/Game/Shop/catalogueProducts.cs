/*
 * Turns a catalogue row into a product: item ids and amounts are split on ';', and the prices,
 * limited-edition counters, VIP level and extradata are copied over. GetValue and getBaseItem load
 * furniture definitions for the product's items on each call.
 */
using System;
using System.Linq;
using System.Data;
using Zaltatro.Source.Database;
using Zaltatro.Source.Virtual;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Users.Inventory;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Pets;
using Zaltatro.Source.Game.Rooms;
namespace Zaltatro.Source.Game.Shop
{
    public class catalogueProducts
    {
        internal uint Id;
        internal int PageId;
        internal string[] ItemIds;
        internal string CatalogName;
        internal int CostCredits;
        internal int CostPixels;
        internal string[] Amounts;
        internal int CostCrystal;
        internal int CostOldBelcr;
        internal int SongId;
        internal bool IsLTD;
        internal int LTDAvailable;
        internal int LTDSold;
        internal int VIP;
        internal string Extradata;

        internal static catalogueProducts Parse(DataRow Row)
        {
            var cur = new catalogueProducts();

            cur.Id = (uint)Row["id"];
            cur.PageId = (int)Row["page_id"];
            // For example, "12;15" becomes two ids, and each one is later parsed with uint.Parse
            // by GetValue.
            cur.ItemIds = ((string)Row["item_ids"]).Split(';');
            cur.CatalogName = (string)Row["catalog_name"];
            cur.CostCredits = (int)Row["cost_credits"];
            cur.CostPixels = (int)Row["cost_pixels"];
            cur.Amounts = ((string)Row["amount"]).Split(';');
            cur.CostCrystal = (int)Row["cost_crystal"];
            cur.SongId = (int)Row["song_id"];
            // is_ltd is read as a string column, and only the exact text "1" marks the product as
            // limited.
            cur.IsLTD = (string)Row["is_ltd"] == "1";
            cur.LTDAvailable = (int)Row["limited_stack"];
            cur.LTDSold = (int)Row["limited_sells"];
            // vip goes through ToString before int.Parse, so a numeric or text column both work.
            // An empty value throws.
            cur.VIP = int.Parse(Row["vip"].ToString());
            cur.Extradata = Row["extradata"].ToString();

            return cur;
        }
        /// <summary>
        /// Builds a new BaseFurniture every time; nothing is cached.
        /// </summary>
        internal BaseFurniture getBaseItem(uint ItemId)
        {
            return new BaseFurniture().Parse(ItemId);
        }
        /// <summary>
        /// True when any amount entry contains the character '1'. For example, "10" matches but "2"
        /// does not.
        /// </summary>
        internal bool AmountGetValue()
        {
            if (Array.Exists(Amounts, delegate(string s) { return s.Contains("1"); }))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Joins the type codes of all items and returns false when Type appears in that text. For
        /// example, items of types "s" and "i" give "si", so GetValue("i") is false and
        /// GetValue("b") is true.
        /// </summary>
        internal bool GetValue(string Type)
        {
            string data = "";
            foreach (string ItemId in ItemIds)
            {
                data += (getBaseItem(uint.Parse(ItemId))).Type;
            }
            if (data.Contains(Type))
                return false;
            else
                return true;
        }
    }
}
