/*
 * A plain record of one user's membership in a group: the user's rank, and whether the membership
 * is current or still pending.
 */
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
namespace Zaltatro.Source.Game.Groups
{
    public class GroupMembership
    {
        public uint UserId;
        public int GroupId;
        public int MemberRank;
        public bool IsCurrent;
        public bool IsPending;
    }
}
