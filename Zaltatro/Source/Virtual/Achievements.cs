/*
 * Achievement data as loaded from the database. CacheAchievements groups the achievements table by
 * group name into one Achievement per group, with its levels keyed by level number. A user's
 * progress is a UserAchievements record held in User.Achievements under the same group name.
 * ProgressAchievement and the achievement list handler compare that stored level with Levels.Count
 * and read the next level's requirement. getHave supplies the current count that is compared with
 * Progress_Need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Database;
using Zaltatro.Source.Core;

namespace Zaltatro.Source.Virtual
{
    public class AchievementLevel
    {
        internal int Reward_Pixels;
        internal int Reward_Points;
        internal int Progress_Need;

        public AchievementLevel()
        {
        }
    }

    public class Achievement
    {
        internal uint Id;
        internal string Group_Name;
        internal string Category;

        /// <summary>
        /// Keys are the database level numbers, and callers index them from 1 up to Levels.Count.
        /// </summary>
        internal Dictionary<int, AchievementLevel> Levels = new Dictionary<int, AchievementLevel>();

        internal int getHave(SessionComponent session, uint AchievementId)
        {
            // Only ids 1 and 5 have a source: the number of the user's tag rows, and the
            // respect_given column. Every other id reports 0, so its requirement can only be met
            // when Progress_Need is 0 or less.
            if (AchievementId == 1)
                return HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM user_tags WHERE user_id = '" + session.User._id + "'").Rows.Count;
            else if (AchievementId == 5)
                return HarmonyEnvironment.dbManager.getOutput<int>("SELECT respect_given FROM users WHERE id = '" + session.User._id + "'");
            return 0;
        }
    }

    public class VirtualAchievements
    {
        internal Dictionary<string, Achievement> GetAchievements = new Dictionary<string, Achievement>();

        internal void CacheAchievements()
        {
            // The dictionary is cleared first, so calling this again replaces the cache instead of
            // adding to it.
            GetAchievements.Clear();
            DataTable Data = new DataTable();
            HarmonyEnvironment.dbManager.popOutput<DataTable>("SELECT * FROM achievements", out Data);
            foreach (DataRow Row in Data.Rows)
            {
                var a = new Achievement();
                a.Category = Row["category"].ToString();
                a.Group_Name = Row["group_name"].ToString();

                // These casts unbox the column values, so each column's type must be exactly uint
                // or int. Any other type throws InvalidCastException.
                a.Id = (uint)Row["id"];
                // Only the first row of a group supplies Id and Category. Later rows of that group
                // add just a level. A repeated level number within one group makes Dictionary.Add
                // throw ArgumentException.
                if (GetAchievements.ContainsKey(a.Group_Name))
                {
                    GetAchievements[a.Group_Name].Levels.Add((int)Row["level"], new AchievementLevel() { Progress_Need = (int)Row["progress_needed"], Reward_Pixels = (int)Row["reward_pixels"], Reward_Points = (int)Row["reward_points"]});
                }
                else
                {
                    GetAchievements.Add(a.Group_Name, a);
                    GetAchievements[a.Group_Name].Levels.Add((int)Row["level"], new AchievementLevel() { Progress_Need = (int)Row["progress_needed"], Reward_Pixels = (int)Row["reward_pixels"], Reward_Points = (int)Row["reward_points"]});
                }
            }
            Logging.PrintLog("Cached {0} Achievements!",GetAchievements.Count);
        }

        /// <summary>
        /// An unknown group returns at once. A user with no record gets one at level 0, and a user
        /// already at the top level returns. Otherwise the next level's Progress_Need is compared
        /// with getHave. For example, a stored level 1 out of 3 levels checks the requirement of
        /// level 2.
        /// </summary>
        public void ProgressAchievement(SessionComponent Client, string AchievementGroup, int Amount)
        {
            if (!GetAchievements.ContainsKey(AchievementGroup))
                return;
            // Fetch requested achievement.
            var Achievement = GetAchievements[AchievementGroup];

            // Fetch the user's current progress from achievement..
            var Progress = Client.User.Achievements.ContainsKey(AchievementGroup) ? Client.User.Achievements[AchievementGroup] : null;

            if (Progress == null)
            {
                // The new level-0 record stays in the user's dictionary even when the progress
                // check below fails.
                Progress = new UserAchievements(AchievementGroup, 0);
                Client.User.Achievements.Add(Progress.AchievementGroup, Progress);
                
            }

            if (Progress != null && Progress.Level == Achievement.Levels.Count)
            {
                return;
            }

            // Declare variables that are needed
            int TargetLevel = (Progress != null ? Progress.Level + 1 : 1);
            if (TargetLevel > Achievement.Levels.Count)
                TargetLevel = Achievement.Levels.Count;
            var Data = Achievement.Levels[TargetLevel];
            int NewProgressLevel = (Progress != null ? Progress.Level : 0);
            int NewLevel = NewProgressLevel + 1;
            if (NewLevel > Achievement.Levels.Count)
                NewLevel = Achievement.Levels.Count;

            // Check if the current count is big enough to progress.
            if (Achievement.getHave(Client, Achievement.Id) < Data.Progress_Need)
                return;

            NewProgressLevel++;
            NewLevel++;
        }
    }

    class UserAchievements
    {
        public string AchievementGroup;
        public int Level;

        public UserAchievements(string AchievementGroup, int Level)
        {
            this.AchievementGroup = AchievementGroup;
            this.Level = Level;
        }
    }
}
