using System.Data;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Packets
{
    class CanCreateRoom : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 577; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            Init(398);
            AppendInt32(HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM rooms WHERE owner = '" + MySqlHelper.EscapeString(Session.User._username ?? "") + "'").Rows.Count > 50 ? 1 : 0);
            AppendInt32(50);
            Send(Session);
        }
    }
}
