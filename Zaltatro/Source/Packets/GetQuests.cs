/*
 * Replies with every quest category: the category count, then each category serialized by
 * QuestManager for this session, then a trailing true. The count matches the loop because both
 * read the same dictionary.
 */
using Zaltatro.Source.Game.Quests;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaltatro.Source.Packets
{
    class GetQuests : ServerMessage, IMessageEvent
    {
        public int Id { get { return 1737; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Dictionary<string, List<Quest>> Quests = HarmonyEnvironment.Game.QuestManager.Quests;
            Init(3010);
            AppendInt32(Quests.Count);
            foreach (KeyValuePair<string, List<Quest>> Categories in Quests)
            {
                HarmonyEnvironment.Game.QuestManager.Serialize(Session, Categories.Key, Categories.Value, this);
            }
            AppendBool(true);
            Send(Session);
        }
    }
}
