/*
 * Handles a navigator text search: text starting with "owner:" lists that owner's rooms, and any
 * other text is matched as a substring of room captions or descriptions.
 */
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using MySql.Data.MySqlClient;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class Search : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.NavigatorSearch; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            string text = Msg.getString();

            int type = 0;

            if (text.StartsWith("owner:"))
                type = 1;

            if (type == 0)
            {
                // Escaping keeps quotes in the text inside the LIKE literals; the raw text, not
                // the escaped one, is what goes to GetByQuery.
                string escapedText = MySqlHelper.EscapeString(text);
                string query = "SELECT * FROM rooms WHERE caption LIKE '%" + escapedText + "%' OR description LIKE '%" + escapedText + "%'";
                Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.GetByQuery(query, 8, text));
            }
            else if (type == 1)
            {
                // Replace drops every "owner:" in the text, not only the leading one, so
                // "owner:owner:x" becomes "x".
                Session.SendPacket(HarmonyEnvironment.Game.NavigatorManager.GetRoomsByOwner(text.Replace("owner:", "")));
            }
        }
    }
}
