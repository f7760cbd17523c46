using System;
using System.Globalization;
using System.Text;

namespace Jalrinor.Cs
{
    public static class StringUtils
    {
        public static bool IsInteger(string s)
        {
            int value;
            return int.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// "5.0" becomes "5"; a value that is not a number is returned as it is.
        /// </summary>
        public static string FloatStrToIntStr(string s)
        {
            float value;
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return ((int)value).ToString(CultureInfo.InvariantCulture);
            }
            return s;
        }

        /// <summary>
        /// Keeps only A-Z, a-z and 0-9 of a typed player name.
        /// </summary>
        public static string Name(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s ?? string.Empty)
            {
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Time left as "m:ss", e.g. 120 total with 75 elapsed gives "0:45".
        /// </summary>
        public static string ToMinutesCountDown(float total, int elapsed)
        {
            int left = Math.Max(0, (int)total - elapsed);
            return (left / 60) + ":" + (left % 60).ToString("00");
        }
    }
}
