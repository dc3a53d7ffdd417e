/*
 * Answers the highest-scored navigator request with up to 50 rooms of any type and category,
 * highest score first, built through NavigatorManager.GetByQuery; the client message is ignored.
 */
namespace Zaltatro.Source.Packets
{
    using Zaltatro.Source.Sessions;
    using Zaltatro.Source.Messages;
    using HabboEvents;

    public class HighestScoredRooms : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.NavigatorHighestScored; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            string query = "SELECT * FROM rooms ORDER BY score DESC LIMIT 50";
            Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.GetByQuery(query, 1, ""));
        }
    }
}
