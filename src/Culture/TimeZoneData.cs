using System;

namespace EVLEVAN.DataBoss.Culture
{
    /// <summary>
    /// Shifts a date read from an export file by the local UTC offset in effect on that date, the
    /// same shift Activities and ClearedActivities apply inline (at UTC-5, 09:00 becomes 04:00).
    /// </summary>
    internal static class TimeZoneData
    {
        internal static DateTime GetTimeZoneOffset(DateTime dateTime)
        {
            return dateTime + System.TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
        }
    }
}
