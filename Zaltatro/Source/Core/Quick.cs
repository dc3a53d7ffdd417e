/*
 * A multiplicative pseudo-random generator. The seed goes to RandomBase, and RandomBase's first
 * value becomes the 64-bit state. Each Next multiplies that state by a fixed constant and turns
 * the result into an int.
 */
using System;

namespace Zaltatro.Source.Core
{
    internal class Quick : RandomBase
    {
        private const uint Multiplier = 1099087573u;
        private ulong state;

        /// <summary>
        /// Masking the tick count to 31 bits keeps it non-negative and inside int range, so
        /// Convert.ToInt32 cannot overflow.
        /// </summary>
        internal Quick()
            : this(Convert.ToInt32(DateTime.Now.Ticks & 0x7FFFFFFFL))
        {
        }

        internal Quick(int seed)
            : base(seed)
        {
            this.state = Convert.ToUInt64(this.GetBaseNextInt32());
        }

        public override int Next()
        {
            // The product wraps modulo 2^64 instead of throwing.
            this.state = (unchecked(Quick.Multiplier * this.state));
            return RandomBase.ConvertToInt32(this.state);
        }
    }
}
