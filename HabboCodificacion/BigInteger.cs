using System;
using System.Globalization;

namespace HabboCodificación
{
    /// <summary>
    /// A whole number of any size, over System.Numerics.BigInteger.
    /// </summary>
    public class BigInteger
    {
        internal System.Numerics.BigInteger Value;

        internal BigInteger(System.Numerics.BigInteger value)
        {
            this.Value = value;
        }

        public BigInteger(long value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Reads decimal (radix 10) or hexadecimal (radix 16) digits; other text throws a
        /// FormatException.
        /// </summary>
        public BigInteger(string digits, int radix)
        {
            if (radix == 16)
                this.Value = System.Numerics.BigInteger.Parse("0" + digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            else
                this.Value = System.Numerics.BigInteger.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture);
        }

        public BigInteger ModPow(BigInteger exponent, BigInteger modulus)
        {
            return new BigInteger(System.Numerics.BigInteger.ModPow(this.Value, exponent.Value, modulus.Value));
        }

        /// <summary>
        /// The number as unsigned big-endian bytes.
        /// </summary>
        public byte[] ToByteArray()
        {
            return this.Value.ToByteArray(true, true);
        }

        public override string ToString()
        {
            return this.Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
