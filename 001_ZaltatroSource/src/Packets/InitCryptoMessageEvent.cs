using System;
using Zaltatro.Source.Sessions;
using HabboCodificación;
using Zaltatro.Source.Messages;
using HabboCodificación.Packets;

namespace Zaltatro.Source.Packets
{
    class InitCryptoMessageEvent : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 2416; }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            String randomString = new BigInteger(DiffieHellman.GenerateRandomHexString(15), 16).ToString();
            string habbo_PRIME = "86851DD364D5C5CECE3C883171CC6DDC5760779B992482BD1E20DD296888DF91B33B936A7B93F06D29E8870F703A216257DEC7C81DE0058FEA4CC5116F75E6EFC4E9113513E45357DC3FD43D4EFAB5963EF178B78BD61E81A14C603B24C8BCCE0A12230B320045498EDC29282FF0603BC7B7DAE8FC1B05B52B2F301A9DC783B7";
            string habbo_PUBLIC = "<RSA_PRIVATE_EXPONENT_HEX>";
            BigInteger Rsapub = new BigInteger(habbo_PRIME, 16);
            BigInteger Rsaprv = new BigInteger(3L);
            BigInteger Habbopub = new BigInteger(habbo_PUBLIC, 16);
            Session.Crypto = new HabboCrypto(Rsapub, Rsaprv, Habbopub);
            string prime =  ((DiffieHellman)Session.Crypto).Prime.ToString();
            string generator =((DiffieHellman)Session.Crypto).Generator.ToString();
            HarmonyEnvironment.SulakeBannerTokens.Add(randomString,string.Format("{0}:{1}",prime,generator));
            Init(3511);
            AppendStringWithBreak(randomString);
            AppendBool(false);
            Session.Write(ToByteArray());
        }
    }
}
