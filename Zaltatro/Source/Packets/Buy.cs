using System;
using System.Linq;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Database;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Shop;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class Buy : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.ProductPurchase; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            int page = Msg.getInt32();
            uint item = Msg.getUInt32();
            string extraData = Msg.getString();
            int count = Msg.getInt32();

            if (!HarmonyEnvironment.Game.ShopManager.Products.ContainsKey(item)) return;

            var s = HarmonyEnvironment.Game.ShopManager.Products[item];

            cataloguePages Page = HarmonyEnvironment.Game.ShopManager.Pages[page];

            if (s.PageId != Page.Id || !Page.Enabled) return;

            if (Page.Min_Rank > Session.User._rank)
            {
                Session.sendAlert("Sorry, this page is for staff's only!");
                return;
            }

            Game.Furniture.BaseFurniture fur = new BaseFurniture();
            try
            {
                fur = s.getBaseItem(uint.Parse(s.ItemIds[0]));
            }
            catch (Exception e) { Console.WriteLine(e); return; }

            if (Session.User._credits < s.CostCredits || Session.User._activityPoints < s.CostPixels || Session.User._crystals < s.CostCrystal)
            {
                Session.sendAlert("Not enough credits, pixels or crystals");
                return;
            }
            if (s.CostCredits > 0)
            {
                Session.User._credits -= s.CostCredits;
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET credits = '" + Session.User._credits + "' WHERE id = '" + Session.User._id + "'");
                Init(Composers.CreditsBalance);
                AppendStringWithBreak(Session.User._credits + ".0");
                Send(Session);
            }
            if (s.CostPixels > 0)
            {
                Session.User._activityPoints -= s.CostPixels;
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET activity_points = '" + Session.User._activityPoints + "' WHERE id = '" + Session.User._id + "'");
                Session.SendPacket(Session.User.UpdatePixels(-s.CostPixels));
            }

            if (s.CatalogName.Contains("a0 pet"))
            {
                Session.User.InventoryComponent.AddItem(s, uint.Parse(s.ItemIds[0]), extraData);
            }
            else
            {
                Init(Composers.UpdateInventory);
                Send(Session);
                Init(Composers.PurchaseDone);
                AppendUInt32(item);
                AppendStringWithBreak(s.CatalogName);
                AppendInt32(s.CostCredits);
                AppendInt32(s.CostPixels > 0 ? s.CostPixels : s.CostCrystal);
                AppendInt32(s.CostCrystal > 0 ? 105 : 0);
                AppendBool(true); // claimable
                AppendInt32(1);
                AppendStringWithBreak(fur.Type); // item type
                AppendInt32(fur.SpriteId);
                AppendStringWithBreak("");
                AppendInt32(1);
                AppendInt32(0);
                AppendStringWithBreak("");
                AppendInt32(1);
                Send(Session);

                for (int i = 0; i < int.Parse(s.Amounts[0]); i++) Session.User.InventoryComponent.AddItem(s, uint.Parse(s.ItemIds[0]), extraData);
                Init(Composers.UpdateInventory);
                Send(Session);
            }

        }
    }
}
