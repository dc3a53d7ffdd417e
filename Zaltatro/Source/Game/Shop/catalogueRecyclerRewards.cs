/*
 * Holds one recycler reward: a row id, the furniture item id and the reward level it belongs to.
 */
namespace Zaltatro.Source.Game.Shop
{
    class catalogueRecyclerRewards
    {
        public uint ID;
        public uint ItemID;
        public uint RewardLevel;

        public catalogueRecyclerRewards(uint ID, uint ItemID, uint RewardLevel)
        {
            this.ID = ID;
            this.ItemID = ItemID;
            this.RewardLevel = RewardLevel;
        }
    }
}
