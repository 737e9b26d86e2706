/*
 * Converts between long values and text in a positional base equal to the digit string's length,
 * with a leading '-' for negatives; with ignoreCase both the digits and the parsed text are
 * upper-cased, so lower- and upper-case input read alike. ToString and TryParse handle
 * long.MinValue as well.
 */
using System;
using System.Text;

namespace de.BrileTia.Core
{
    /// <summary>
    /// Writes and reads whole numbers in the base of its digit string; a digit's value is its
    /// position in that string.
    /// </summary>
    public class NumberBaseConverter
    {
        public enum LookupType
        {
            /// <summary>The digits are given as one string, lowest first.</summary>
            Sequence
        }

        private readonly bool ignoreCase;
        private readonly string digits;

        public NumberBaseConverter(bool ignoreCase, LookupType lookupType, string digits)
        {
            this.ignoreCase = ignoreCase;
            this.digits = ignoreCase ? digits.ToUpperInvariant() : digits;
        }

        public string ToString(long value)
        {
            if (value == 0)
                return digits[0].ToString();
            var text = new StringBuilder();
            // Negates through value+1 so long.MinValue doesn't overflow: its magnitude 2^63 only
            // fits in ulong.
            var rest = value < 0 ? (ulong)(-(value + 1)) + 1 : (ulong)value;
            while (rest > 0)
            {
                // Example with digits "0123456789ABCDEF": 255 gives remainders 15 then 15, so
                // "FF".
                text.Insert(0, digits[(int)(rest % (ulong)digits.Length)]);
                rest /= (ulong)digits.Length;
            }
            return value < 0 ? "-" + text : text.ToString();
        }

        public bool TryParse(string text, out long value)
        {
            value = 0;
            if (string.IsNullOrEmpty(text))
                return false;
            var negative = text[0] == '-';
            if (negative)
                text = text.Substring(1);
            if (text.Length == 0)
                return false;
            if (ignoreCase)
                text = text.ToUpperInvariant();
            ulong result = 0;
            foreach (var c in text)
            {
                var digit = digits.IndexOf(c);
                if (digit < 0)
                    return false;
                try
                {
                    // checked turns an overflow past ulong into a false result instead of a
                    // wrapped value.
                    result = checked(result * (ulong)digits.Length + (ulong)digit);
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            // A negative magnitude may reach 2^63 (long.MinValue); a positive one at most
            // long.MaxValue.
            if (result > (negative ? (ulong)long.MaxValue + 1 : long.MaxValue))
                return false;
            value = negative ? (long)(0 - result) : (long)result;
            return true;
        }
    }
}
