/*
 * Handles a catalogue purchase. It checks that the product exists, belongs to an enabled page the
 * user's rank may open, and resolves to a base item, then checks all three balances. Credits and
 * pixels that are charged are taken from the in-memory user and written to the users table before
 * any item is granted. Pet products go straight to the inventory as one item. Other products get a
 * purchase-done message and then as many inventory items as the product's first amount.
 */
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

            var Product = HarmonyEnvironment.Game.ShopManager.Products[item];

            cataloguePages Page = HarmonyEnvironment.Game.ShopManager.Pages[page];

            // A product id sent with a page it doesn't belong to, or with a disabled page, ends
            // the handler silently.
            if (Product.PageId != Page.Id || !Page.Enabled) return;

            if (Page.Min_Rank > Session.User._rank)
            {
                Session.sendAlert("Sorry, this page is for staff's only!");
                return;
            }

            Game.Furniture.BaseFurniture fur = new BaseFurniture();
            // A failure while resolving the first item id is logged and ends the purchase before
            // any balance changes.
            try
            {
                fur = Product.getBaseItem(uint.Parse(Product.ItemIds[0]));
            }
            catch (Exception e) { Console.WriteLine(e); return; }

            // All three balances are compared before anything is charged, so a shortfall in any
            // one currency rejects the whole purchase.
            if (Session.User._credits < Product.CostCredits || Session.User._activityPoints < Product.CostPixels || Session.User._crystals < Product.CostCrystal)
            {
                Session.sendAlert("Not enough credits, pixels or crystals");
                return;
            }
            if (Product.CostCredits > 0)
            {
                Session.User._credits -= Product.CostCredits;
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET credits = '" + Session.User._credits + "' WHERE id = '" + Session.User._id + "'");
                Init(Composers.CreditsBalance);
                // The balance is sent as text with a .0 suffix; for example, 95 credits becomes
                // 95.0.
                AppendStringWithBreak(Session.User._credits + ".0");
                Send(Session);
            }
            if (Product.CostPixels > 0)
            {
                Session.User._activityPoints -= Product.CostPixels;
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET activity_points = '" + Session.User._activityPoints + "' WHERE id = '" + Session.User._id + "'");
                // The pixel update carries the negated cost as the change.
                Session.SendPacket(Session.User.UpdatePixels(-Product.CostPixels));
            }

            // Catalog names containing "a0 pet" add a single item that carries the client's extra
            // data, and no purchase message is sent.
            if (Product.CatalogName.Contains("a0 pet"))
            {
                Session.User.InventoryComponent.AddItem(Product, uint.Parse(Product.ItemIds[0]), extraData);
            }
            else
            {
                Init(Composers.UpdateInventory);
                Send(Session);
                Init(Composers.PurchaseDone);
                AppendUInt32(item);
                AppendStringWithBreak(Product.CatalogName);
                AppendInt32(Product.CostCredits);
                // The second price field is the pixel cost when it is non-zero, otherwise the
                // crystal cost. The next field is 105 whenever crystals are charged.
                AppendInt32(Product.CostPixels > 0 ? Product.CostPixels : Product.CostCrystal);
                AppendInt32(Product.CostCrystal > 0 ? 105 : 0);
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

                // Adds Amounts[0] copies of the first item; for example, an amount of "3" gives
                // three AddItem calls.
                for (int i = 0; i < int.Parse(Product.Amounts[0]); i++) Session.User.InventoryComponent.AddItem(Product, uint.Parse(Product.ItemIds[0]), extraData);
                // A second inventory update is sent once the items exist.
                Init(Composers.UpdateInventory);
                Send(Session);
            }

        }
    }
}
