using System;
using System.Text;

namespace HabboCodificación
{
    /// <summary>
    /// The session's crypto: its Diffie-Hellman pair, and the RSA pair that deciphers the client's
    /// key.
    /// </summary>
    public class HabboCrypto : DiffieHellman
    {
        private readonly BigInteger n;
        private readonly BigInteger e;
        private readonly BigInteger d;

        /// <summary>
        /// Deciphers what the client sends, once InitializeRC4 has keyed it; null before.
        /// </summary>
        public RC4 Rc4;

        public HabboCrypto(BigInteger n, BigInteger e, BigInteger d)
        {
            this.n = n;
            this.e = e;
            this.d = d;
        }

        /// <summary>
        /// clientKey is the RSA ciphertext as hex text. Its plain text, as many bytes as the
        /// modulus, is PKCS#1 v1.5 type 2: 0x00 0x02, eight or more non-zero bytes, 0x00, then the
        /// client's Diffie-Hellman public key in decimal digits. The RC4 key is the shared key as
        /// unsigned big-endian bytes. False, and no key, where a step fails.
        /// </summary>
        public bool InitializeRC4(string clientKey)
        {
            try
            {
                byte[] plain = new BigInteger(clientKey, 16).ModPow(this.d, this.n).ToByteArray();
                int separator = Array.IndexOf(plain, (byte)0);
                // The leading 0x00 falls away in the number, so the block is one byte shorter.
                if (plain.Length != this.n.ToByteArray().Length - 1 || plain[0] != 2 || separator < 9)
                {
                    return false;
                }

                BigInteger clientPublic = new BigInteger(Encoding.ASCII.GetString(plain, separator + 1, plain.Length - separator - 1), 10);
                if (clientPublic.Value < 2 || clientPublic.Value >= this.Prime.Value)
                {
                    return false;
                }

                this.Rc4 = new RC4(this.CalculateSharedKey(clientPublic).ToByteArray());
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
