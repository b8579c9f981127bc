using System;

namespace FendeZo.Utility
{
    /// <summary>
    /// Character and string tests shared by the stride scanners.
    /// </summary>
    public static class StringAs
    {
        public static bool IsWS(char c)
        {
            return char.IsWhiteSpace(c);
        }

        public static bool IsNL(this char c)
        {
            return c == '\n' || c == '\r';
        }

        /// <summary>
        /// True when chars[i, end) holds exactly token.
        /// </summary>
        public static bool charsEqual(char[] chars, string token, int i, int end)
        {
            if (chars == null || token == null || i < 0 || end > chars.Length || end - i != token.Length)
                return false;
            for (int k = 0; k < token.Length; k++)
                if (chars[i + k] != token[k]) return false;
            return true;
        }

        /// <summary>
        /// Index of the last token starting at or before i and not before start, or -1.
        /// </summary>
        public static int findLast(char[] chars, string token, int start, int i)
        {
            for (int k = Math.Min(i, chars.Length - token.Length); k >= start && k >= 0; k--)
                if (charsEqual(chars, token, k, k + token.Length)) return k;
            return -1;
        }

        /// <summary>
        /// Index of the first token starting at or after i and ending by end, or -1.
        /// </summary>
        public static int findNext(char[] chars, string token, int i, int end)
        {
            for (int k = Math.Max(i, 0); k + token.Length <= end; k++)
                if (charsEqual(chars, token, k, k + token.Length)) return k;
            return -1;
        }

        public static bool EndsWithI(this string s, string suffix)
        {
            return s != null && s.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
