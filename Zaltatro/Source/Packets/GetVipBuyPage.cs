/*
 * Replies to a VIP buy-page request with a single fixed deal named by its code string. Every field
 * is constant except the last integer, which echoes the page number read from the request, so the
 * reply does not depend on the user.
 */
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GetVipBuyPage : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.CatalogueVipBuyPage; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            int page = Msg.getInt32();


            Init(Composers.VipDeals);
            AppendInt32(1);
            AppendInt32(1);
            AppendStringWithBreak("HABBO_CLUB_VIP_1_DAY");
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(0);
            AppendBool(true);
            AppendInt32(1);
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(page);
            Send(Session);
        }
    }
}
