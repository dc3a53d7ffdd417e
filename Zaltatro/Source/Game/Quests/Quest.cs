/*
 * Holds one quest row read through DatabaseReader and writes it into a ServerMessage in a fixed
 * field order.
 */
using System.Data;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Game.Quests
{
    /// <summary>
    /// One row of the quests table.
    /// </summary>
    public class Quest
    {
        public uint Id;
        public string Category;
        public int SeriesNumber;
        public int GoalType;
        public int GoalData;
        public string Name;
        public int Reward;
        public string DataBit;

        /// <summary>
        /// The row must carry every column read below.
        /// </summary>
        public Quest(DataRow Row)
        {
            using (DatabaseReader Reader = new DatabaseReader(Row))
            {
                Id = Reader.getUInt32("id");
                Category = Reader.getString("category");
                SeriesNumber = Reader.getInt32("series_number");
                GoalType = Reader.getInt32("goal_type");
                GoalData = Reader.getInt32("goal_data");
                Name = Reader.getString("name");
                Reward = Reader.getInt32("reward");
                DataBit = Reader.getString("data_bit");
            }
        }

        /// <summary>
        /// The order here is the wire layout: moving a field shifts every field after it for
        /// whoever reads the message. Each string goes out as a 2-byte length and its UTF-8 bytes.
        /// </summary>
        public void Serialize(ServerMessage Message)
        {
            Message.AppendInt32(SeriesNumber);
            // The uint goes out as its four bytes, bits unchanged.
            Message.AppendUInt32(Id);
            Message.AppendStringWithBreak(Name);
            Message.AppendInt32(GoalType);
            Message.AppendInt32(GoalData);
            Message.AppendInt32(Reward);
            Message.AppendStringWithBreak(DataBit);
        }
    }
}
