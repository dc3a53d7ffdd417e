using System;
using System.Security.Cryptography;
using NumericBigInteger = System.Numerics.BigInteger;

namespace HabboCodificación
{
    public class DiffieHellman
    {
        private const int PrimeBits = 128;
        private const int PrivateKeyBits = 128;
        private const int MillerRabinRounds = 20;

        private static readonly int[] SmallPrimes = new int[]
        {
            3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53, 59, 61, 67, 71, 73, 79, 83, 89, 97,
            101, 103, 107, 109, 113, 127, 131, 137, 139, 149, 151, 157, 163, 167, 173, 179, 181, 191, 193, 197, 199
        };

        private readonly BigInteger privateKey;

        public BigInteger Prime { get; private set; }

        public BigInteger Generator { get; private set; }

        public BigInteger PublicKey { get; private set; }

        public DiffieHellman()
        {
            NumericBigInteger prime = GenerateProbablePrime(PrimeBits);
            NumericBigInteger generator = RandomInRange(new NumericBigInteger(2), prime);

            NumericBigInteger key;
            do
            {
                key = RandomBits(PrivateKeyBits);
            }
            while (key < 2);

            this.Prime = new BigInteger(prime);
            this.Generator = new BigInteger(generator);
            this.privateKey = new BigInteger(key);
            this.PublicKey = new BigInteger(NumericBigInteger.ModPow(generator, key, prime));
        }

        public static string GenerateRandomHexString(int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            return RandomNumberGenerator.GetHexString(length, true);
        }

        public BigInteger CalculateSharedKey(BigInteger otherPublicKey)
        {
            if (otherPublicKey == null)
            {
                throw new ArgumentNullException("otherPublicKey");
            }
            return otherPublicKey.ModPow(this.privateKey, this.Prime);
        }

        private static NumericBigInteger RandomBits(int bits)
        {
            int byteCount = (bits + 7) / 8;
            byte[] bytes = RandomNumberGenerator.GetBytes(byteCount);
            int excess = byteCount * 8 - bits;
            if (excess > 0)
            {
                bytes[0] &= (byte)(0xFF >> excess);
            }
            return new NumericBigInteger(bytes, true, true);
        }

        // Uniform random value in [min, max).
        private static NumericBigInteger RandomInRange(NumericBigInteger min, NumericBigInteger max)
        {
            NumericBigInteger range = max - min;
            if (range.Sign <= 0)
            {
                throw new ArgumentException("Empty range.");
            }
            int bits = (int)range.GetBitLength();
            NumericBigInteger value;
            do
            {
                value = RandomBits(bits);
            }
            while (value >= range);
            return min + value;
        }

        private static NumericBigInteger GenerateProbablePrime(int bits)
        {
            while (true)
            {
                NumericBigInteger candidate = RandomBits(bits);
                candidate |= NumericBigInteger.One << (bits - 1);
                candidate |= NumericBigInteger.One;
                if (IsProbablePrime(candidate, MillerRabinRounds))
                {
                    return candidate;
                }
            }
        }

        private static bool IsProbablePrime(NumericBigInteger n, int rounds)
        {
            if (n < 2)
            {
                return false;
            }
            if (n == 2)
            {
                return true;
            }
            if (n.IsEven)
            {
                return false;
            }
            foreach (int p in SmallPrimes)
            {
                if (n == p)
                {
                    return true;
                }
                if (n % p == 0)
                {
                    return false;
                }
            }

            NumericBigInteger nMinusOne = n - 1;
            NumericBigInteger d = nMinusOne;
            int s = 0;
            while (d.IsEven)
            {
                d >>= 1;
                s++;
            }

            for (int round = 0; round < rounds; round++)
            {
                NumericBigInteger a = RandomInRange(new NumericBigInteger(2), nMinusOne);
                NumericBigInteger x = NumericBigInteger.ModPow(a, d, n);
                if (x.IsOne || x == nMinusOne)
                {
                    continue;
                }
                bool composite = true;
                for (int r = 1; r < s; r++)
                {
                    x = NumericBigInteger.ModPow(x, 2, n);
                    if (x == nMinusOne)
                    {
                        composite = false;
                        break;
                    }
                    if (x.IsOne)
                    {
                        break;
                    }
                }
                if (composite)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
