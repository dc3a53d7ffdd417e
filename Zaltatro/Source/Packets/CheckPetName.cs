/*
 * Replies to a pet-name check with status 0 and the name exactly as sent. The name itself is never
 * inspected, so every name gets the same status.
 */
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
    class CheckPetName : ServerMessage, IMessageEvent
    {
        public int Id { get { return 32; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            string petName = Msg.getString();

            Init(1718);
            AppendInt32(0);
            AppendStringWithBreak(petName);
            Send(Session);
        }
    }
}
