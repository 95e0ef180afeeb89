// Stand-in for Cylerio.CommonLibrary (the maker's common library, which can't be had):
// the string extensions that the suite calls.
using System;

namespace Cylerio.CommonLibrary.Extensions
{
    public static partial class Extensions
    {
        /// <summary>True for null, "" or white space only.</summary>
        public static bool IsNullOrBlanc(this string s) => string.IsNullOrWhiteSpace(s);

        /// <summary>The string cut to at most max characters; throws on null.</summary>
        public static string CutOff(this string s, int max)
        {
            if (s == null) throw new ArgumentNullException(nameof(s));
            return s.Length <= max ? s : s.Substring(0, max);
        }

        /// <summary>The string cut to at most max characters; null stays null.</summary>
        public static string WithMaxLength(this string s, int max) => s == null || s.Length <= max ? s : s.Substring(0, max);
    }
}
