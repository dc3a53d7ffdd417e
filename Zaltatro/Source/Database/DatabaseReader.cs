/*
 * Wraps one DataRow and converts its columns by name or by position. The name-based getters catch
 * any lookup or conversion error and return a default of 0, "" or false. The one exception is
 * getByte, which lets errors through. The index-based getters have no fallback. Dispose does
 * nothing, so the reader can sit in a using block without side effects.
 */
using System;
using System.Data;

namespace Zaltatro.Source.Database
{
    public class DatabaseReader : IDisposable
    {
        /// <summary>
        /// The row is set once in the constructor and read by every getter.
        /// </summary>
        DataRow Row { get; set; }
        public DatabaseReader(DataRow Row)
        {
            this.Row = Row;
        }
        
        public int getInt32(string Column)
        {
            try
            {
                // A missing column (ArgumentException) or a DBNull value (InvalidCastException
                // from Convert) both end in the catch and yield 0.
                return Convert.ToInt32(this.Row[Column]);
            }
            catch
            {
                return 0;
            }
        }
        
        public uint getUInt32(string Column)
        {
            try
            {
                return Convert.ToUInt32(this.Row[Column]);
            }
            catch
            {
                return 0;
            }
        }

        public string getString(string Column)
        {
            try
            {
                // Convert.ToString turns DBNull into an empty string, so a null column also reads
                // as "".
                return Convert.ToString(this.Row[Column]);
            }
            catch
            {
                return "";
            }
        }

        public bool getBool(string Column)
        {
            try 
            {
                // Only the exact text "1" is true. "0", "2" and an empty value are all false.
                return (Convert.ToString(this.Row[Column]) == "1");
            }
            catch
            {
                return false;
            }
        }

        public byte getByte(string Column)
        {
            // This is the only name-based getter without a try, so a bad column or value throws to
            // the caller.
            return Convert.ToByte(this.Row[Column]);
        }

        public double getDouble(string Column)
        {
            try
            {
                return Convert.ToDouble(this.Row[Column]);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Index overloads let every lookup or conversion error propagate to the caller.
        /// </summary>
        public int getInt32(int Column)
        {
            return Convert.ToInt32(this.Row[Column]);
        }

        public uint getUInt32(int Column)
        {
            return Convert.ToUInt32(this.Row[Column]);
        }

        public string getString(int Column)
        {
            return Convert.ToString(this.Row[Column]);
        }

        public bool getBool(int Column)
        {
            return (Convert.ToString(this.Row[Column]) == "1");
        }

        public byte getByte(int Column)
        {
            return Convert.ToByte(this.Row[Column]);
        }

        public double getDouble(int Column)
        {
            return Convert.ToDouble(this.Row[Column]);
        }

        public void Dispose()
        {
        }
    }
}
