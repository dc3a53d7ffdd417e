using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
	/// <summary>
	/// Class Whisper.
	/// </summary>
	class Whisper : ServerMessage, IMessageEvent
	{
		/// <summary>
		/// The Packet.
		/// </summary>
		public int Id
		{
			get
			{
				return Events.Whisper;
			}
		}

		/// <summary>
		/// Invoke
		/// </summary>
		/// <param name="Session">The Session.</param>
		/// <param name="Msg">The Message.</param>
		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
            var Rest = Msg.getString();
			// Whispers always use colour 0, and the whole string is passed on with no rank
			// prefixes checked.
			Session.RoomUser.Chat(0, Rest, ChatType.WHISPER);
        }
    }
}
