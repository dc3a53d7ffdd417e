/*
 * Holds one row of the rooms table, built by Parse through DatabaseReader, along with the room's
 * furniture by tile and its model. The model comes from room_models on the first read of Model, by
 * ModelName. SessionsActive looks up this room's session list in HarmonyEnvironment.Rooms by Id,
 * so SendToRoom reaches whoever is listed there when it is called. Serialize writes the room's
 * navigator entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zaltatro.Source.Database;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Game.Rooms
{
    /// <summary>
    /// One row of the rooms table, with the model and furniture of the room a session is in.
    /// </summary>
    public class RoomData
    {
        public uint Id;
        public string Caption, Description, Owner, Password;
        public string[] Tags;
        public RoomState RoomState;
        public int Category, UsersNow, UsersMax, Score, GroupId, WallThickness, FloorThickness;
        public string ModelName, Wallpaper, Floor, Landscape;
        public bool AllowPets, AllowPetsEat, AllowWalkthrough, AllowHidewall;
        /// <summary>
        /// Keyed by (x, y) tile, with a list of items on each tile.
        /// </summary>
        public Dictionary<KeyValuePair<int, int>, List<RoomItem>> Furniture = new Dictionary<KeyValuePair<int, int>, List<RoomItem>>();
        public Moodlight Moodlight;

        private RoomModel _model;
        public RoomModel Model
        {
            get
            {
                // The first read queries the database, so a ModelName change counts only until
                // then. Setting Model replaces the cached one, and setting null makes the next
                // read load it again.
                if (_model == null)
                    _model = new RoomModel(ModelName);
                return _model;
            }
            set { _model = value; }
        }

        /// <summary>
        /// The sessions in this room: the very list that HarmonyEnvironment.Rooms holds for it.
        /// </summary>
        public List<SessionComponent> SessionsActive
        {
            get
            {
                List<SessionComponent> Sessions;
                if (HarmonyEnvironment.Rooms.TryGetValue(Id, out Sessions))
                    return Sessions;
                // A room without an entry gets a fresh empty list on each call, and adding to it
                // changes nothing shared.
                return new List<SessionComponent>();
            }
        }

        public static RoomData Parse(DataRow Row)
        {
            // A null row, as when a lookup found no room, gives null and not an exception.
            if (Row == null)
                return null;

            using (DatabaseReader Reader = new DatabaseReader(Row))
            {
                // Tags splits on ';' and drops empty pieces ("a;;b" gives a, b). RoomState is
                // parsed by name, ignoring case; a name the enum lacks makes Enum.Parse throw.
                return new RoomData
                {
                    Id = Reader.getUInt32("id"),
                    Caption = Reader.getString("caption"),
                    Description = Reader.getString("description"),
                    Owner = Reader.getString("owner"),
                    Password = Reader.getString("password"),
                    Tags = Reader.getString("tags").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries),
                    RoomState = (RoomState)Enum.Parse(typeof(RoomState), Reader.getString("state"), true),
                    Category = Reader.getInt32("category"),
                    UsersNow = Reader.getInt32("users_now"),
                    UsersMax = Reader.getInt32("users_max"),
                    Score = Reader.getInt32("score"),
                    GroupId = Reader.getInt32("group_id"),
                    WallThickness = Reader.getInt32("wallthickness"),
                    FloorThickness = Reader.getInt32("floorthickness"),
                    ModelName = Reader.getString("model_name"),
                    Wallpaper = Reader.getString("wallpaper"),
                    Floor = Reader.getString("floor"),
                    Landscape = Reader.getString("landscape"),
                    AllowPets = Reader.getBool("allow_pets"),
                    AllowPetsEat = Reader.getBool("allow_pets_eat"),
                    AllowWalkthrough = Reader.getBool("allow_walkthrough"),
                    AllowHidewall = Reader.getBool("allow_hidewall")
                };
            }
        }

        public void SendToRoom(ServerMessage Message)
        {
            // Loops over a copy, so a session that joins or leaves the room while the loop runs
            // doesn't break the enumeration.
            foreach (SessionComponent Session in SessionsActive.ToArray())
            {
                Session.SendPacket(Message);
            }
        }

        /// <summary>
        /// The room's entry in navigator lists and room data messages.
        /// </summary>
        public void Serialize(ServerMessage Message)
        {
            // The order is the wire layout. Tags.Length precedes the tags so the reader knows how
            // many strings follow: two tags write 2, then each tag as a length-prefixed string.
            // AllowPets ends the entry as a single byte.
            Message.AppendUInt32(Id);
            Message.AppendStringWithBreak(Caption);
            Message.AppendStringWithBreak(Owner);
            // The state goes out as its enum number.
            Message.AppendInt32((int)RoomState);
            Message.AppendInt32(UsersNow);
            Message.AppendInt32(UsersMax);
            Message.AppendStringWithBreak(Description);
            Message.AppendInt32(Score);
            Message.AppendInt32(Category);
            Message.AppendInt32(GroupId);
            Message.AppendInt32(Tags.Length);
            foreach (string Tag in Tags)
            {
                Message.AppendStringWithBreak(Tag);
            }
            Message.AppendBool(AllowPets);
        }
    }
}
