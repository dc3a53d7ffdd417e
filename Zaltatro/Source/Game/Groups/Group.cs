/*
 * Plain field holder for a group's stored details and settings.
 */
using System;

namespace Zaltatro.Source.Game.Groups
{
    public class Group
    {
        internal int Id, OwnerId, RoomId, Type, Recommended, Views;
        internal string Name, Description, Badge, Created;
        internal byte Pane, Topics;
        internal string[] Colors;
    }
}
