/*
 * Holds one user's columns, copied once from a data row in the constructor, and writes parts of
 * them into outgoing messages: a friend entry for the friends list and the activity-point and
 * crystal balance.
 */
using System.Collections.Generic;
using System.Data;
using HabboEvents;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Users.Inventory;

namespace Zaltatro.Source.Virtual
{
    /// <summary>
    /// A user of the users table; a null row gives empty values.
    /// </summary>
    public class VirtualUser
    {
        public uint _id, _rank, _homeRoom;
        public int _credits, _activityPoints, _crystals, _respect, _dailyRespectPoints, _dailyScratchPoints;
        public string _username, _look, _gender, _motto, _mail, _accountCreated;
        public InventoryComponent InventoryComponent;
        /// <summary>
        /// Keyed by string; the constructor leaves it empty.
        /// </summary>
        internal Dictionary<string, UserAchievements> Achievements = new Dictionary<string, UserAchievements>();

        public VirtualUser(DataRow Row)
        {
            // Each field reads one column by name through the reader, and the reader is disposed
            // once every column has been read.
            using (DatabaseReader Reader = new DatabaseReader(Row))
            {
                _id = Reader.getUInt32("id");
                _rank = Reader.getUInt32("rank");
                _homeRoom = Reader.getUInt32("home_room");
                _credits = Reader.getInt32("credits");
                _activityPoints = Reader.getInt32("activity_points");
                _crystals = Reader.getInt32("crystals");
                _respect = Reader.getInt32("respect");
                _dailyRespectPoints = Reader.getInt32("daily_respect_points");
                _dailyScratchPoints = Reader.getInt32("daily_scratch_points");
                _username = Reader.getString("username");
                _look = Reader.getString("look");
                _gender = Reader.getString("gender");
                _motto = Reader.getString("motto");
                _mail = Reader.getString("mail");
                _accountCreated = Reader.getString("account_created");
            }
        }

        /// <summary>
        /// A new messenger each call.
        /// </summary>
        public VirtualMessenger GetMessenger()
        {
            return new VirtualMessenger();
        }

        /// <summary>
        /// This user as one friend of the friends list (3410).
        /// </summary>
        public void SerializeMessenger(ServerMessage Message)
        {
            // The receiver reads these fields by position, so inserting or reordering appends
            // changes the entry it sees.
            Message.AppendUInt32(_id);
            Message.AppendStringWithBreak(_username);
            Message.AppendInt32(1);
            // Online flag: true while HarmonyEnvironment.Sessions holds an entry for this id at
            // the moment of serializing.
            Message.AppendBool(HarmonyEnvironment.Sessions.ContainsKey(_id));
            Message.AppendBool(false);
            Message.AppendStringWithBreak(_look);
            Message.AppendInt32(0);
            Message.AppendStringWithBreak(_motto);
        }

        /// <summary>
        /// The pixel balance (3817), which GetPurse sends too; the caller has already applied the
        /// change.
        /// </summary>
        public ServerMessage UpdatePixels(int Change)
        {
            ServerMessage Message = new ServerMessage(Composers.ActivitypointsBalance);
            // 2 matches the two pairs that follow, each a type number and a balance: 0 with
            // activity points, 105 with crystals. The fields' current values are sent, so the
            // Change argument adds nothing to the message.
            Message.AppendInt32(2);
            Message.AppendInt32(0);
            Message.AppendInt32(_activityPoints);
            Message.AppendInt32(105);
            Message.AppendInt32(_crystals);
            return Message;
        }
    }
}
