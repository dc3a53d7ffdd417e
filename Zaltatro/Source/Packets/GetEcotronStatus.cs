using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
    class GetEcotronStatus : ServerMessage, IMessageEvent
    {
        public int Id { get { return 3697; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(346);
            AppendInt32(1);
            AppendInt32(0);
            Send(Session);
        }
    }
}
