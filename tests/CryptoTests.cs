/*
 * Drives the server's key exchange and message codec from the client side. A 2416 request yields a
 * 3511 token whose banner entry holds a prime and a generator. The client's Diffie-Hellman value
 * goes back RSA-enciphered in a 1504, and the server's value returns in a 2325. The client then
 * keys RC4 from the shared secret and sends its login frame enciphered, expecting the 3401 answer.
 * A second case shows that unusable 1504 keys get no 2325 and leave the session plain, and a third
 * round-trips values through ServerMessage and ClientMessage.
 */
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using Xunit;
using GameClient;
using HabboCodificación;
using Zaltatro.Source.Messages;
using BigInteger = System.Numerics.BigInteger;

namespace Zaltatro.Tests
{
    [Collection("Server")]
    public class CryptoTests
    {
        /// <summary>
        /// The client's side of 1504: its Diffie-Hellman key in decimal, PKCS#1 v1.5 type 2
        /// padded and RSA-enciphered with the public pair, as hex text.
        /// </summary>
        private static string Encipher(string Text)
        {
            // The leading "0" keeps the hex parse positive; with HexNumber, a first digit of 8 or
            // more would otherwise be read as a sign bit.
            BigInteger N = BigInteger.Parse("0" + HarmonyEnvironment.Configuration["rsa.n"], NumberStyles.HexNumber);
            byte[] Data = Encoding.ASCII.GetBytes(Text);
            // The block has one byte per modulus byte and Block[0] stays zero, so the padded
            // number stays below N.
            byte[] Block = new byte[N.GetByteCount(true)];
            Block[1] = 2;
            // Random padding runs from index 2 and stops one byte before the data. GetInt32(1,
            // 256) yields 1 to 255, so the only zero after the 2 is the separator just before the
            // data.
            for (int i = 2; i < Block.Length - Data.Length - 1; i++)
                Block[i] = (byte)RandomNumberGenerator.GetInt32(1, 256);
            Data.CopyTo(Block, Block.Length - Data.Length);
            // The block is read as an unsigned big-endian number and raised to the exponent 3
            // modulo N.
            return BigInteger.ModPow(new BigInteger(Block, true, true), 3, N).ToString("x");
        }

        [Fact]
        public void HandshakeKeysRc4AndAnEncipheredLoginIsAnswered()
        {
            using (Connection Connection = Client.Connect())
            {
                Connection.Send(2416);
                // The banner entry is "prime:generator", both in decimal.
                string[] PrimeGenerator = HarmonyEnvironment.SulakeBannerTokens[Client.Expect(Connection, 3511).getString()].Split(':');
                BigInteger Prime = BigInteger.Parse(PrimeGenerator[0]);
                // Adding 2 keeps the private exponent at least 2 even if all 16 random bytes are
                // zero.
                BigInteger Private = new BigInteger(RandomNumberGenerator.GetBytes(16), true) + 2;

                Connection.Send(1504, Encipher(BigInteger.ModPow(BigInteger.Parse(PrimeGenerator[1]), Private, Prime).ToString()));
                BigInteger ServerKey = BigInteger.Parse(Client.Expect(Connection, 2325).getString());

                // The shared secret, ServerKey to the power Private modulo Prime, becomes the RC4
                // key as unsigned big-endian bytes.
                RC4 Rc4 = new RC4(BigInteger.ModPow(ServerKey, Private, Prime).ToByteArray(true, true));
                // RC4 is a symmetric stream cipher, so running the plain 3083 frame through
                // Decipher gives the enciphered bytes; SendRaw sends them unchanged.
                Connection.SendRaw(Rc4.Decipher(Connection.Frame(3083, "ticket-crypto", 0)));
                Assert.NotNull(Connection.WaitFor(3401, Client.Timeout));
            }
        }

        [Fact]
        public void KeyThatIsNoValidCiphertextGetsNoAnswerAndTheSessionStaysPlain()
        {
            using (Connection Connection = Client.Connect())
            {
                Connection.Send(2416);
                Client.Expect(Connection, 3511);
                // Three unusable keys follow: text that is not hex, a bare small hex value, and a
                // properly padded block whose content is not a number.
                Connection.Send(1504, "not hex");
                Connection.Send(1504, "1234");
                Connection.Send(1504, Encipher("no number"));
                Assert.Null(Connection.WaitFor(2325, 500));

                // The plain login is still answered, so none of the three keys switched the stream
                // to RC4.
                Connection.Send(3083, "ticket-crypto", 0);
                Assert.NotNull(Connection.WaitFor(3401, Client.Timeout));
            }
        }

        [Fact]
        public void ValuesRoundTripFromServerMessageThroughClientMessage()
        {
            ServerMessage Message = new ServerMessage(2325);
            Message.AppendInt32(-5);
            Message.AppendUInt32(4000000000);
            Message.AppendBool(true);
            Message.AppendBool(false);
            Message.AppendStringWithBreak("héllo wörld");
            Message.AppendStringWithBreak("");
            byte[] Bytes = Message.ToByteArray();

            // The raw bytes split into the 4-byte length, the 2-byte header and the body.
            ClientMessage Read = new ClientMessage(Bytes[0..4], Bytes[4..6], Bytes[6..]);
            // The length counts everything after its own four bytes.
            Assert.Equal(Bytes.Length - 4, Read.getLength());
            Assert.Equal(2325, Read.getHeader());
            Assert.Equal(-5, Read.getInt32());
            // 4000000000 is above int.MaxValue, so this checks the unsigned path.
            Assert.Equal(4000000000, Read.getUInt32());
            Assert.True(Read.getBool());
            Assert.False(Read.getBool());
            Assert.Equal("héllo wörld", Read.getString());
            Assert.Equal("", Read.getString());
            // The four chars decode big-endian: 0x12 * 256 + 0x05 = 0x1205.
            Assert.Equal(0x1205, HabboEncoding.DecodeInt32("\0\0\u0012\u0005"));
        }
    }
}
