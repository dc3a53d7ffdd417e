/*
 * Lists rooms whose tags column contains the sent tag as a substring, fewest current users first,
 * so "ab" also matches a room tagged "cab".
 */
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using MySql.Data.MySqlClient;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class SearchByTag : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.NavigatorSearchByTag; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            string tag = Msg.getString();
            // A null tag is turned into an empty string before escaping, and the pattern then
            // matches every row whose tags are not null.
            string query = "SELECT * FROM rooms WHERE tags LIKE '%" + MySqlHelper.EscapeString(tag ?? string.Empty) + "%' ORDER BY users_now";
            Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.GetByQuery(query, 1, tag));
        }
    }
}
