/*
 * Writes a colour and a text into a note in the current room, then sends the sender the note's new
 * serialized state. The write happens only when the user owns the room and the item's row has this
 * room's id.
 */
using System;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;

namespace Zaltatro.Source.Packets
{
    class SaveStickie : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 156; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint item_id = Msg.getUInt32();
            string colour = Msg.getString();
            string Text = Msg.getString();
            // Only the owner of the room writes on the notes that are in it.
            if (Session.Room.Owner != Session.User._username || HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT id FROM items WHERE id = @id AND roomid = @room", new MySqlParameter("@id", item_id), new MySqlParameter("@room", Session.Room.Id)) == null)
                return;

            // Extradata is the colour, one space, then the text. For example, "FFFF33" and "hi"
            // give "FFFF33 hi", and an empty text leaves a trailing space.
            string Data = colour + " " + Text;
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET extradata = '" + MySqlHelper.EscapeString(Data) + "' WHERE id = '" + item_id + "'");

            Init(402);
            // The note is read back from items after the update, so the reply shows the saved
            // value.
            RoomItem Item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM items WHERE id = '" + item_id + "'"));
            Item.Serialize(Session.User._id, this);
            Send(Session);
        }
    }
}
