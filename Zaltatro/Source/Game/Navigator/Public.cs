/*
 * One navigator public-listing entry. Parse builds it from a database row using exact casts, and
 * Serialize writes it into a navigator message. For types 2 and 3, Serialize first loads the
 * linked room so the room's own caption and description are shown. The indexer reads and writes
 * the navigator manager's shared Publics collection by id, not this instance's fields.
 */
using System;
using Zaltatro.Source.Messages;
using System.Data;
using Zaltatro.Source.Game.Rooms;

namespace Zaltatro.Source.Game.Navigator
{
    public class Public
    {
        public int Id;
        public int BannerType;
        public string Caption;
        public string Description;
        public string Image;
        public uint RoomId;
        public uint Category_Id;
        public int TypeOfData;
        public string Tag;
        /// <summary>
        /// Any instance can be used to reach any entry, because the indexer ignores this object's
        /// own fields.
        /// </summary>
        public Public this[int id]
        {
            get
            {
                return HarmonyEnvironment.Game.NavigatorManager.Publics[id];
            }

            set
            {
                HarmonyEnvironment.Game.NavigatorManager.Publics[id] = value;
            }
        }
        /// <summary>
        /// Each cast unboxes, so column types must match exactly. id and typeofdata must be int,
        /// room_id and incat must be unsigned int, and bannertype is read as text then parsed. A
        /// mismatch throws.
        /// </summary>
        public static Public Parse(DataRow Row)
        {
            return new Public()
            {
                Id = (int)Row["id"],
                BannerType = Int32.Parse((string)Row["bannertype"]),
                Caption = (string)Row["caption"],
                Description = (string)Row["description"],
                Image = (string)Row["image"],
                RoomId = (uint)Row["room_id"],
                Category_Id = (uint)Row["incat"],
                TypeOfData = (int)Row["typeofdata"],
                Tag = (string)Row["tag"]
            };
        }
        internal void Serialize(ServerMessage Msg)
        {
            try
            {
                RoomData Data = null;

                // Only types 2 and 3 query the rooms table; other types keep Data null and use the
                // entry's own caption and description.
                if (TypeOfData == 2 || TypeOfData == 3)
                    Data = RoomData.Parse(HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM rooms WHERE id = '" + RoomId + "'"));

                Msg.AppendInt32(Id);
                Msg.AppendStringWithBreak(Data != null ? Data.Caption : Caption);
                Msg.AppendStringWithBreak(Data != null ? Data.Description : Description);
                Msg.AppendInt32(BannerType);
                // This field is always the entry's own caption, even when the room caption
                // replaced the first one above.
                Msg.AppendStringWithBreak(Caption);
                Msg.AppendStringWithBreak(Image);
                Msg.AppendUInt32(Category_Id);
                Msg.AppendInt32(0);
                // A room entry whose room is gone goes out as type 3, which writes nothing after it.
                int Type = TypeOfData == 2 && Data == null ? 3 : TypeOfData;
                Msg.AppendInt32(Type);

                // Type 3 and any value other than 1, 2 or 4 write nothing more after the type.
                switch (Type)
                {
                    case 1:
                        //This is used to serialize a Banner
                        Msg.AppendStringWithBreak(Tag);
                        break;
                    case 2:
                        //This is used to serialize a Room (Highest room)
                        HarmonyEnvironment.Game.NavigatorManager.GetRoomsById(RoomId).Serialize(Msg); // Highest Room
                        break;
                    case 4:
                        Msg.AppendBool(false);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any error is printed and swallowed. The message may then hold a partly written
                // entry.
                Console.WriteLine(e);
            }
        }
    }
}
