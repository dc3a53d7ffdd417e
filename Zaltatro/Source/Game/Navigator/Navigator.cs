/*
 * Loads public rooms and private room categories from the database into dictionaries keyed by id,
 * and builds navigator messages from them and from room rows. Each Cache method clears its
 * dictionary first, so calling it again reloads rather than appends. SerializeFrontpage sends only
 * what CachePublics has loaded. Room lists go from a DataTable through GetRooms into RoomData,
 * then SerializeRooms writes them.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using HabboEvents;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Game.Navigator
{
    public class PrivateCategory
    {
        public int Id;
        public string Caption;
        public uint Min_Rank;
    }

    public class Navigator
    {
        public Dictionary<int, Public> Publics = new Dictionary<int, Public>();
        public Dictionary<int, PrivateCategory> PrivateCategories = new Dictionary<int, PrivateCategory>();

        /// <summary>
        /// Dictionary.Add throws on a repeated id, so ids in the table must be unique; ORDER BY id
        /// fixes the order entries are added.
        /// </summary>
        public void CachePublics()
        {
            Publics.Clear();
            foreach (DataRow Row in HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM navigator_publics ORDER BY id").Rows)
            {
                Public Public = Public.Parse(Row);
                Publics.Add(Public.Id, Public);
            }
            Logging.PrintLog("Cached {0} Navigator Publics!", Publics.Count);
        }

        public void CachePrivateCategories()
        {
            PrivateCategories.Clear();
            foreach (DataRow Row in HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM navigator_flatcats ORDER BY id").Rows)
            {
                // These unboxing casts need exact column types, a signed int for id and an
                // unsigned int for min_rank, or an InvalidCastException is thrown.
                PrivateCategory Category = new PrivateCategory { Id = (int)Row["id"], Caption = (string)Row["caption"], Min_Rank = (uint)Row["min_rank"] };
                PrivateCategories.Add(Category.Id, Category);
            }
            Logging.PrintLog("Cached {0} Private Categories!", PrivateCategories.Count);
        }

        /// <summary>
        /// The room that sessions are in already, so that they share one; else its row.
        /// </summary>
        public RoomData GetRoomsById(uint Id)
        {
            List<SessionComponent> Sessions;
            // A room id that is in the live map but has no sessions still falls through to a
            // database read.
            if (HarmonyEnvironment.Rooms.TryGetValue(Id, out Sessions) && Sessions.Count > 0)
                return Sessions[0].Room;
            return RoomData.Parse(HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM rooms WHERE id = @id", new MySqlParameter("@id", Id)));
        }

        public List<RoomData> GetRoomListByOwner(string Owner)
        {
            return GetRooms(HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM rooms WHERE owner = @owner", new MySqlParameter("@owner", Owner)));
        }

        public ServerMessage GetRoomsByOwner(string Owner)
        {
            // Mode is fixed at 5 and the owner name fills the text field.
            return SerializeRooms(5, Owner, GetRoomListByOwner(Owner));
        }

        public ServerMessage GetByQuery(string Query, int Mode, string Text)
        {
            return SerializeRooms(Mode, Text, GetRooms(HarmonyEnvironment.dbManager.getOutput<DataTable>(Query)));
        }

        public ServerMessage SerializeFrontpage()
        {
            ServerMessage Message = new ServerMessage(Composers.Publics);
            // The count goes first and matches the entries written after it, since both read the
            // same dictionary.
            Message.AppendInt32(Publics.Count);
            foreach (Public Public in Publics.Values)
            {
                Public.Serialize(Message);
            }
            return Message;
        }

        private static List<RoomData> GetRooms(DataTable Table)
        {
            List<RoomData> Rooms = new List<RoomData>();
            foreach (DataRow Row in Table.Rows)
            {
                Rooms.Add(RoomData.Parse(Row));
            }
            return Rooms;
        }

        private static ServerMessage SerializeRooms(int Mode, string Text, List<RoomData> Rooms)
        {
            ServerMessage Message = new ServerMessage(Composers.NavigatorRoomData);
            // Mode, text and room count come before the rooms; an empty table gives a count of 0
            // and no entries.
            Message.AppendInt32(Mode);
            Message.AppendStringWithBreak(Text);
            Message.AppendInt32(Rooms.Count);
            foreach (RoomData Room in Rooms)
            {
                Room.Serialize(Message);
            }
            return Message;
        }
    }
}
