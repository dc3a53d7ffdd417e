/*
 * Records a vote for the current room, once per room per session through VotedRooms. Each accepted
 * vote adds one to the score whatever value the client sent. The new score is written to the rooms
 * table and sent back to the voter.
 */
using System;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;


namespace Zaltatro.Source.Packets
{
    class VoteRoom : ServerMessage, IMessageEvent
	{
		public int Id
		{
			get
			{
				return Events.VoteRoom;
			}
		}
		
		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
			int Vote = Msg.getInt32();
			if (Session.VotedRooms.Contains(Session.Room.Id))
				return;

			Session.Room.Score++;
			Session.VotedRooms.Add(Session.Room.Id);
			HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE rooms SET score = '" + Session.Room.Score + "' WHERE id = '" + Session.Room.Id + "'");

			Init(Composers.RoomScore);
			AppendInt32(Session.Room.Score);
			// The room id was added to VotedRooms just above, so this flag is false in every case
			// that reaches it.
			AppendBool((Session.Room.Owner == Session.User._username ? false : Session.VotedRooms.Contains(Session.Room.Id) ? false : true));
			Send(Session);
		}
	}
}
