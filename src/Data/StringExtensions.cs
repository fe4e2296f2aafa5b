using System.Linq;

namespace BRASATEC.Data
{
    /// <summary>
    /// Checks on the text of a token before it is converted.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// True when the text is one or more digits and nothing else, no sign and no decimal point.
        /// This is a character test: a value past the Int32 range passes it.
        /// </summary>
        /// <param name="str">The text to check</param>
        /// <returns>True for digits only</returns>
        public static bool IsPositiveInteger(this string str)
        {
            return str.Length > 0 && str.All(c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// True when the text is an optional leading '-' or '+' followed by one or more digits.
        /// </summary>
        /// <param name="str">The text to check</param>
        /// <returns>True for a signed or unsigned integer</returns>
        public static bool IsInteger(this string str)
        {
            if (str.Length > 0 && (str[0] == '-' || str[0] == '+'))
                str = str.Substring(1);
            return str.IsPositiveInteger();
        }

        /// <summary>
        /// True when the text parses as a double in the current culture.
        /// </summary>
        /// <param name="str">The text to check</param>
        /// <returns>True for a number</returns>
        public static bool IsNumber(this string str)
        {
            double dValue;
            return double.TryParse(str, out dValue);
        }
    }
}
