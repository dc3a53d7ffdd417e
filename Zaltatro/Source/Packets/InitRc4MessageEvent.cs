/*
 * Completes the key exchange from the client's public key, using the session crypto object set up
 * by InitCryptoMessageEvent, which must run first. If initialisation reports failure, nothing is
 * sent; otherwise the server's public key is returned.
 */
using HabboCodificación;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
	class InitRc4MessageEvent : ServerMessage, IMessageEvent
	{
		public int Id
		{
			get { return Events.InitRc4; }
		}

		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
			string clientPublicKey = Msg.getString();

			if (!Session.Crypto.InitializeRC4(clientPublicKey))
			{
				return;
			}
			string serverPublicKey = Session.Crypto.PublicKey.ToString();

			Init(Composers.PublicKey);
			AppendStringWithBreak(serverPublicKey);
			Session.Write(ToByteArray());
		}
	}
}
