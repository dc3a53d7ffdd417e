/*
 * Replies to a group members request with the group's name, room id and badge, followed by one
 * member entry built from fixed values. Each of the first three fields calls GroupManager.Parse
 * again, so the group is read from the database three times. Parse returns null for an unknown id,
 * so the id must exist.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GroupMembers : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.GroupMembers; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            int GroupId = Msg.getInt32();
            Init(2648);
            AppendInt32(GroupId);
            AppendStringWithBreak(Game.Groups.GroupManager.Parse(GroupId).Name);
            AppendInt32(Game.Groups.GroupManager.Parse(GroupId).RoomId);
            AppendStringWithBreak(Game.Groups.GroupManager.Parse(GroupId).Badge);
            // From here on every value is constant and does not depend on the group's actual
            // members.
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(0);
            AppendInt32(2);
            AppendStringWithBreak("Harmony");
            AppendStringWithBreak("");
            AppendStringWithBreak("");
            AppendBool(true);
            AppendInt32(14);
            AppendInt32(0);
            AppendInt32(0);
            AppendStringWithBreak("");
            Send(Session);
        }
    }
}
