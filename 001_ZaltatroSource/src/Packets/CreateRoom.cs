using System;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Packets
{
    class CreateRoom : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 3913; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            string caption = Msg.getString();
            string model = Msg.getString();

            HarmonyEnvironment.dbManager.getOutput<Action>("INSERT INTO rooms (caption, model_name, owner) VALUES ('" + MySqlHelper.EscapeString(caption) + "', '" + MySqlHelper.EscapeString(model) + "', '" + MySqlHelper.EscapeString(Session.User._username ?? "") + "')");
            uint id = HarmonyEnvironment.dbManager.getOutput<uint>("SELECT max(id) FROM rooms");

            Init(521);
            AppendUInt32(id);
            AppendStringWithBreak(caption);
            Send(Session);
        }
    }
}
