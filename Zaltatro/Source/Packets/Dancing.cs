/*
 * Clears the user's idle state and broadcasts the dance value read from the client, tagged with
 * the user's id, to everyone in the session's room.
 */
using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Packets
{
    class Dancing : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 2603; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            Session.RoomUser.UnIdle();
            Init(2599);
            AppendUInt32(Session.User._id);
            AppendInt32(Msg.getInt32());
            Session.Room.SendToRoom(this);
        }
    }
}
