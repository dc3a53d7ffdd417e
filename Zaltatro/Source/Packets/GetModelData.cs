using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;

namespace Zaltatro.Source.Packets
{
    internal class GetModelData : ServerMessage, IMessageEvent
    {
        public int Id { get { return 1760; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {

            Session.Room.Model = new RoomModel(Session.Room.ModelName);

            Init(2774);
            Session.Room.Model.SerializeFirst(this);
            Send(Session);

            Init(1250);
            Session.Room.Model.SerializeSecond(this);
            Send(Session);
        }
    }
}
