/*
 * One stream entry read from a row and written into a message. Only Id, Type1, Type2, Text and
 * Data vary; every other field written is a constant.
 */
using Zaltatro.Source.Messages;
using System.Data;

namespace Zaltatro.Source.Game.Streaming
{
    public class Stream
    {
        public int Id;
        public int Type1;
        public int Type2;
        public string Text;
        public string Data;

        /// <summary>
        /// The int columns are unboxed exactly. The text columns go through ToString, so DBNull
        /// becomes "".
        /// </summary>
        public Stream(DataRow Row)
        {
            Id = (int)Row["id"];
            Type1 = (int)Row["type_1"];
            Type2 = (int)Row["type_2"];
            Text = Row["text"].ToString();
            Data = Row["extradata"].ToString();
        }

        public void Serialize(ServerMessage msg)
        {
            // Field order is fixed: Id and Type1, four constant strings, Type2 between two
            // constant 1s, a true flag, an empty string, then Text and Data.
            msg.AppendInt32(Id);
            msg.AppendInt32(Type1);
            msg.AppendStringWithBreak("-1");
            msg.AppendStringWithBreak("");
            msg.AppendStringWithBreak("null");
            msg.AppendStringWithBreak("");
            msg.AppendInt32(1);
            msg.AppendInt32(Type2);
            msg.AppendInt32(1);
            msg.AppendBool(true);
            msg.AppendStringWithBreak("");
            msg.AppendStringWithBreak(Text);
            msg.AppendStringWithBreak(Data);
        }
    }
}
