/*
 * Answers the client's room-creation check with a flag and the limit 50. It counts the rooms owned
 * by the session's username and sends 1 only when that count is above 50, otherwise 0.
 */
using System.Data;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class CanCreateRoom : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.CheckRoomCreate; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.CanCreateRoom);
            // A null username is matched as an empty owner. For example, 51 rooms send 1, while
            // exactly 50 send 0.
            AppendInt32(HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM rooms WHERE owner = '" + MySqlHelper.EscapeString(Session.User._username ?? "") + "'").Rows.Count > 50 ? 1 : 0);
            AppendInt32(50);
            Send(Session);
        }
    }
}
