using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
	/// <summary>
	/// Class HideSpeechBubble.
	/// </summary>
	class HideSpeechBubble : ServerMessage, IMessageEvent
	{
		/// <summary>
		/// The Packet.
		/// </summary>
		public int Id
		{
			get
			{
				return Events.HideSpeechBubble;
			}
		}

		/// <summary>
		/// Invoke
		/// </summary>
		/// <param name="Session">Session</param>
		/// <param name="Msg">Msg</param>
		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
			// Writes state 0 for this user and sends it only to the sender; ShowSpeechBubble
			// writes 1.
			Init(Composers.SpeechBubble);
			AppendUInt32(Session.User._id);
			AppendInt32(0);
			Send(Session);
        }
    }
}
