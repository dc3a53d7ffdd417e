using System;
using Zaltatro.Source.Sessions;
using HabboCodificación;
using Zaltatro.Source.Messages;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class InitCryptoMessageEvent : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.InitCrypto; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            String randomString = new BigInteger(DiffieHellman.GenerateRandomHexString(15), 16).ToString();
            string habbo_PRIME = HarmonyEnvironment.Configuration["rsa.n"];
            string habbo_PUBLIC = HarmonyEnvironment.Configuration["rsa.d"];
            BigInteger Rsapub = new BigInteger(habbo_PRIME, 16);
            BigInteger Rsaprv = new BigInteger(3L);
            BigInteger Habbopub = new BigInteger(habbo_PUBLIC, 16);
            Session.Crypto = new HabboCrypto(Rsapub, Rsaprv, Habbopub);
            string prime =  ((DiffieHellman)Session.Crypto).Prime.ToString();
            string generator =((DiffieHellman)Session.Crypto).Generator.ToString();
            HarmonyEnvironment.SulakeBannerTokens.Add(randomString,string.Format("{0}:{1}",prime,generator));
            Init(Composers.RsaSecretToken);
            AppendStringWithBreak(randomString);
            AppendBool(false);
            Session.Write(ToByteArray());
        }
    }
}
