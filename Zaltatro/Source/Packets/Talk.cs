/*
 * Handles normal chat. It reads the text and two ints, and applies the same rank-above-5 "b:"/"n:"
 * colour prefixes as shouting. The exact text ":spectate" is not broadcast. Instead it flags the
 * session as a spectator and hides its speech bubble; any other text goes to RoomUser.Chat as
 * TALK.
 */
using System;

using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
	/// <summary>
	/// Class Talk.
	/// </summary>
	class Talk : ServerMessage, IMessageEvent
	{
		/// <summary>
		/// The Packet.
		/// </summary>
		public int Id
		{
			get
			{
				return Events.Chat;
			}
		}

		/// <summary>
		/// Invoke
		/// </summary>
		/// <param name="Session">The Session.</param>
		/// <param name="Msg">The Message.</param>
		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
            var Message = Msg.getString();
			int color = Msg.getInt32();
            int colour = Msg.getInt32();

			if (Message.StartsWith("b:") && Session.User._rank > 5)
			{
				color = 2;
				Message = Message.Substring(2);
			}

			if (Message.StartsWith("n:") && Session.User._rank > 5)
			{
				color = 1;
				Message = Message.Substring(2);
			}

			// The check runs after prefix stripping, so a rank-6 user's "b::spectate" also
			// triggers spectating.
			if (Message == ":spectate")
			{
				Session.IsSpectator = true;
				new HideSpeechBubble().Invoke(Session, Msg);
			}
			else
				Session.RoomUser.Chat(color, Message, ChatType.TALK);
        }
    }
}
