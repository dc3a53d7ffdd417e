/*
 * Reads a note item and sends its id and extradata to the sender. An empty note is first given a
 * default value, which is stored.
 */
using System;
using System.Globalization;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;

namespace Zaltatro.Source.Packets
{
    class OpenStickie : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 3383; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint item_id = Msg.getUInt32();
            RoomItem Item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM items where id = '" + item_id + "'"));
            // Only null or empty extradata gets the default, and it is saved to items so later
            // reads return it. The default follows the colour, space, text layout that SaveStickie
            // writes, with empty text.
            if(string.IsNullOrEmpty(Item.Extradata))
            {
                Item.Extradata = "FFFF33 ";
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET extradata = '" + Item.Extradata + "' WHERE id = '" + item_id + "'");
            }

            Init(1397);
            // The id is sent as invariant-culture text.
            AppendStringWithBreak(item_id.ToString(CultureInfo.InvariantCulture));
            AppendStringWithBreak(Item.Extradata);
            Send(Session);
        }
    }
}
