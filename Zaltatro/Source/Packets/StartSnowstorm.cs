/*
 * Holds three packet handlers. Each subclasses ServerMessage, so the handler object itself holds
 * the outgoing packet. StartSnowstormGame builds six packets in sequence, calling Init with a
 * header before appending fields and Send after, using constant values plus the session user's
 * details. TalkOnSnowstormGame returns the chat text to the sender only. InitCatalog writes the
 * catalog page tree filtered by the user's rank, then runs four configuration handlers.
 */
using System;
using System.Linq;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Virtual;
using Zaltatro.Source.Game.Rooms;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class StartSnowstormGame : ServerMessage, IMessageEvent
    {
        /// <summary>
        /// The event number from Events that this handler answers.
        /// </summary>
        public int Id
        {
            get
            {
                return Events.StartSnowstormGame;
            }
        }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Only the look below comes from the session. The names and numbers in this first
            // packet are literals.
            Init(3587);
            AppendInt32(1);
            AppendStringWithBreak("SnowStorm level 9");
            AppendInt32(0);
            AppendInt32(9);
            AppendInt32(2);
            AppendInt32(10);
            AppendStringWithBreak("PlayerOne");
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(1);


            AppendStringWithBreak("PlayerTwo..");
            AppendStringWithBreak(Session.User._look);
            AppendStringWithBreak("m");
            AppendInt32(-1);
            AppendInt32(0);
            AppendInt32(0);


            AppendInt32(1);
            AppendInt32(50);
            AppendInt32(50);

            Send(Session);

            Init(2775);
            AppendInt32(0);
            AppendInt32(9);
            AppendInt32(2);
            AppendInt32(1);
            // The second packet carries the session user's id, name, look and gender.
            AppendUInt32(Session.User._id);
            AppendStringWithBreak(Session.User._username);
            AppendStringWithBreak(Session.User._look);
            AppendStringWithBreak(Session.User._gender);
            AppendInt32(2);
            AppendInt32(50);
            AppendInt32(50);
            // The [13] markers are each replaced by a carriage return (char 13) before sending, so
            // the layout is sent with carriage returns between its rows.
            string board = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxx000000000000000xxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxx00000000000000000xxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxx0000000000000000000xxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxx000000000000000000000xxxxxxxxxxxxxxxxxx[13]xxxxxxxxxx00000000000000000000000xxxxxxxxxxxxxxxxx[13]xxxxxxxxx0000000000000000000000000xxxxxxxxxxxxxxxx[13]xxxxxxxx000000000000000000000000000xxxxxxxxxxxxxxx[13]xxxxxxx00000000000000000000000000000xxxxxxxxxxxxxx[13]xxxxxx0000000000000000000000000000000xxxxxxxxxxxxx[13]xxxxx000000000000000000000000000000000xxxxxxxxxxxx[13]xxxxx0000000000000000000000000000000000xxxxxxxxxxx[13]xxxxx00000000000000000000000000000000000xxxxxxxxxx[13]xxxxx000000000000000000000000000000000000xxxxxxxxx[13]xxxxx0000000000000000000000000000000000000xxxxxxxx[13]xxxxx00000000000000000000000000000000000000xxxxxxx[13]xxxxx000000000000000000000000000000000000000xxxxxx[13]xxxxx0000000000000000000000000000000000000000xxxxx[13]0xxxx00000000000000000000000000000000000000000xxxx[13]xxxxx00000000000000000000000000000000000000000xxxx[13]xxxxx00000000000000000000000000000000000000000xxxx[13]xxxxx000000000000000000000000000000000000000000xxx[13]xxxxx000000000000000000000000000000000000000000xxx[13]xxxxx000000000000000000000000000000000000000000xxx[13]xxxxxx00000000000000000000000000000000000000000xxx[13]xxxxxxx0000000000000000000000000000000000000000xxx[13]xxxxxxxx0000000000000000000000000000000000000xxxxx[13]xxxxxxxxx00000000000000000000000000000000000xxxxxx[13]xxxxxxxxxx000000000000000000000000000000000xxxxxxx[13]xxxxxxxxxxx00000000000000000000000000000000xxxx0xx[13]xxxxxxxxxxxx0000000000000000000000000000000xxxxxxx[13]xxxxxxxxxxxxx00000000000000000000000000000xxxxxxxx[13]xxxxxxxxxxxxxx0000000000000000000000000000xxxxxxxx[13]xxxxxxxxxxxxxxx00000000000000000000000000xxxxxxxxx[13]xxxxxxxxxxxxxxxx0000000000000000000000000xxxxxxxxx[13]xxxxxxxxxxxxxxxxx00000000000000000000000xxxxxxxxxx[13]xxxxxxxxxxxxxxxxxx0000000000000000000000xxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxx00000000000000000000xxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxx000000000000000xxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxx0000000000000xxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxx00000000000xxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxx0000000xxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx[13]";
            AppendStringWithBreak(board.Replace("[13]", Convert.ToChar(13).ToString()));
            AppendInt32(1);
            AppendStringWithBreak("snst_iceblock");
            AppendInt32(0);
            AppendInt32(50);
            AppendInt32(50);
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(200);
            AppendInt32(2);
            AppendInt32(0);
            AppendInt32(0);
            AppendBool(true);
            AppendInt32(0);
            AppendStringWithBreak("0");
            AppendBool(false);
            Send(Session);

            // The remaining four packets are sent in this order. The last two share header 2893
            // and differ only in content.
            Init(2593);
            AppendUInt32(Session.User._id);
            AppendStringWithBreak(Session.User._username);
            AppendStringWithBreak(Session.User._look);
            AppendStringWithBreak(Session.User._gender);
            AppendInt32(1);
            Send(Session);

            Init(3951);
            AppendInt32(0);
            Send(Session);

            Init(2893);
            AppendInt32(0);
            AppendInt32(0);
            Send(Session);

            Init(2893);
            AppendInt32(17);
            AppendInt32(1);
            AppendUInt32(Session.User._id);
            Send(Session);
        }
    }

    class TalkOnSnowstormGame : ServerMessage, IMessageEvent
    {
        #region IPacketEvent Members

        public int Id
        {
            get
            {
                return Events.ChatSnowstorm;
            }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Reads one string from the client and sends it back to the sender's own session only;
            // no other session receives it.
            string Chat = Msg.getString();

            Init(1815);
            AppendUInt32(Session.User._id);
            AppendStringWithBreak(Chat);
            Send(Session);
        }

        #endregion
    }

    class InitCatalog : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get
            {
                return Events.CatalogueInit;
            }
        }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // A root entry is written before the category list.
            Init(Composers.CatalogTabs);
            AppendBool(true);
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(-1);
            AppendStringWithBreak("root");
            AppendBool(false);
            AppendBool(false);

            // Top-level categories have Parent_Id -1 and a minimum rank no higher than the user's.
            // The count is written before the entries, so the query runs for both Count and
            // foreach.
            var Categories = from bRow in HarmonyEnvironment.Game.ShopManager.Pages
                             where bRow.Value.Parent_Id == -1 && bRow.Value.Min_Rank <= Session.User._rank
                             select bRow.Value;

            AppendInt32(Categories.Count());
            foreach (var Cat in Categories)
            {
                // Children use the same rank filter. Only two levels are written, since each child
                // reports 0 children of its own.
                var SubPages = from bRow in HarmonyEnvironment.Game.ShopManager.Pages
                               where bRow.Value.Parent_Id == Cat.Id && bRow.Value.Min_Rank <= Session.User._rank
                               select bRow.Value;

                AppendBool(Cat.Visible);
                AppendInt32(Cat.Icon_Color);
                AppendInt32(Cat.Icon_Image);
                AppendInt32(Cat.Id);
                // For example, caption "Rare Items" gives "rare_items" here, followed by the
                // caption unchanged.
                AppendStringWithBreak(Cat.Caption.ToLower().Replace(' ', '_'));
                AppendStringWithBreak(Cat.Caption);
                AppendInt32(SubPages.Count());

                foreach (var Child in SubPages)
                {
                    AppendBool(Child.Visible);
                    AppendInt32(Child.Icon_Color);
                    AppendInt32(Child.Icon_Image);
                    AppendInt32(Child.Id);
                    AppendStringWithBreak(Child.Caption.ToLower().Replace(' ', '_'));
                    AppendStringWithBreak(Child.Caption);
                    AppendInt32(0);
                }
            }
            AppendBool(true);
            Send(Session);
            // After the tab packet is sent, four configuration handlers run in this order, each as
            // a new instance with the same session and message.
            new RecyclerPrizesConfiguration().Invoke(Session, Msg);
            new MarketplaceConfiguration().Invoke(Session, Msg);
            new GiftWrappingConfiguration().Invoke(Session, Msg);
            new BundleConfiguration().Invoke(Session, Msg);
        }
    }
}
