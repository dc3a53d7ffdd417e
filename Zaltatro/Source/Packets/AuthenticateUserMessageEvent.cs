/*
 * Handles the login-ticket message. It finds the users row whose auth_ticket matches the ticket,
 * builds the session's user, inventory and emblem manager, and registers the session under the
 * user id. It then sends a run of start-up messages. Each Init, Append and Send group builds and
 * sends one message in turn on this same instance, so the order of the calls below is the order
 * the client receives them. Staff above rank 5 get two extra messages before the rights message.
 * An unknown ticket ends the handler with no reply and no session state set.
 */
using System;
using System.Linq;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using MySql.Data.MySqlClient;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class AuthenticateUserMessageEvent : ServerMessage,IMessageEvent
    {
        public int Id
        {
            get { return Events.AuthenticateSso; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // The ticket is escaped before it goes into the query, and a null ticket is treated as
            // an empty one.
            string ticket = Msg.getString();
            int unknown = Msg.getInt32();
            System.Data.DataRow row = null;
            HarmonyEnvironment.dbManager.popOutput<System.Data.DataRow>("SELECT * FROM users WHERE auth_ticket = '" + MySqlHelper.EscapeString(ticket ?? "") + "'", out row);

            if(row == null)
            {
                return;
            }
            // The user is assigned before the inventory and emblem components, which are
            // constructed with the whole session.
            Session.User = new Virtual.VirtualUser(row);
            Session.User.InventoryComponent = new Game.Users.Inventory.InventoryComponent(Session);

            Session.EmblemManager = new Game.Users.Emblems.EmblemManager(Session);

            // If the user id is already in the session map, its existing entry is kept and this
            // session is not added.
            if (!HarmonyEnvironment.Sessions.ContainsKey(Session.User._id)) HarmonyEnvironment.Sessions.Add(Session.User._id, Session);

            Init(Composers.AuthenticationOk); // Start user authentication!
            Send(Session);


            // Ranks 6 and above receive message 1802 and the moderation-tools message, both with
            // fixed contents.
            if (Session.User._rank > 5)
            {
                Init(1802);
                AppendInt32(1);
                AppendInt32(1);
                AppendInt32(1);
                AppendInt32(1);
                AppendInt32(11);

                AppendInt32(1);
                AppendInt32(2);
                AppendStringWithBreak("hi");
                AppendInt32(1);
                AppendStringWithBreak("hi2");
                AppendInt32(3);
                AppendStringWithBreak("no");
                AppendStringWithBreak("Testuser zei hoi!:(");
                AppendInt32(1);
                AppendStringWithBreak("nameroom");
                AppendInt32(0);
                AppendStringWithBreak("-1");
                AppendInt32(1);
                AppendInt32(0);
                AppendStringWithBreak("");
                AppendInt32(0);
                AppendStringWithBreak("");
                Send(Session);


                Init(Composers.ModerationTools);
                AppendInt32(-1);
                AppendInt32(0);
                AppendInt32(1);

                AppendStringWithBreak("Action 1");
                AppendBool(false);
                AppendInt32(1);

                AppendStringWithBreak("Having sex");//Title
                AppendStringWithBreak("Is sure the solution");
                AppendInt32(0);
                AppendInt32(0);

                for (int i = 0; i < 7; i++)
                {
                    AppendBool(true);
                }
                AppendInt32(0);

                Send(Session);
            }

            Init(Composers.Fuserights);
            AppendInt32(2);
            // The rights message is a count of 2 followed by the user's rank.
            AppendUInt32(Session.User._rank);
            Send(Session);

            Init(1268);
            AppendInt32(14);
            Send(Session);


            // Every achievement group is written with its level thresholds. For example,
            // ACH_RoomEntry with three levels becomes RoomEntry, 3, then 1 and its need, 2 and its
            // need, 3 and its need.
            var ach = HarmonyEnvironment.Game.AchievementManager.GetAchievements;
            Init(Composers.BadgePointLimits);
            AppendInt32(ach.Count);

            foreach(Virtual.Achievement item in ach.Values)
            {
                AppendStringWithBreak(item.Group_Name.Replace("ACH_", ""));
                AppendInt32(item.Levels.Count);
                for(int i = 0; i < item.Levels.Count; i++)
                {
                    AppendInt32(i + 1);
                    // The lookup expects Levels keyed 1 through Count, so i + 1 maps loop index 0
                    // to level 1.
                    AppendInt32(item.Levels[i+1].Progress_Need);
                }
            }
            AppendBool(false);
            Send(Session);

            var priv = HarmonyEnvironment.Game.NavigatorManager.PrivateCategories;
            Init(Composers.PrivateRoomCategories);
            AppendInt32(priv.Count);
            foreach(var cat in priv)
            {
                AppendInt32(cat.Key);
                AppendStringWithBreak(cat.Value.Caption);
                // This flag tells the client whether the user's rank meets the category minimum.
                // For example, rank 3 against Min_Rank 5 gives false.
                AppendBool(cat.Value.Min_Rank <= Session.User._rank);
            }
            Send(Session);

            // Fixed chat settings: two entries, SAFE_CHAT and FULL_CHAT, each enabled and followed
            // by an empty string.
            Init(Composers.CivilizationProcess);
            AppendInt32(2);
            AppendStringWithBreak("SAFE_CHAT");
            AppendBool(true);
            AppendStringWithBreak("");
            AppendStringWithBreak("FULL_CHAT");
            AppendBool(true);
            AppendStringWithBreak("");
            Send(Session);

            var homeroom = Session.User._homeRoom;
            Init(Composers.HomeRoom); // Initialize Home Room
            // The home room id is written twice.
            AppendUInt32(homeroom);
            AppendUInt32(homeroom);
            Send(Session);
            Session.sendBroadcast("Welcome {0} to Zaltatro!", Session.User._username);
        }
    }
}
