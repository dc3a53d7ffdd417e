/*
 * Builds the popular-tags reply by adding each room's current user count to every tag in its
 * semicolon-separated tags column, then sending all tags with their totals in ascending order of
 * total.
 */
using System;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using System.Collections.Generic;
using Zaltatro.Source.Database;
using System.Data;
using System.Linq;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class SearchableTags : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.NavigatorPopularTags; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            DataTable dTable = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT rooms.tags, rooms.users_now FROM rooms");
            Dictionary<string, int> tags = new Dictionary<string, int>();
            foreach (DataRow row in dTable.Rows)
            {
                DatabaseReader drRooms = new DatabaseReader(row);
                string[] _tags = drRooms.getString("tags").Split(';');

                foreach (string tag in _tags)
                {
                    // A tag used by several rooms gathers all their users: a room tagged "a;b"
                    // with 3 users and one tagged "a" with 2 give a=5 and b=3.
                    if (tags.ContainsKey(tag))
                        tags[tag] += drRooms.getInt32("users_now");
                    else
                        tags.Add(tag, drRooms.getInt32("users_now"));
                }
            }

            List<KeyValuePair<string, int>> keyValueTags = new List<KeyValuePair<string, int>>(tags);
            // The ascending comparison puts the least-populated tags first, so the example is sent
            // as b 3, then a 5; List.Sort is not stable, so equal totals have no fixed order.
            keyValueTags.Sort(delegate(KeyValuePair<string, int> FirstPair, KeyValuePair<string, int> NextPair)
            {
                return FirstPair.Value.CompareTo(NextPair.Value);
            });

            Init(Composers.PopularTags);
            // The reply is the tag count followed by one name and total pair per tag, with no cap
            // on how many tags are sent.
            this.AppendInt32(keyValueTags.Count());
            foreach (KeyValuePair<string, int> kvp in keyValueTags)
            {
                this.AppendStringWithBreak(kvp.Key);
                this.AppendInt32(kvp.Value);
            }
            Send(Session);
        }
    }
}
