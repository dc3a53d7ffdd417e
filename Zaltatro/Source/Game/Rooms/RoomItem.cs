/*
 * Holds one placed furniture item as read from an items row. Serialize writes it into a room
 * message in one of two layouts, chosen by the furniture type. Floor items ("s") carry coordinates
 * plus extradata, or special data for gifts and guild furniture. Wall items ("i") carry their wall
 * position. The furniture definition is looked up once and reused by every GetBase call. Any other
 * type writes nothing.
 */
using System;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Database;
using System.Data;
using Zaltatro.Source.Virtual;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Groups;
namespace Zaltatro.Source.Game.Rooms
{
    public class RoomItem
    {
        private readonly uint _id;
        private readonly uint _baseitem;
        private int _x;
        private int _y;
        private int _rot;
        /// <summary>
        /// Height is kept as text and written unchanged into the message.
        /// </summary>
        private string _z;
        private string _extradata;
        private string _wallpos;
        private Moodlight _moodlight;
        /// <summary>
        /// Filled on the first GetBase call and reused afterwards.
        /// </summary>
        private BaseFurniture _base;

        public uint Id
        {
            get { return _id; }
        }

        public uint Baseitem
        {
            get { return _baseitem; }
        }

        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public int Rot
        {
            get { return _rot; }
            set { _rot = value; }
        }

        public string Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public string Extradata
        {
            get { return _extradata; }
            set { _extradata = value; }
        }

        public string WallPos
        {
            get { return _wallpos; }
            set { _wallpos = value; }
        }

        public Moodlight Moodlight
        {
            get { return _moodlight; }
            set { _moodlight = value; }
        }

        /// <summary>
        /// Copies the listed columns from the row. The furniture definition is not loaded here but
        /// on demand through GetBase.
        /// </summary>
        public RoomItem(DataRow row)
        {
            using (var Reader = new DatabaseReader(row))
            {
                this._x = Reader.getInt32("x");
                this._y = Reader.getInt32("y");
                this._z = Reader.getString("z");
                this._id = Reader.getUInt32("id");
                this._baseitem = Reader.getUInt32("baseid");
                this._extradata = Reader.getString("extradata");
                this._rot = Reader.getInt32("rot");
                this._wallpos = Reader.getString("wallpos");
            }
        }

        /// <summary>
        /// The furniture row, read once: Serialize and the handlers ask for it field by field.
        /// </summary>
        public BaseFurniture GetBase()
        {
            return _base ?? (_base = new BaseFurniture().Parse(_baseitem));
        }

        /// <summary>
        /// Every layout ends with -1, 1 and the uid passed in. The item's own fields come from this
        /// object, and the sprite and type come from GetBase.
        /// </summary>
        public void Serialize(uint uid, ServerMessage message)
        {
            if (GetBase().Type == "s")
            {
                message.AppendUInt32(this._id);
                message.AppendInt32(GetBase().SpriteId);
                message.AppendInt32(this._x);
                message.AppendInt32(this._y);
                message.AppendInt32(this._rot);
                message.AppendStringWithBreak(this._z);
                if (GetBase().InteractionType == "gift")
                {
                    int status = 0;
                    // A gift's extradata is split on ';' as purchaser id, message, and two numbers
                    // combined into one status value. For example, "7;Hi;3;12" gives status 3 *
                    // 1000 + 12 = 3012. A string with fewer than four parts throws here.
                    string[] data = this.Extradata.Split(';');
                    int c = int.Parse(data[2]);
                    int b = int.Parse(data[3]);
                    status = c * 1000 + b;
                    message.AppendInt32(status);

                    uint PurchaserId = (uint)int.Parse(data[0]);
                    // When no user row exists for the purchaser id, the else branch below writes a
                    // count of 0 instead of the details.
                    DataRow Purchaser = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM users WHERE id = '" + PurchaserId + "'");
                    var user = Purchaser != null ? new VirtualUser(Purchaser) : null;
                    if (user != null)
                    {
                        // The 6 equals the number of key/value string pairs that follow.
                        message.AppendInt32(1);//count
                        message.AppendInt32(6);//ver
                        message.AppendStringWithBreak("EXTRA_PARAM");
                        message.AppendStringWithBreak("");
                        message.AppendStringWithBreak("MESSAGE");
                        message.AppendStringWithBreak(data[1]);
                        message.AppendStringWithBreak("PURCHASER_NAME");
                        message.AppendStringWithBreak(user._username);
                        message.AppendStringWithBreak("PURCHASER_FIGURE");
                        message.AppendStringWithBreak(user._look);
                        message.AppendStringWithBreak("PRODUCT_CODE");
                        message.AppendStringWithBreak("");
                        message.AppendStringWithBreak("state");
                        message.AppendStringWithBreak("0");
                    }
                    else
                    {
                        message.AppendInt32(0);
                    }

                }
                else
                {
                    // Non-gift floor items write 0, then a marker (2 for guild furniture,
                    // otherwise 0), then either the guild fields or the raw extradata string.
                    message.AppendInt32(0);
                    message.AppendInt32(GetBase().InteractionType == "guild" ? 2 : 0);
                    if (GetBase().InteractionType == "guild")
                    {
                        try
                        {
                            Group Group = GroupManager.Parse(int.Parse(Extradata)); // a group that is gone leaves its fields empty
                            // The 5 equals the number of strings written after it: "0", the group
                            // id text, the badge and two colours.
                            message.AppendInt32(5);
                            message.AppendStringWithBreak("0");
                            message.AppendStringWithBreak(Extradata);
                            message.AppendStringWithBreak(Group != null ? Group.Badge : "");
                            message.AppendStringWithBreak(Group != null ? Group.Colors[0] : "");
                            // A group with a single colour sends an empty second colour.
                            message.AppendStringWithBreak(Group != null && Group.Colors.Length > 1 ? Group.Colors[1] : "");
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                    else
                    {
                        message.AppendStringWithBreak(this._extradata);
                    }
                }
                message.AppendInt32(-1);
                message.AppendInt32(1);
                message.AppendUInt32(uid);
            }
            else if (GetBase().Type == "i")
            {
                // Wall items send their id as a string, followed by the wall position text and the
                // extradata.
                message.AppendStringWithBreak(this._id.ToString());
                message.AppendInt32(GetBase().SpriteId);
                message.AppendStringWithBreak(this._wallpos);
                message.AppendStringWithBreak(this._extradata);
                message.AppendInt32(-1);
                message.AppendInt32(1);
                message.AppendUInt32(uid);
            }

        }
    }

}
