/*
 * Reads every row of friend_streaming and wraps each one in a Stream object, with no filtering by
 * user.
 */
using Zaltatro.Source.Database;
using System.Collections.Generic;
using System.Data;

namespace Zaltatro.Source.Game.Streaming
{
    public class FriendStream
    {
        public static List<Stream> GetWhileOffline()
        {
            List<Stream> Streams = new List<Stream>();

            foreach (DataRow Row in HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM friend_streaming").Rows)
            {
                Streams.Add(new Stream(Row));
            }
            return Streams;
        }
    }
}
