/*
 * String helpers that cut text to a maximum length, or extract a trimmed substring without
 * throwing when the range runs past the end of the string.
 */
namespace Dalrozo.Utils
{
    public static class StringExt
    {
        public static string Truncate(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            // A negative maxLength makes Substring throw ArgumentOutOfRangeException.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// A length of 0 means everything from debut to the end.
        /// </summary>
        public static string GetSubString(this string s, int debut)
        {
            return GetSubString(s, debut, 0);
        }
        public static string GetSubString(this string s, int debut, int longueur)
        {
            try
            {
                if (longueur == 0)
                {
                    if (s.Length > debut)
                        return s.Substring(debut).Trim();
                    else
                        return string.Empty;
                }

                if (s.Length >= debut + longueur)
                    return s.Substring(debut, longueur).Trim();

                // A range that overruns the end is clipped. "ABCDEF" with debut 2 and length 10
                // gives "CDEF".
                if (s.Length < debut + longueur && s.Length > debut)
                    return s.Substring(debut).Trim();
            }
            catch { }
            // Reached when debut is at or past the end of the string, or when Substring throws,
            // for example on a negative debut.
            return string.Empty;
        }
    }
}
