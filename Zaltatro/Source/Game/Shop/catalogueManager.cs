/*
 * Loads catalog pages, products and recycler rewards from the database into in-memory
 * dictionaries. InitCatalog reads these through the game's ShopManager. Each Cache method clears
 * its dictionaries before reloading, so calling it again replaces the cache rather than adding to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltatro.Source.Messages;
using System.Data;

namespace Zaltatro.Source.Game.Shop
{
    public class catalogueManager
    {
        internal Dictionary<int, cataloguePages> Pages = new Dictionary<int, cataloguePages>();
        internal Dictionary<uint, catalogueProducts> Products = new Dictionary<uint, catalogueProducts>();
        internal Dictionary<uint, List<catalogueRecyclerRewards>> RecyclerRewards = new Dictionary<uint, List<catalogueRecyclerRewards>>();
        internal void CachePages()
        {
            Pages.Clear();
            DataTable dPages = null;
            // popOutput fills dPages through its out parameter.
            HarmonyEnvironment.dbManager.popOutput<DataTable>("SELECT * FROM catalog_pages_old", out dPages);
            foreach (DataRow Row in dPages.Rows)
            {
                // Dictionary.Add throws on a repeated id, so page ids must be unique in the table.
                Pages.Add((int)Row["id"], cataloguePages.Parse(Row));
            }
            Logging.PrintLog("Cached {0} Catalogue Pages!", Pages.Count);
        }

        internal void CacheProducts()
        {
            Products.Clear();
            DataTable dProducts = null;
            HarmonyEnvironment.dbManager.popOutput<DataTable>("SELECT * FROM catalog_items", out dProducts);
            foreach (DataRow Row in dProducts.Rows)
            {
                // The id column must unbox to uint. Repeated ids throw, as with pages.
                Products.Add((uint)Row["id"], catalogueProducts.Parse(Row));
            }
            Logging.PrintLog("Cached {0} Catalogue Products!", Products.Count);

            // Recycler rewards are reloaded together with products, so refreshing either one
            // refreshes both.
            RecyclerRewards.Clear();
            int totalRewards = 0;
            DataTable DTrewards = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM ecotron_rewards");
            foreach (DataRow Row in DTrewards.Rows)
            {
                var Id = (uint)Row["id"];
                var Items = (uint)Row["item_id"];
                var Level = (uint)Row["reward_level"];

                // Rewards are grouped by level. For example, two rows at level 1 and one at level
                // 2 give key 1 with 2 rewards, key 2 with 1 reward, and a total of 3.
                if (!RecyclerRewards.ContainsKey(Level))
                {
                    RecyclerRewards.Add(Level, new List<catalogueRecyclerRewards>());
                    RecyclerRewards[Level].Add(new catalogueRecyclerRewards(Id, Items, Level));
                    totalRewards++;
                }
                else
                {
                    RecyclerRewards[Level].Add(new catalogueRecyclerRewards(Id, Items, Level));
                    totalRewards++;
                }
            }
            Logging.PrintLog("Cached {0} Recycler Rewards!", totalRewards);
        }
    }
}
