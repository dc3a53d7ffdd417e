/*
 * Toggles an item's extradata between "0" and "1", saves it to the items table, and sends the
 * sender the item id as text, a 0 and the new value.
 */
using System;
using System.Globalization;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class InteractFurni : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.RoomInteractFurni; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint _itemid = Msg.getUInt32();
            RoomItem Item = new RoomItem(HarmonyEnvironment.dbManager.getOutput<System.Data.DataRow>("SELECT * FROM items where id = '" + _itemid + "'"));

            // Null or empty extradata becomes "0", "0" becomes "1", and any other value, including
            // "1", becomes "0".
            if (string.IsNullOrEmpty(Item.Extradata))
            {
                Item.Extradata = "0";
            }
            else
            {
                Item.Extradata = Item.Extradata == "0" ? "1" : "0";
            }

            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE items SET extradata = '" + Item.Extradata + "' WHERE id = '" + _itemid + "'");
            Init(3423);
            // The item id is sent as an invariant-culture string, not as an integer.
            AppendStringWithBreak(_itemid.ToString(CultureInfo.InvariantCulture));
            AppendInt32(0);
            AppendStringWithBreak(Item.Extradata);
            Send(Session);
        }
    }
}
