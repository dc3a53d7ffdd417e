/*
 * Answers the navigator's own-rooms request by sending the room list NavigatorManager builds for
 * the session user's username; the message body is not read.
 */
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class GetOwnRooms : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.NavigatorOwnRooms; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.GetRoomsByOwner(Session.User._username));
        }
    }
}
