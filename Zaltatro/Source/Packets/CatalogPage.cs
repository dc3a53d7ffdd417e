/*
 * Sends one catalogue page. The reply holds the page id, the layout, and count-prefixed header and
 * text arrays. It then lists every product whose PageId matches, each with its items, and ends
 * with a fixed -1 and false trailer. A page above the user's rank gets an alert instead of the
 * page. Any exception while writing products is logged, and a 0 is appended before the trailer.
 */
using System;
using System.Linq;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Shop;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class CatalogPage : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.CataloguePage; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            cataloguePages Page = HarmonyEnvironment.Game.ShopManager.Pages[Msg.getInt32()];

            if (!Page.Enabled) return;

            if (Page.Min_Rank > Session.User._rank)
            {
                Session.sendAlert("Sorry, this page is for staff's only!");
                return;
            }

            Init(Composers.CatalogPage);
            AppendInt32(Page.Id);
            AppendStringWithBreak(Page.Page_Layout);
            AppendInt32(Page.Page_Headers.Length);
            for (int i = 0; i < Page.Page_Headers.Length; i++) AppendStringWithBreak(Page.Page_Headers[i]);
            AppendInt32(Page.Page_Texts.Length);
            for (int i = 0; i < Page.Page_Texts.Length; i++) AppendStringWithBreak(Page.Page_Texts[i]);

            try
            {
                // Products are chosen by scanning the whole product map for a matching page id.
                var _products = HarmonyEnvironment.Game.ShopManager.Products.Where(i => i.Value.PageId == Page.Id).Select(i => i.Value);

                AppendInt32(_products.Count());
                foreach (catalogueProducts item in _products)
                {
                    AppendUInt32(item.Id);
                    AppendStringWithBreak(item.CatalogName);
                    AppendInt32(item.CostCredits);
                    AppendInt32(item.CostPixels);
                    AppendInt32(0);
                    AppendBool(true);
                    AppendInt32(item.ItemIds.Count());
                    for (int i = 0; i < item.ItemIds.Count(); i++)
                    {
                       // ItemIds and Amounts are parallel string arrays, so index i selects both
                       // the item and its quantity.
                       uint itemId = uint.Parse(item.ItemIds[i]);
                        AppendStringWithBreak(item.getBaseItem(itemId).Type);
                        // Items of type b write only their name, and the sprite, extra string,
                        // amount and limited-edition fields below are skipped for them.
                        if (item.getBaseItem(itemId).Type == "b")
                            AppendStringWithBreak(item.getBaseItem(itemId).ItemName);
                        else
                        {
                           AppendInt32(item.getBaseItem(itemId).SpriteId);
                            try
                            {
                               // Floor, wallpaper and landscape products send the third
                               // underscore-separated part of their name; for example,
                               // wallpaper_single_101 gives 101. Other products send the song id
                               // when it is positive, otherwise the extra data. A name with fewer
                               // than three parts throws, and the catch writes an empty string.
                               AppendStringWithBreak(
                                (item.CatalogName.Contains("floor") || item.CatalogName.Contains("wallpaper") ||
                                 item.CatalogName.Contains("landscape"))
                                    ? item.CatalogName.Split('_')[2]
                                    : item.SongId > 0
                                        ? item.SongId.ToString()
                                        : item.Extradata);
                            }
                            catch
                            {
                               AppendStringWithBreak("");
                            }
                            AppendInt32(int.Parse(item.Amounts[i]));
                           // Products with "bot" in the name get 3600; all others get -1.
                           AppendInt32(item.CatalogName.Contains("bot") ? 3600 : -1);
                            AppendBool(item.IsLTD);
                            if (item.IsLTD)
                            {
                               // Limited items send the sold and remaining counts; for example,
                               // 100 available and 40 sold gives 40 and 60.
                               AppendInt32(item.LTDSold);
                               AppendInt32(item.LTDAvailable - item.LTDSold);
                            }
                        }
                    }
                    AppendInt32(item.VIP);
                    AppendBool(false);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
               // This 0 follows whatever product data was written before the exception.
               AppendInt32(0);
            }

            AppendInt32(-1);
            AppendBool(false);
            Send(Session);
        }

    }

}
