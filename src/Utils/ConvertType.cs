/*
 * Converts any value through its text to int, Guid or DateTime, giving 0, Guid.Empty or
 * DateTime.MinValue when it does not parse, and turns text into lowercase URL slugs.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace NORLENIA.Utils
{
    /// <summary>
    /// Lenient conversions: bad or null input gives the type's default.
    /// </summary>
    public static class ConvertType
    {
        public static int ToInt(object value)
        {
            int result;
            // Parses ToString, so 3.7 gives 0 while " 42 " gives 42.
            return value != null && int.TryParse(value.ToString(), out result) ? result : 0;
        }

        public static Guid ToGuid(object value)
        {
            if (value is Guid) return (Guid)value;
            Guid result;
            return value != null && Guid.TryParse(value.ToString(), out result) ? result : Guid.Empty;
        }

        public static DateTime ToDateTime(object value)
        {
            if (value is DateTime) return (DateTime)value;
            DateTime result;
            // Text is parsed with the current culture, so the order of day and month follows the
            // server's settings.
            return value != null && DateTime.TryParse(value.ToString(), out result) ? result : default(DateTime);
        }

        /// <summary>
        /// Vietnamese title to URL slug: "Tin tức mới" gives "tin-tuc-moi".
        /// </summary>
        public static string StripDiacritics(this string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            var sb = new StringBuilder();
            // FormD has no decomposition for đ, so it is mapped to d first. FormD then splits each
            // other accented letter into a base and marks, and the marks are dropped: "ức" becomes
            // "uc".
            foreach (char c in text.Replace('đ', 'd').Replace('Đ', 'D').Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sb.Append(c);
            }
            string slug = Regex.Replace(sb.ToString().ToLowerInvariant(), "[^a-z0-9]+", "-");
            return slug.Trim('-');
        }
    }
}
