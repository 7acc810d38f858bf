/*
 * Turns a string of Unix seconds into local time in year.month.day.hour.minute form without zero
 * padding, or "?" when the string is not a whole number.
 */
using System;

namespace AlnoRel.Helpers
{
    internal static class Extensions
    {
        public static string PrettyFormatUnixTimeStamp(this string str)
        {
            long epoch;
            if (!long.TryParse(str, out epoch)) return "?";
            var timestamp = DateTimeOffset.FromUnixTimeSeconds(epoch);
            return timestamp.DateTime.ToLocalTime().ToString("yyyy.M.d.H.m");
        }
    }
}
