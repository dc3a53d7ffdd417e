using System;
using NumericBigInteger = System.Numerics.BigInteger;

namespace HabboCodificación
{
    public class HabboCrypto : DiffieHellman
    {
        private readonly BigInteger n;
        private readonly BigInteger e;
        private readonly BigInteger d;

        public RC4 Rc4;

        public HabboCrypto(BigInteger n, BigInteger e, BigInteger d)
            : base()
        {
            if (n == null)
            {
                throw new ArgumentNullException("n");
            }
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            if (d == null)
            {
                throw new ArgumentNullException("d");
            }
            this.n = n;
            this.e = e;
            this.d = d;
        }

        /// <summary>
        /// Keys <see cref="Rc4"/> from the client's encrypted Diffie-Hellman public key.
        /// <paramref name="clientKey"/> is the RSA ciphertext c as hexadecimal text.
        /// The server computes m = c^d mod n and writes m as big-endian bytes left-padded
        /// to the byte length of n. Those bytes must be PKCS#1 v1.5 type 2 padding:
        /// 0x00 0x02, at least 8 non-zero random bytes, a 0x00 separator, then the data.
        /// The data is the client's Diffie-Hellman public key as ASCII DECIMAL digits
        /// (must be &gt; 1 and &lt; Prime). The RC4 key is the shared secret
        /// clientPublic^private mod Prime as unsigned big-endian bytes.
        /// Returns false (and leaves <see cref="Rc4"/> null) on any error.
        /// </summary>
        public bool InitializeRC4(string clientKey)
        {
            try
            {
                if (string.IsNullOrEmpty(clientKey))
                {
                    return false;
                }

                NumericBigInteger c;
                try
                {
                    c = new BigInteger(clientKey, 16).Value;
                }
                catch (FormatException)
                {
                    return false;
                }

                NumericBigInteger modulus = this.n.Value;
                if (c.Sign < 0 || c >= modulus)
                {
                    return false;
                }

                NumericBigInteger m = NumericBigInteger.ModPow(c, this.d.Value, modulus);

                int length = modulus.GetByteCount(true);
                byte[] raw = m.ToByteArray(true, true);
                if (raw.Length > length)
                {
                    return false;
                }
                byte[] block = new byte[length];
                Buffer.BlockCopy(raw, 0, block, length - raw.Length, raw.Length);

                if (block.Length < 11 || block[0] != 0x00 || block[1] != 0x02)
                {
                    return false;
                }

                int separator = -1;
                for (int i = 2; i < block.Length; i++)
                {
                    if (block[i] == 0x00)
                    {
                        separator = i;
                        break;
                    }
                }
                // at least 8 non-zero padding bytes: indices 2..9
                if (separator < 10)
                {
                    return false;
                }

                int dataLength = block.Length - separator - 1;
                if (dataLength <= 0)
                {
                    return false;
                }
                char[] digits = new char[dataLength];
                for (int i = 0; i < dataLength; i++)
                {
                    byte b = block[separator + 1 + i];
                    if (b < (byte)'0' || b > (byte)'9')
                    {
                        return false;
                    }
                    digits[i] = (char)b;
                }

                BigInteger clientPublic = new BigInteger(new string(digits), 10);
                if (clientPublic.Value <= NumericBigInteger.One || clientPublic.Value >= this.Prime.Value)
                {
                    return false;
                }

                BigInteger shared = this.CalculateSharedKey(clientPublic);
                this.Rc4 = new RC4(shared.ToByteArray());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
