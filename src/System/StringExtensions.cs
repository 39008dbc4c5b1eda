/*
 * String helpers: a null-or-empty test that can trim whitespace first, and a fallback that swaps a
 * null or empty string for a given default.
 */
using System;

namespace System
{
    public static class StringExtensions
    {
        //  null or string.Empty (or only whitespaces)
        public static bool IsNullOrEmpty(this string str, bool trim = false)
        {
            if (trim && str != null) str = str.Trim();
            return string.IsNullOrEmpty(str);
        }

        public static string ValidString(this String str, String defValue = "")
        {
            return (string.IsNullOrEmpty(str) ? defValue : str);
        }
    }
}
