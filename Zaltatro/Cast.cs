/*
 * Rounds a double up to the next whole number, as an int.
 */
using System;

namespace Zaltatro
{
    public static class Cast
    {
        public static int getCeilingInt(double Value)
        {
            return (int)Math.Ceiling(Value);
        }
    }
}
