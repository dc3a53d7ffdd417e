using HabboCodificación;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
	class InitRc4MessageEvent : ServerMessage, IMessageEvent
	{
		public int Id
		{
			get { return 1504; }
		}

		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
			string clientPublicKey = Msg.getString();

			if (!Session.Crypto.InitializeRC4(clientPublicKey))
			{
				return;
			}
			string serverPublicKey = ((DiffieHellman)Session.Crypto).PublicKey.ToString();

			Init(2325);
			AppendStringWithBreak(serverPublicKey);
			Session.Write(ToByteArray());
		}
	}
}
