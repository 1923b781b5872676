/*
 * Builds a Local-kind DateTime from a date's calendar day and a span's hours, minutes, seconds and
 * milliseconds; the span's whole days are dropped.
 */
using System;

namespace CustomExtensions
{
    public static class DateTimeExtension
    {
        public static DateTime GetDateWithTime(this DateTime date, TimeSpan time)
        {
            return new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds, time.Milliseconds, DateTimeKind.Local);
        }
    }
}
