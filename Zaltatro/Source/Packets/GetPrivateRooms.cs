using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class GetPrivateRooms : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.NavigatorRooms; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // int.Parse throws if the client sends a value that is not a number.
            int CategoryId = int.Parse(Msg.getString());
            string query;
            // -1 lists the 50 most populated private rooms of every category, the most users first.
            // Any other id lists all rooms in that category, uncapped, sorted ascending by users_now.
            if (CategoryId == -1)
            {
                query = "SELECT * FROM rooms WHERE roomtype = 'private' ORDER BY users_now DESC LIMIT 50";
                Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.GetByQuery(query, 1, CategoryId.ToString()));
            }
            else
            {
                query = "SELECT * FROM rooms WHERE category = '" + CategoryId + "' ORDER BY users_now";
                Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.GetByQuery(query, 1, CategoryId.ToString()));
            }
        }
    }
}
