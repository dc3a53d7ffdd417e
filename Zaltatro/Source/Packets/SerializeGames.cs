/*
 * Sends the game centre setup as three packets in order: a list of two game entries, one
 * achievement entry, and the play-now button state. Each game entry has an id, a name, a short
 * string, an empty string and an image path. Every value is a constant; no client input is read.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    public class SerializeGames : ServerMessage, IMessageEvent
    {
        #region Public Methods
        public int Id
        {
            get { return Events.GameCenterInit; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.GameCenterGames);
            AppendInt32(2);
            AppendInt32(0);
            AppendStringWithBreak("snowwar");
            AppendStringWithBreak("93d4f3");
            AppendStringWithBreak("");
            AppendStringWithBreak("http://127.0.0.1/R63/c_images/gamecenter_snowwar/");
            AppendInt32(3);
            AppendStringWithBreak("basejump");
            AppendStringWithBreak("4a95df");
            AppendStringWithBreak("");
            AppendStringWithBreak("http://127.0.0.1/R63/c_images/gamecenter_basejump/");
            Send(Session);

            // A single achievement entry follows, with its code, numeric fields, a false flag and
            // the strings naming its group and game.
            Init(Composers.GameCenterAchievements);
            AppendInt32(0);
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(1);
            AppendStringWithBreak("ACH_SnowWarTotalScore1");
            AppendInt32(0);
            AppendInt32(10);
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(0);
            AppendBool(false);
            AppendStringWithBreak("games");
            AppendStringWithBreak("snowwar");
            AppendInt32(20);
            AppendInt32(0);
            AppendStringWithBreak("");
            Send(Session);

            // This is the same play-now payload that GetGame sends first: 0, -1, 0.
            Init(Composers.GameCenterPlayNowButton);
            AppendInt32(0);
            AppendInt32(-1);
            AppendInt32(0);
            Send(Session);
        }
        #endregion
    }
}
