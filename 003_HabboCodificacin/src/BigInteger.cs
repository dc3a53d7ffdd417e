using System;
using System.Globalization;

namespace HabboCodificación
{
    public class BigInteger
    {
        internal System.Numerics.BigInteger Value;

        internal BigInteger(System.Numerics.BigInteger value)
        {
            this.Value = value;
        }

        public BigInteger(long value)
        {
            this.Value = new System.Numerics.BigInteger(value);
        }

        public BigInteger(string digits, int radix)
        {
            if (digits == null)
            {
                throw new ArgumentNullException("digits");
            }
            string text = digits.Trim();
            if (text.Length == 0)
            {
                throw new FormatException("Empty number.");
            }
            bool negative = false;
            if (text[0] == '-')
            {
                negative = true;
                text = text.Substring(1);
            }
            if (text.Length == 0)
            {
                throw new FormatException("Invalid number: " + digits);
            }

            System.Numerics.BigInteger result;
            if (radix == 10)
            {
                if (!IsAllDigits(text, false) ||
                    !System.Numerics.BigInteger.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out result))
                {
                    throw new FormatException("Invalid decimal number: " + digits);
                }
            }
            else if (radix == 16)
            {
                if (!IsAllDigits(text, true) ||
                    !System.Numerics.BigInteger.TryParse("0" + text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result))
                {
                    throw new FormatException("Invalid hexadecimal number: " + digits);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("radix", "Only radix 10 and 16 are supported.");
            }

            this.Value = negative ? -result : result;
        }

        public static BigInteger FromBytes(byte[] unsignedBigEndian)
        {
            if (unsignedBigEndian == null)
            {
                throw new ArgumentNullException("unsignedBigEndian");
            }
            return new BigInteger(new System.Numerics.BigInteger(unsignedBigEndian, true, true));
        }

        public BigInteger ModPow(BigInteger exponent, BigInteger modulus)
        {
            if (exponent == null)
            {
                throw new ArgumentNullException("exponent");
            }
            if (modulus == null)
            {
                throw new ArgumentNullException("modulus");
            }
            System.Numerics.BigInteger result = System.Numerics.BigInteger.ModPow(this.Value, exponent.Value, modulus.Value);
            if (result.Sign < 0)
            {
                result += System.Numerics.BigInteger.Abs(modulus.Value);
            }
            return new BigInteger(result);
        }

        public byte[] ToByteArray()
        {
            return System.Numerics.BigInteger.Abs(this.Value).ToByteArray(true, true);
        }

        public override string ToString()
        {
            return this.Value.ToString(CultureInfo.InvariantCulture);
        }

        public string ToString(int radix)
        {
            if (radix == 10)
            {
                return this.ToString();
            }
            if (radix != 16)
            {
                throw new ArgumentOutOfRangeException("radix", "Only radix 10 and 16 are supported.");
            }
            System.Numerics.BigInteger magnitude = System.Numerics.BigInteger.Abs(this.Value);
            string hex = magnitude.ToString("x", CultureInfo.InvariantCulture).TrimStart('0');
            if (hex.Length == 0)
            {
                hex = "0";
            }
            return this.Value.Sign < 0 ? "-" + hex : hex;
        }

        private static bool IsAllDigits(string text, bool hex)
        {
            foreach (char c in text)
            {
                bool ok = (c >= '0' && c <= '9') ||
                    (hex && ((c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')));
                if (!ok)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
