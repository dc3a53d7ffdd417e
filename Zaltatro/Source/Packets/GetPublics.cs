using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Packets
{
    public class GetPublics : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 1694; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Answers with the navigator frontpage of public rooms.
            Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.SerializeFrontpage());
        }
    }
}
