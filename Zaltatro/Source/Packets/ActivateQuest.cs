/*
 * Handles message 74 by storing the requested quest id on the session and loading that quest's
 * row. The reply carries its category, a 0, the number of quests in that category, and the quest's
 * own serialized fields.
 */
using Zaltatro.Source.Game.Quests;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using System;
using System.Linq;

namespace Zaltatro.Source.Packets
{
    class ActivateQuest : ServerMessage, IMessageEvent
    {
        public int Id { get { return 74; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            uint QuestId = Msg.getUInt32();
            Session.QuestId = QuestId;

            Quest Quest = new Quest(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM quests WHERE id = '" + QuestId + "'"));
            Init(1750);
            AppendStringWithBreak(Quest.Category);
            AppendInt32(0);
            // The quest's category must be a key in QuestManager.Quests, or this lookup throws.
            AppendInt32(HarmonyEnvironment.Game.QuestManager.Quests[Quest.Category].Count);
            Quest.Serialize(this);
            Send(Session);
        }
    }
}
