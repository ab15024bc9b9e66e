/*
 * Extension methods that take the first or last length characters of a string, treating null as
 * empty and returning the whole string when it is shorter, so Left("abcdef", 3) gives "abc" and
 * Right("ab", 5) gives "ab".
 */
using System;
using System.Web;

namespace MiraRio.Core
{
    public static class DataTypeExtensions
    {
        public static string Left(this string str, int length)
        {
            str = (str ?? string.Empty);
            return str.Substring(0, Math.Min(length, str.Length));
        }

        public static string Right(this string str, int length)
        {
            str = (str ?? string.Empty);
            return (str.Length >= length)
                ? str.Substring(str.Length - length, length)
                : str;
        }
    }
}
