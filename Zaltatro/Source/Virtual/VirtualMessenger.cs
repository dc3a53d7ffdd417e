using System.Collections.Generic;

using Zaltatro.Source.Database;
using System.Data;

namespace Zaltatro.Source.Virtual
{
    /// <summary>
    /// Requests and Buddies are reused on every call: each lookup clears the list, refills it, and
    /// returns that same list object.
    /// </summary>
    public class VirtualMessenger
    {
        public List<VirtualUser> Requests = new List<VirtualUser>();
        public List<VirtualUser> Buddies = new List<VirtualUser>();

        public List<VirtualUser> GetRequests(uint UserId)
        {
            DataTable Data = null;
            Requests.Clear();
            // Only requests addressed to this user are loaded. Each sender id costs one more query
            // on users.
            HarmonyEnvironment.dbManager.popOutput<DataTable>("SELECT * FROM `messenger_requests` WHERE `receiver` = '" + UserId + "'", out Data);
            foreach (DataRow Dr in Data.Rows)
            {
                DataRow FullUser = null;
                HarmonyEnvironment.dbManager.popOutput<DataRow>("SELECT * FROM `users` WHERE `id` = '" + (uint)Dr["sender"] + "'", out FullUser);
                Requests.Add(new VirtualUser(FullUser));
            }

            return Requests;
        }

        public List<VirtualUser> GetBuddies(uint UserId)
        {
            DataTable Friendship = null;
            Buddies.Clear();
            // Only friendship rows where this user is the sender are counted, and each receiver is
            // then loaded with its own query.
            HarmonyEnvironment.dbManager.popOutput<DataTable>("SELECT * FROM `messenger_friendships` WHERE `sender` = '" + UserId + "'", out Friendship);
            foreach (DataRow Dr in Friendship.Rows)
            {
                DataRow FullUser = null;
                HarmonyEnvironment.dbManager.popOutput<DataRow>("SELECT * FROM `users` WHERE `id` = '" + (uint)Dr["receiver"] + "'", out FullUser);
                Buddies.Add(new VirtualUser(FullUser));
            }
            return Buddies;
        }

        /// <summary>
        /// Each call reloads the buddy list from the database, which also replaces the contents of
        /// Buddies.
        /// </summary>
        internal bool HasBuddy(uint uid, uint BuddyId)
        {
            foreach (var virtual_user in GetBuddies(uid))
            {
                if (virtual_user._id == BuddyId)
                    return true;
            }
            return false;
        }
    }
}
