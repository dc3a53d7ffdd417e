/*
 * Reads a gift purchase request in wire order: page, item, two strings, recipient username,
 * wrapping sprite, colour, message and ribbon flag. It then writes the user id, recipient, colour
 * and message to the console, separated by ';' and '\x0005', and sends nothing back.
 */
using System;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Database;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Shop;

namespace Zaltatro.Source.Packets
{
    class BuyGift : ServerMessage, IMessageEvent
    {
        public int Id { get { return 1171; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            int page = Msg.getInt32();
            int item = Msg.getInt32();
            string unk = Msg.getString();
            string params1 = Msg.getString();
            string username = Msg.getString();
            int sprite = Msg.getInt32();
            int color = Msg.getInt32();
            int message = Msg.getInt32();
            bool ribbon = Msg.getBool();


            System.Console.WriteLine(Session.User._id + ";" + username + '\x0005' + color + '\x0005' + message);
        }
    }
}
