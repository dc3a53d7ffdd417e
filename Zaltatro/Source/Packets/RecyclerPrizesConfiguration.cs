/*
 * Sends the recycler prize table. For each reward level in the shop manager's map, it writes the
 * level, a fixed number for that level, and the level's items. Each item is loaded with
 * BaseFurniture.Parse from its ItemID and written as name, 1, type and sprite id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Shop;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class RecyclerPrizesConfiguration : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get
            {
                return Events.RecyclerPrizesInit;
            }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            var _rewards = HarmonyEnvironment.Game.ShopManager.RecyclerRewards;

            Init(3299);
            AppendInt32(_rewards.Count);
            BaseFurniture _bf;
            foreach (KeyValuePair<uint, List<catalogueRecyclerRewards>> _reward in _rewards)
            {
                AppendUInt32(_reward.Key);
                // Levels 1 to 5 map to 0, 4, 40, 200 and 2000. Any other key writes no value here,
                // so the level is followed straight by the item count.
                if (_reward.Key == 1)
                    AppendUInt32(0);
                if (_reward.Key == 2)
                    AppendUInt32(4);
                if (_reward.Key == 3)
                    AppendUInt32(40);
                if (_reward.Key == 4)
                    AppendUInt32(200);
                if (_reward.Key == 5)
                    AppendUInt32(2000);
                AppendInt32(_reward.Value.Count);
                foreach (catalogueRecyclerRewards reward in _reward.Value)
                {
                    _bf = new BaseFurniture().Parse(reward.ItemID);
                    AppendStringWithBreak(_bf.ItemName);
                    AppendInt32(1);
                    AppendStringWithBreak(_bf.Type);
                    AppendInt32(_bf.SpriteId);
                }
            }
            Send(Session);
        }
    }
}
