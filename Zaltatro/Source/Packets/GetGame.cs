/*
 * Answers a game request with three packets in order: a play-now button state, a status packet for
 * the requested game id, and a player list with two fixed entries. Only GameId comes from the
 * client; every other value is constant.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using System;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class GetGame : ServerMessage, IMessageEvent
    {
        public int Id { get { return 500; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            int GameId = Msg.getInt32();

            Init(Composers.GameCenterPlayNowButton);
            AppendInt32(0);
            AppendInt32(-1);
            AppendInt32(0);
            Send(Session);

            Init(2722);
            AppendInt32(GameId);
            AppendInt32(1);
            AppendStringWithBreak("s");
            // The integer is produced by running a fixed four-character string through the same
            // decoder used for incoming packets; the bracket markers are first replaced with
            // characters 0 and 5.
            AppendInt32(HabboCodificación.HabboEncoding.DecodeInt32("[0][0]\u0012[5]".Replace("[0]", Convert.ToChar(0).ToString()).Replace("[5]", Convert.ToChar(5).ToString())));
            AppendStringWithBreak("200");
            AppendInt32(1);
            AppendInt32(-1);
            AppendStringWithBreak("");
            AppendInt32(3600);
            Send(Session);

            // After the game id and the entry count of 2, each entry is a name, a figure-style
            // string, a letter and two integers. The two entries differ only in those trailing
            // integers, 1,1 versus 2,2.
            Init(416);
            AppendInt32(GameId);
            AppendInt32(2);
            AppendStringWithBreak("SnowPlayer");
            AppendStringWithBreak("hd-200-30.ch-265-1315.lg-280-1315.sh-305-70.he-1609-1315.ea-1403-1315");
            AppendStringWithBreak("m");
            AppendInt32(1);
            AppendInt32(1);
            AppendStringWithBreak("SnowPlayer");
            AppendStringWithBreak("hd-200-30.ch-265-1315.lg-280-1315.sh-305-70.he-1609-1315.ea-1403-1315");
            AppendStringWithBreak("m");
            AppendInt32(2);
            AppendInt32(2);
            Send(Session);
        }
    }
}
