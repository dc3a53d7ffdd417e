/*
 * Message handler keyed by the navigator frontpage event id; on invoke it builds the frontpage
 * through NavigatorManager and sends it to the requesting session.
 */
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class GetPublics : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.NavigatorFrontpage; }
        }

        /// <summary>
        /// Nothing is read from Msg, so the reply does not depend on the request's contents.
        /// </summary>
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Answers with the navigator frontpage of public rooms.
            Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.SerializeFrontpage());
        }
    }
}
