/*
 * Nested static classes group the string names of activity recurrence types, activity sources,
 * recurrence skip rules and recurrence day kinds under Constants.ACT, so a caller writes a full
 * path such as Constants.ACT.ActivitySource.Email.
 */
namespace EVLEVAN.DataBoss
{
    /// <summary>
    /// The coded values of the activity export's RECURS, SOURCE_ID, PERIOD and EVERYWEEKDAY
    /// columns, as ActivityParser reads them. Other parts of Constants stand in files of their own.
    /// </summary>
    partial class Constants
    {
        internal static class ACT
        {
            /// <summary>
            /// Each constant's text is the same as its member name, so changing a text breaks that
            /// match for anyone who compares by name.
            /// </summary>
            internal static class ActivityRecurTypes
            {
                internal const string Daily = "Daily";
                internal const string Weekly = "Weekly";
                internal const string Monthly = "Monthly";
                internal const string Yearly = "Yearly";
                /// <summary>
                /// Every group has its own Undefined, and all four share one text, so comparing
                /// against any of them gives the same result.
                /// </summary>
                internal const string Undefined = "Undefined";
            }

            internal static class ActivitySource
            {
                internal const string Phone = "Phone";
                internal const string Fax = "Fax";
                internal const string Mail = "Mail";
                internal const string Email = "Email";
                internal const string Web = "Web";
                internal const string Undefined = "Undefined";
            }

            internal static class ActivityRecurrence
            {
                /// <summary>
                /// RecurskipType sits one level deeper, inside ActivityRecurrence, so its full path
                /// is Constants.ACT.ActivityRecurrence.RecurskipType.
                /// </summary>
                internal static class RecurskipType
                {
                    internal const string None = "None";
                    internal const string RecurInstancesOnMatchedDays = "RecurInstancesOnMatchedDays";
                    internal const string SpecificDateAndTime = "SpecificDateAndTime";
                    internal const string SpecificDateTimeAndRecur = "SpecificDateTimeAndRecur";
                    internal const string NextAvailableDay = "NextAvailableDay";
                    internal const string Undefined = "Undefined";
                }
            }

            internal static class ActivityRecurDayType
            {
                internal const string AllDays = "AllDays";
                internal const string Weekdays = "Weekdays";
                internal const string WeekendDays = "WeekendDays";
                internal const string Undefined = "Undefined";
            }
        }
    }
}
