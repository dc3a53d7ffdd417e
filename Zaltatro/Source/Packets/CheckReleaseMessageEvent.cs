/*
 * Writes the string the client sends with this message into the log, and sends no reply.
 */
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class CheckReleaseMessageEvent : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.CheckVersion; } }


        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Logging.PrintLog("Zaltatro online at {0}", Msg.getString());
        }

    }

}
