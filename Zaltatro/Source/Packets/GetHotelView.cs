/*
 * Each class here is a packet handler. Id names the incoming event it answers. Invoke uses the
 * handler object itself as the outgoing ServerMessage: each Init, followed by Append calls and a
 * Send, makes up one reply. Because the same object can be re-initialised, one handler can send
 * several packets in a row. Data comes from Session.User, from database queries, or from the
 * shared HarmonyEnvironment state. GetUser also runs GetPurse and GetSubscription as new handler
 * instances, so the login reply is followed by the balance and subscription packets.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zaltatro.Source.Virtual;
using Zaltatro.Source.Configuration;
using Zaltatro.Source.Game.Users;
using HabboEvents;
namespace Zaltatro.Source.Packets
{
#region HotelView
    class GetUser : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.UserObject; } }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Fields are written one after another with no labels, so the order here must match
            // what the client reads. Adding or reordering an Append shifts every field after it.
            Init(Composers.UserObject);
            AppendUInt32(Session.User._id);
            AppendStringWithBreak(Session.User._username);
            AppendStringWithBreak(Session.User._look);
            AppendStringWithBreak(Session.User._gender);
            AppendStringWithBreak(Session.User._motto);
            AppendStringWithBreak(Session.User._mail);
            AppendBool(false);
            AppendInt32(Session.User._respect);
            AppendInt32(Session.User._dailyRespectPoints);
            AppendInt32(Session.User._dailyScratchPoints);
            AppendBool(false);
            AppendStringWithBreak("hi");
            AppendBool(false);
            AppendBool(false);
            Send(Session);
            // A second, separate packet that carries only the constant 1.
            Init(1122);
            AppendInt32(1);
            Send(Session);
            Init(Composers.HomeRoom);
            AppendInt32(1);
            AppendInt32(1);
            // GetPurse and GetSubscription run as fresh objects, so their packets are built
            // independently of this message. The incoming Msg is passed through, but neither
            // handler reads it.
            GetPurse Purse = new GetPurse();
            Purse.Invoke(Session, Msg);
            GetSubscription Sub = new GetSubscription();
            Sub.Invoke(Session, Msg);
        }
    }

    class GetHotelView : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.HotelView; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Six HotelViewParts packets are sent, each with exactly two strings. The first and
            // the last carry two empty strings. The strings are sent verbatim and are not built
            // from user data.
            Init(Composers.HotelViewParts);
            AppendStringWithBreak("");
            AppendStringWithBreak("");
            Send(Session);
            Init(Composers.HotelViewParts);
            AppendStringWithBreak("2012-11-09 19:00,hstarsa;2012-11-27 10:00,hstarsb");
            AppendStringWithBreak("hstarsb");
            Send(Session);
            Init(Composers.HotelViewParts);
            AppendStringWithBreak("2012-11-09 15:00,hstarsbots;2012-11-16 18:00,diarare;2012-11-19 12:00,xmasghost1;2012-11-22 17:00,xmasghost2;2012-11-22 17:45,xmasghost1;2012-11-23 05:00,xmasghost2;2012-11-23 05:45,xmasghost1;2012-11-25 21:00,xmasghost2;2012-11-25 21:45,xmasghost1;2012-11-26 07:00,xmasghost2;2012-11-26 07:45,xmasghost1;2012-11-28 22:00,xmasghost2;2012-11-25 22:45,xmasghost1;2012-11-29 09:00,xmasghost2;2012-11-29 09:45,xmasghost1;2012-11-30 14:00,");
            AppendStringWithBreak("xmasghost2");
            Send(Session);
            Init(Composers.HotelViewParts);
            AppendStringWithBreak("2012-11-09 19:00,hstarscompetition;2012-11-16 10:00,;2012-11-16 16:00,hstarssubmit;2012-11-19 10:00,;2012-11-19 12:00,hstarsvote;2012-11-22 12:00,");
            AppendStringWithBreak("hstarscompetition");
            Send(Session);
            Init(Composers.HotelViewParts);
            AppendStringWithBreak("2012-11-09 18:00,hspeedway;2012-11-15 15:00,hstarsdiamonds;2012-11-26 12:00,");
            AppendStringWithBreak("hspeedway");
            Send(Session);
            Init(Composers.HotelViewParts);
            AppendStringWithBreak("");
            AppendStringWithBreak("");
            Send(Session);
            // A container packet whose only field is the constant 0.
            Init(Composers.HotelViewContainer);
            AppendInt32(0);
            Send(Session);
            // The user id is sent as decimal text rather than as a number.
            Init(820);
            AppendStringWithBreak(Session.User._id.ToString());
            Send(Session);
        }
    }

    class GetPurse : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.Purse; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.CreditsBalance);
            // The credit balance is sent as text with ".0" appended, so 250 credits become
            // "250.0".
            AppendStringWithBreak(Session.User._credits + ".0");
            Send(Session);
            // This packet is built by User.UpdatePixels(0) and sent through Session.SendPacket,
            // not through this message object.
            Session.SendPacket(Session.User.UpdatePixels(0)); ///Activity Points
        }
    }

    class GetSubscription : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.Subscription; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Every value is a constant, so each user receives the same subscription reply.
            Init(Composers.Subscription);
            AppendStringWithBreak("club_habbo");
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(1);
            AppendBool(true);
            AppendBool(true);
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(1);
            Send(Session);
        }
    }

    class GetFriends : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.MessengerInit; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // GetBuddies queries the database on every call and refills the messenger's own
            // Buddies list. The count written below therefore equals the number of entries
            // serialized in the loop.
            var Friends = Session.User.GetMessenger().GetBuddies(Session.User._id);
            Init(Composers.Messenger);
            // Five constant integers come before the friend count and must stay in this position.
            AppendInt32(300);
            AppendInt32(300);
            AppendInt32(800);
            AppendInt32(1100);
            AppendInt32(0);
            AppendInt32(Friends.Count);
            foreach (var Friend in Friends)
            {
                Friend.SerializeMessenger(this);
            }
            // These two constants follow the friend entries. The first packet is sent before the
            // request list is built, so the two replies go out in this order.
            AppendInt32(100);
            AppendInt32(0);
            Send(Session);
            // friend requests
            List<VirtualUser> Requests = Session.User.GetMessenger().GetRequests(Session.User._id);
            // The request count is written twice, and each requester then contributes an id, a
            // name and a look string.
            Init(1167);
            AppendInt32(Requests.Count);
            AppendInt32(Requests.Count);
            foreach (VirtualUser vU in Requests)
            {
                AppendUInt32(vU._id);
                AppendStringWithBreak(vU._username);
                AppendStringWithBreak(vU._look);
            }
            Send(Session);
        }
    }

    class Achievements : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.Achievements; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.AchievementList);
            // The cache is keyed by group name, so the count and the loop cover one entry per
            // achievement group, not one per level row.
            AppendInt32(HarmonyEnvironment.Game.AchievementManager.GetAchievements.Count);
            foreach (var Achievement in HarmonyEnvironment.Game.AchievementManager.GetAchievements.Values)
            {
                // The level shown is the next one to reach: the stored level plus one, capped at
                // the level count. With 3 levels, a stored level of 1 shows 2, a stored level of 3
                // shows 4 capped to 3, and a user with no record shows 1.
                int Level = 1;
                UserAchievements Progress = null;
                if (Session.User.Achievements.ContainsKey(Achievement.Group_Name))
                    Progress = Session.User.Achievements[Achievement.Group_Name];

                if (Progress != null)
                    Level = Session.User.Achievements[Achievement.Group_Name].Level + 1;

                if (Level > Achievement.Levels.Count)
                    Level = Achievement.Levels.Count;
                // Levels is keyed by the database level number, so this lookup needs keys 1 to
                // Count to exist. Any gap makes the indexer throw KeyNotFoundException.
                var data = Achievement.Levels[Level];
                AppendUInt32(Achievement.Id);
                AppendInt32(Level);
                // The badge code is the group name with the level number appended, so a group
                // "Group" at level 2 gives "Group2".
                AppendStringWithBreak(Achievement.Group_Name + Level);
                AppendInt32(1);
                AppendInt32(data.Progress_Need);
                AppendInt32(data.Reward_Pixels);
                AppendInt32(0);
                AppendInt32(Achievement.getHave(Session, Achievement.Id)); // have count
                // The completed flag is true only when a stored record exists and its level has
                // reached the number of levels. Users with no record always get false.
                AppendBool(Progress != null ? Session.User.Achievements[Achievement.Group_Name].Level >= Achievement.Levels.Count : false);
                AppendStringWithBreak(Achievement.Category);
                AppendStringWithBreak("");
                AppendInt32(Achievement.Levels.Count); // maximum level
                AppendStringWithBreak("");
                AppendStringWithBreak("");
            }
            AppendBool(false);
            AppendBool(false);
            Send(Session);
        }
    }

    class Profile : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.Profile; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // The target user id is read before the in-room flag, which is echoed back at the end
            // of the reply.
            int user_id = Msg.getInt32();
            bool _in_room = Msg.getBool();
            System.Data.DataRow Row_of_user = null;
            // When no users row comes back, the viewer gets an alert containing the id and no
            // profile packet is sent.
            HarmonyEnvironment.dbManager.popOutput<System.Data.DataRow>("SELECT * FROM users WHERE id = '" + user_id + "'", out Row_of_user);
            if (Row_of_user == null)
            {
                Session.sendAlert("User with id {0} not found!", "", user_id);
                return;
            }
            VirtualUser user = new VirtualUser(Row_of_user);
            // HasBuddy reloads the viewer's buddy list from the database and searches it for the
            // viewed user's id.
            bool virtual_user_is_buddy = Session.User.GetMessenger().HasBuddy(Session.User._id, user._id);
            // The viewed user counts as online when the session table holds an entry keyed by
            // their id.
            bool is_online = HarmonyEnvironment.Sessions.ContainsKey((uint)user_id);
            System.Collections.Generic.List<Zaltatro.Source.Game.Groups.GroupMembership> groups = Zaltatro.Source.Game.Groups.GroupManager.Parse(user._id);
            Init(Composers.Profile);
            AppendUInt32(user._id);
            AppendStringWithBreak(user._username);
            AppendStringWithBreak(user._look);
            AppendStringWithBreak(user._motto);
            AppendStringWithBreak(user._accountCreated);
            AppendInt32(0);
            // The friend count comes from a fresh query on the viewed user's own messenger.
            AppendInt32(user.GetMessenger().GetBuddies(user._id).Count);
            AppendBool(virtual_user_is_buddy);
            AppendBool(false); //HC
            AppendBool(is_online);
            AppendInt32(groups.Count);
            foreach (var group in groups)
            {
                AppendInt32(group.GroupId);
                // Each membership needs a second GroupManager lookup by group id to get the group
                // name and badge.
                Zaltatro.Source.Game.Groups.Group group_details = Zaltatro.Source.Game.Groups.GroupManager.Parse(group.GroupId);
                AppendStringWithBreak(group_details.Name);
                AppendStringWithBreak(group_details.Badge);
                AppendStringWithBreak("");
                AppendStringWithBreak("");
                AppendBool(group.IsCurrent);
            }
            AppendInt32(0);
            AppendBool(_in_room);
            Send(Session);
        }
    }

    class Chat : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.MessengerChat; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
        }
    }

    class GameCenter : ServerMessage, IMessageEvent
    {
        /// <summary>
        /// This handler and its Init use literal ids instead of Events/Composers constants. It
        /// sends one fixed game entry and one player entry built from the requesting user.
        /// </summary>
        public int Id { get { return 12360; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(3587);

            AppendInt32(1);
            { //game list
                AppendStringWithBreak("SnowStorm level 9");
                AppendInt32(0);
                AppendInt32(9);
                AppendInt32(1);
                AppendInt32(10);
                AppendStringWithBreak("CuteB");
            }

            AppendInt32(1);
            AppendInt32(1);
            { //current players
                AppendUInt32(Session.User._id);
                AppendStringWithBreak(Session.User._username);
                AppendStringWithBreak(Session.User._look);
                AppendStringWithBreak(Session.User._gender);
                AppendInt32(-1);
                AppendInt32(0);
                AppendInt32(0);
                AppendInt32(10);
            }

            Send(Session);
        }
    }

    class BadgesInv : ServerMessage, IMessageEvent
    {
        public int Id {get { return Events.BadgesInventory; } }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Two lists are sent: every badge the user owns as id and code, then only the badges
            // with a slot above 0, as slot and code.
            Init(Composers.Badges);
            AppendInt32(Session.EmblemManager.Emblems.Count());
            foreach (var emblem in Session.EmblemManager.Emblems)
            {
                AppendInt32(emblem.Id);
                AppendStringWithBreak(emblem.Badge_Id);
            }
            // Where is evaluated lazily, so Count() and the foreach each filter the emblems again.
            var slotted = Session.EmblemManager.Emblems.Where(i => i.Badge_Slot > 0);
            AppendInt32(slotted.Count());
            foreach (var emblem in slotted)
            {
                AppendInt32(emblem.Badge_Slot);
                AppendStringWithBreak(emblem.Badge_Id);
            }
            Send(Session);
        }
    }

    class SetBadges : ServerMessage, IMessageEvent
    {
        public int Id { get { return 2487; } }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            /**
             * DELETE ALL SLOTS NOW.. 
             * 
            */
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE user_badges SET badge_slot = '0' WHERE user_id = '" + Session.User._id + "'");
            // Every slot is cleared in the database and in memory before the request is read. Any
            // badge left out of the request therefore ends up unworn.
            Session.EmblemManager.Emblems.ForEach(x => x.Badge_Slot = 0);
            // Exactly five slot/badge pairs are read from the message. An empty badge name, or a
            // badge the user does not own, leaves that slot empty.
            for (int i = 0; i < 5; i++)
            {
                int slotId = Msg.getInt32();
                string Badge = Msg.getString();
                if (Badge == "")
                    continue;
                var emblem = Session.EmblemManager.Emblems.Where(a => a.Badge_Id == Badge);
                if (!emblem.Any())
                    continue;
                // Only the first matching emblem gets the slot in memory. The database update,
                // however, matches every row with this badge id for the user.
                emblem.First().Badge_Slot = slotId;
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE user_badges SET badge_slot = '" + slotId + "' WHERE badge_id = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(Badge ?? "") + "' AND user_id = '" + Session.User._id + "'");
            }
            // The reply lists the badges that ended up slotted, after all five pairs have been
            // processed.
            var slotted = Session.EmblemManager.Emblems.Where(i => i.Badge_Slot > 0);
            Init(Composers.WearingBadges);
            AppendUInt32(Session.User._id);
            AppendInt32(slotted.Count());
            foreach (var emblem in slotted)
            {
                AppendInt32(emblem.Badge_Slot);
                AppendStringWithBreak(emblem.Badge_Id);
            }
            Send(Session);
        }
    }

    class GetWardrobe : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.GetWardrobe; } }
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            DataTable Data = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM `user_wardrobe` WHERE `user_id` = '" + Session.User._id + "'");
            Init(Composers.Wardrobe);
            // The constant 1 comes first, then the row count, then a slot id, look and gender for
            // each wardrobe row.
            AppendInt32(1);
            AppendInt32(Data.Rows.Count);
            foreach (DataRow Dr in Data.Rows)
            {
                using (DatabaseReader reader = new DatabaseReader(Dr))
                {
                    AppendInt32(reader.getInt32("slot_id"));
                    AppendStringWithBreak(reader.getString("look"));
                    AppendStringWithBreak(reader.getString("gender"));
                }
            }
            Send(Session);
        }
    }

    class ChangeLooks : ServerMessage, IMessageEvent
    {
        public int Id {get{return Events.ChangeFigure;}}
        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // Gender is read before look, which matches the order the client writes them.
            string gender = Msg.getString();
            string look = Msg.getString();
            Session.User._look = look;
            Session.User._gender = gender;
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET look = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(look ?? "") + "', gender = '" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(gender ?? "") + "' WHERE id = '" + Session.User._id + "'");
            // The update is sent twice to the same session: first with -1 in the id field, then
            // with the user's real id. Both copies carry the new look and gender and the current
            // motto.
            Init(Composers.RoomUpdateUser);
            AppendInt32(-1);
            AppendStringWithBreak(look);
            AppendStringWithBreak(gender);
            AppendStringWithBreak(Session.User._motto);
            AppendInt32(0);
            Send(Session);
            Init(Composers.RoomUpdateUser);
            AppendUInt32(Session.User._id);
            AppendStringWithBreak(look);
            AppendStringWithBreak(gender);
            AppendStringWithBreak(Session.User._motto);
            AppendInt32(0);
            Send(Session);
        }
    }
#endregion
}
