/*
 * Loads group records and a user's group memberships from the database into Group and
 * GroupMembership objects. Each row is read through a DatabaseReader that is disposed after use.
 * The two membership loaders share the same column mapping. One builds its query from a user id,
 * and the other runs a query string supplied by the caller.
 */
using Zaltatro.Source.Database;
using System;
using System.Collections.Generic;
using System.Data;

namespace Zaltatro.Source.Game.Groups
{
    public class GroupManager
    {
        #region Methods
        /// <summary>
        /// Returns null when no row matches, so callers must check the result before reading any
        /// field.
        /// </summary>
        public static Group Parse(int Id)
        {
            DataRow Row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM groups_details WHERE id = '"+Id+"'");
            if (Row == null)
                return null;

            using (DatabaseReader Reader = new DatabaseReader(Row))
            {
                return
                    new Group
                    {
                        Badge = Reader.getString("badge"),
                        Created = Reader.getString("created"),
                        Description = Reader.getString("description"),
                        Id = Reader.getInt32("id"),
                        Name = Reader.getString("name"),
                        OwnerId = Reader.getInt32("ownerid"),
                        Pane = Reader.getByte("pane"),
                        Recommended = Reader.getInt32("recommended"),
                        RoomId = Reader.getInt32("roomid"),
                        Topics = Reader.getByte("topics"),
                        Type = Reader.getInt32("type"),
                        Views = Reader.getInt32("views"),
                        Colors = Reader.getString("colors").Split(';'),
                    };
            }
        }

        /// <summary>
        /// Returns an empty list when the user has no memberships, and null only when the query
        /// yields no table.
        /// </summary>
        public static List<GroupMembership> Parse(uint UserId)
        {
            DataTable Row = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM groups_memberships WHERE userid = '" + UserId + "'");
            List<GroupMembership> Memberships = new List<GroupMembership>();
            if (Row == null)
                return null;

            foreach (DataRow DRow in Row.Rows)
            {
                using (DatabaseReader Reader = new DatabaseReader(DRow))
                {
                    GroupMembership Membership = new GroupMembership();
                    Membership.UserId = Reader.getUInt32("userid");
                    Membership.GroupId = Reader.getInt32("groupid");
                    // member_rank is read as text and then parsed, so a non-numeric value throws
                    // FormatException.
                    Membership.MemberRank = int.Parse(Reader.getString("member_rank"));
                    Membership.IsCurrent = Reader.getBool("is_current");
                    Membership.IsPending = Reader.getBool("is_pending");
                    Memberships.Add(Membership);
                }
            }
            return Memberships;
        }

        /// <summary>
        /// qry must select userid, groupid, member_rank, is_current and is_pending, or the reader
        /// calls below fail.
        /// </summary>
        public static List<GroupMembership> FromQuery(string qry)
        {
            DataTable Row = HarmonyEnvironment.dbManager.getOutput<DataTable>(qry);
            List<GroupMembership> Memberships = new List<GroupMembership>();
            if (Row == null)
                return null;

            foreach (DataRow DRow in Row.Rows)
            {
                using (DatabaseReader Reader = new DatabaseReader(DRow))
                {
                    GroupMembership Membership = new GroupMembership();
                    Membership.UserId = Reader.getUInt32("userid");
                    Membership.GroupId = Reader.getInt32("groupid");
                    Membership.MemberRank = int.Parse(Reader.getString("member_rank"));
                    Membership.IsCurrent = Reader.getBool("is_current");
                    Membership.IsPending = Reader.getBool("is_pending");
                    Memberships.Add(Membership);
                }
            }
            return Memberships;
        }
        #endregion
    }
}
