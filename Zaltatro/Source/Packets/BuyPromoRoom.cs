/*
 * Reads a room-promotion request in the order the client writes it: catalogue id, an integer, room
 * id, promotion name, a flag and promotion text. The handler sends no reply and changes no state.
 */
using Zaltatro.Source.Database;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
    class BuyPromoRoom : ServerMessage, IMessageEvent
    {
        public int Id { get { return 676; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            int catalogId = Msg.getInt32();
            int extra = Msg.getInt32();
            uint roomId = Msg.getUInt32();
            string promoName = Msg.getString();
            bool old = Msg.getBool();
            string promoText = Msg.getString();
        }
    }
}
