/*
 * Contract for message handlers: Id names the incoming message, and Invoke processes it for a
 * session.
 */
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Packets
{
    public interface IMessageEvent
    {
        int Id { get; }
        void Invoke(SessionComponent Session, ClientMessage Msg);
    }
}
