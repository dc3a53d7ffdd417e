/*
 * Answers the ecotron status request with a fixed reply of 1 and 0. Nothing is read from the
 * message or the session.
 */
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GetEcotronStatus : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.EcotronStatus; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.Ecotron);
            AppendInt32(1);
            AppendInt32(0);
            Send(Session);
        }
    }
}
