/*
 * Lists the groups the session user belongs to, in message 2172. GroupManager.Parse is called with
 * the user id to get the memberships. It is then called once per membership with the group id to
 * load that group's name, badge and first two colours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltatro.Source.Game.Groups;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
    class GroupFurniPage : ServerMessage, IMessageEvent
    {
        public int Id { get { return 3448; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            List<GroupMembership> myGroups = GroupManager.Parse(Session.User._id);

            Init(2172);
            AppendInt32(myGroups.Count);
            foreach (GroupMembership membership in myGroups)
            {
                Group myGroup = GroupManager.Parse(membership.GroupId);

                AppendInt32(membership.GroupId);
                AppendStringWithBreak(myGroup.Name);
                AppendStringWithBreak(myGroup.Badge);
                // Each group must have at least two colour entries.
                AppendStringWithBreak(myGroup.Colors[0]);
                AppendStringWithBreak(myGroup.Colors[1]);
                AppendBool(false);
            }
            Send(Session);
        }
    }
}
