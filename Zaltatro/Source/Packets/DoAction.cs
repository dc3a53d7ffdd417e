using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Packets
{
    class DoAction : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 3038; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            Session.RoomUser.UnIdle();

            int action = Msg.getInt32();
            Init(779);
            AppendUInt32(Session.User._id);
            AppendInt32(action);
            Session.Room.SendToRoom(this);

            if (action == 5)
            {
                Init(2575);
                AppendUInt32(Session.User._id);
                AppendBool(true);
                Session.Room.SendToRoom(this);
            }
        }
    }
}
