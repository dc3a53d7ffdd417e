/*
 * Reads every user_tags row for the requested user id and sends that id, the row count and one tag
 * string per row.
 */
using System;
using System.Data;
using System.Linq;

using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GetUserTags : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.UserTags; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint user_id = Msg.getUInt32();
            // The id comes from the message, so any user's tags can be listed, not only the
            // requester's.
            DataTable Tags = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM user_tags WHERE user_id = '" + user_id + "'");

            Init(Composers.UserTags);
            AppendUInt32(user_id);
            AppendInt32(Tags.Rows.Count);
            foreach (DataRow row in Tags.Rows)
            {
                using (DatabaseReader dbReader = new DatabaseReader(row))
                {
                    // Column 2 of each row is taken as the tag text, giving one string for each
                    // row counted above.
                    AppendStringWithBreak(dbReader.getString(2));
                }
            }
            Send(Session);
        }
    }
}
