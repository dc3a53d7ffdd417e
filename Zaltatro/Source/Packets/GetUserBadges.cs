/*
 * Sends the badges a given user is wearing. An emblem manager is built for the session stored
 * under that user id, and only emblems with a slot above 0 are listed as slot and badge id pairs.
 */
using System;
using System.Linq;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Users;
using Zaltatro.Source.Game.Users.Emblems;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class GetUserBadges : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.UserBadges; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            uint user_id = Msg.getUInt32();

            // The emblems come from the session found under this user id in
            // HarmonyEnvironment.Sessions, not from the requesting session.
            EmblemManager emb = new EmblemManager(HarmonyEnvironment.Sessions[user_id]);
            // A slot of 0 or below counts as not worn. The Where query is deferred, so it runs
            // once for Count and again for the loop.
            var badges = emb.Emblems.Where(i => i.Badge_Slot > 0);

            Init(Composers.WearingBadges);
            AppendUInt32(user_id);
            AppendInt32(badges.Count());

            foreach (Emblem badge in badges)
            {
                AppendInt32(badge.Badge_Slot);
                AppendStringWithBreak(badge.Badge_Id);
            }
            Send(Session);
        }
    }
}
