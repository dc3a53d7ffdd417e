/*
 * Starts the key exchange. It builds the session's crypto object from the configured RSA modulus
 * and private exponent, with a public exponent of 3, and sends a random token to the client. The
 * token is stored against the crypto object's prime and generator, written as prime:generator.
 * InitRc4MessageEvent relies on the crypto object this handler sets.
 */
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
            // Fifteen random hex characters are read as a base-16 number and then sent in decimal.
            String randomString = new BigInteger(DiffieHellman.GenerateRandomHexString(15), 16).ToString();
            string Modulus = HarmonyEnvironment.Configuration["rsa.n"];
            string PrivateExponent = HarmonyEnvironment.Configuration["rsa.d"];
            BigInteger N = new BigInteger(Modulus, 16);
            BigInteger E = new BigInteger(3L);
            BigInteger D = new BigInteger(PrivateExponent, 16);
            Session.Crypto = new HabboCrypto(N, E, D);
            string prime =  Session.Crypto.Prime.ToString();
            string generator =Session.Crypto.Generator.ToString();
            HarmonyEnvironment.SulakeBannerTokens.Add(randomString,string.Format("{0}:{1}",prime,generator));
            Init(Composers.RsaSecretToken);
            AppendStringWithBreak(randomString);
            AppendBool(false);
            Session.Write(ToByteArray());
        }
    }
}
