/*
 * Answers the marketplace-configuration request with a fixed reply: a true flag followed by seven
 * integers. Nothing is read from the message or the session, so every user receives the same
 * settings.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Shop;
using Zaltatro.Source.Database;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class MarketplaceConfiguration : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.MarketplaceConfiguration; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.MarketplaceConfiguration);
            AppendBool(true);
            AppendInt32(1);
            AppendInt32(0);
            AppendInt32(0);

            AppendInt32(1);
            AppendInt32(10000);
            AppendInt32(48);
            AppendInt32(7);
            Send(Session);
        }
    }
}
