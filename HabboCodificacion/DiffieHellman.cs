/*
 * Makes a Diffie-Hellman key pair. The constructor draws random odd 128-bit numbers with the top
 * bit set until Miller-Rabin accepts one as prime, then picks a generator and private key below it
 * and derives the public key from them. CalculateSharedKey raises the peer's public key to the
 * private key modulo that prime. RandomBelow gives uniform values by redrawing any draw at or
 * above its limit, and both the prime search and each test round rely on it.
 */
using System.Security.Cryptography;
using NumericBigInteger = System.Numerics.BigInteger;

namespace HabboCodificación
{
    /// <summary>
    /// A Diffie-Hellman key pair over a random 128-bit prime and generator of its own.
    /// </summary>
    public class DiffieHellman
    {
        private readonly BigInteger privateKey;

        public BigInteger Prime { get; private set; }

        public BigInteger Generator { get; private set; }

        public BigInteger PublicKey { get; private set; }

        public DiffieHellman()
        {
            NumericBigInteger prime;
            do
            {
                // Bit 127 makes the number exactly 128 bits long; bit 0 makes it odd, as
                // IsProbablePrime expects.
                prime = RandomBelow(NumericBigInteger.One << 127) | (NumericBigInteger.One << 127) | NumericBigInteger.One;
            }
            while (!IsProbablePrime(prime));

            this.Prime = new BigInteger(prime);
            // 2 plus a value below prime-2 lands in 2..prime-1.
            this.Generator = new BigInteger(2 + RandomBelow(prime - 2));
            // Lands in 2..prime-2.
            this.privateKey = new BigInteger(2 + RandomBelow(prime - 3));
            this.PublicKey = this.Generator.ModPow(this.privateKey, this.Prime);
        }

        public static string GenerateRandomHexString(int length)
        {
            return RandomNumberGenerator.GetHexString(length, true);
        }

        public BigInteger CalculateSharedKey(BigInteger otherPublicKey)
        {
            return otherPublicKey.ModPow(this.privateKey, this.Prime);
        }

        /// <summary>
        /// A random number from 0 up to, not including, the limit.
        /// </summary>
        private static NumericBigInteger RandomBelow(NumericBigInteger limit)
        {
            NumericBigInteger value;
            do
            {
                // For a limit of 2^127 this draws 16 bytes, 0..2^128-1, so about half the draws
                // are redrawn.
                value = new NumericBigInteger(RandomNumberGenerator.GetBytes(limit.GetByteCount(true)), true, true);
            }
            while (value >= limit);
            return value;
        }

        /// <summary>
        /// Miller-Rabin, 20 rounds, for odd numbers above 3.
        /// </summary>
        private static bool IsProbablePrime(NumericBigInteger n)
        {
            // Writes n-1 as d·2^s with d odd; n = 13 gives d = 3, s = 2.
            NumericBigInteger d = n - 1;
            int s = 0;
            while (d.IsEven)
            {
                d >>= 1;
                s++;
            }

            for (int round = 0; round < 20; round++)
            {
                NumericBigInteger x = NumericBigInteger.ModPow(2 + RandomBelow(n - 3), d, n);
                if (x == 1)
                {
                    continue;
                }
                // Squares at most s-1 times, stopping as soon as n-1 appears.
                for (int r = 1; r < s && x != n - 1; r++)
                {
                    x = NumericBigInteger.ModPow(x, 2, n);
                }
                if (x != n - 1)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
