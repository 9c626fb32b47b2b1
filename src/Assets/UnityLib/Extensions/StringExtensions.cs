/*
 * Extension forms of the string null-or-empty check and ordinal case-insensitive equality.
 */
using System;

namespace Assets.UnityLib.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Callable on a null reference since extension methods are static; null gives true.
        /// </summary>
        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        public static bool CompareIgnoreCase(this string text, string text2)
        {
            // Two nulls compare equal; null against any string is false.
            return string.Equals(text, text2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
