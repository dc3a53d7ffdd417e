using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Packets
{
    class CheckReleaseMessageEvent : ServerMessage, IMessageEvent
    {
        public int Id { get { return 4000; } }


        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Logging.PrintLog("Zaltatro online at {0}", Msg.getString());
        }

    }

}
