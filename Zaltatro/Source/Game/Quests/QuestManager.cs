using System.Collections.Generic;
using System.Linq;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using System.Data;

namespace Zaltatro.Source.Game.Quests
{
    /// <summary>
    /// Holds every quest grouped by its Category value, one list per category. LoadAll fills it.
    /// </summary>
    public class QuestManager
    {
        /// <summary>
        /// Quests that are in Key are middle categories, each List of Quest has different categorys.
        /// </summary>
        public Dictionary<string, List<Quest>> Quests = new Dictionary<string, List<Quest>>();

        public void LoadAll()
        {
            DataTable questTable = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM `quests`");

            Quest singleQuest;
            foreach (DataRow row in questTable.Rows)
            {
                singleQuest = new Quest(row);
                // A category's list is created together with its first quest, so each key always
                // holds at least one quest.
                if (!this.Quests.ContainsKey(singleQuest.Category)) // When there is no Category yet, then add it first.
                {
                    this.Quests.Add(singleQuest.Category, new List<Quest>());
                    this.Quests[singleQuest.Category].Add(singleQuest);
                }
                else // (Else) when there is an category alrdy, then add the quest to it.
                    this.Quests[singleQuest.Category].Add(singleQuest);
            }

            Logging.PrintLog("Loaded {0} quests!", this.Quests.Count);
        }

        /// <summary>
        /// One block per category: Category, a zero, quests.Count and one quest. That quest is the
        /// session's QuestId where it belongs to this category, else the category's first quest.
        /// </summary>
        public void Serialize(SessionComponent session, string Category, List<Quest> quests, ServerMessage message)
        {
            Quest first = quests[0];
            if (session.QuestId != 0)
            {
                DataRow row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM quests WHERE id = '" + session.QuestId + "'");
                Quest questInside = new Quest(row);

                if (questInside.Category == Category)
                    first = questInside;
            }

            message.AppendStringWithBreak(Category);
            message.AppendInt32(0);
            message.AppendInt32(quests.Count);

            // Only one quest of the list is written, even though the count covers the whole
            // list.
            first.Serialize(message); // append the active or first element to packet
        }
    }
}
