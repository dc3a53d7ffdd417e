using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
    class BundleConfiguration : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get
            {
                return 503;
            }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(3847);
            AppendInt32(100);
            AppendInt32(6);
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(2);
            AppendInt32(40);
            AppendInt32(99);
            Send(Session);
        }
    }
}
