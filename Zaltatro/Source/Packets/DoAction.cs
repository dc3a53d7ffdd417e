/*
 * Clears the user's idle state and broadcasts the client's action number, with the user's id, to
 * the current room.
 */
using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class DoAction : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.DoAction; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            Session.RoomUser.UnIdle();

            int action = Msg.getInt32();
            Init(Composers.Action);
            AppendUInt32(Session.User._id);
            AppendInt32(action);
            Session.Room.SendToRoom(this);

            // Action 5 also sends an idle message set to true for this user. The same object is
            // rebuilt after the first broadcast.
            if (action == 5)
            {
                Init(Composers.Idle);
                AppendUInt32(Session.User._id);
                AppendBool(true);
                Session.Room.SendToRoom(this);
            }
        }
    }
}
