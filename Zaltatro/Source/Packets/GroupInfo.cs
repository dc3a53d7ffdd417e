/*
 * Answers a group information request by loading the group and the caller's membership in it. The
 * reply carries the name, description, badge, owner name, member count, creation date and two rank
 * flags. Nothing is sent when the group id has no record.
 */
using Zaltatro.Source.Game.Groups;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using System;
using System.Collections.Generic;
using System.Linq;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GroupInfo : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.GroupInfo; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            int GroupId = Msg.getInt32();
            // IDK is echoed back unchanged near the end of the reply.
            bool IDK = Msg.getBool();
            Group Group = GroupManager.Parse(GroupId);
            if (Group == null)
                return;
            // Keeps only memberships in this group; the first match decides both rank flags.
            List<GroupMembership> Membership = GroupManager.Parse(Session.User._id).FindAll(m => m.GroupId == GroupId);
            bool HasMembership = Membership != null && Membership.Count > 0;
            Init(Composers.GroupInfo);
            AppendInt32(GroupId);
            AppendBool(true);
            AppendInt32(0);
            AppendStringWithBreak(Group.Name);
            AppendStringWithBreak(Group.Description);
            AppendStringWithBreak(Group.Badge);
            AppendInt32(1);
            AppendStringWithBreak(HarmonyEnvironment.dbManager.getOutput<string>("SELECT username FROM users WHERE id = '" + Group.OwnerId + "'"));
            AppendInt32(1);
            // The member count is the row count of every membership for the group, pending ones
            // included.
            AppendInt32(HarmonyEnvironment.dbManager.getOutput<System.Data.DataTable>("SELECT * FROM groups_memberships WHERE groupid = '" + GroupId + "'").Rows.Count);
            AppendBool(false);
            AppendStringWithBreak(Group.Created);
            // Rank 3 sets the first flag; without a membership it falls back to whether the caller
            // owns the group. Only rank 2 sets the second flag.
            AppendBool((HasMembership ? (Membership[0].MemberRank == 3) : Group.OwnerId == Session.User._id));
            AppendBool((HasMembership ? (Membership[0].MemberRank == 2) : false));
            AppendStringWithBreak(HarmonyEnvironment.dbManager.getOutput<string>("SELECT username FROM users WHERE id = '" + Group.OwnerId + "'"));
            AppendBool(IDK);
            AppendBool(false);
            AppendInt32(0);
            Send(Session);
        }
    }
}
