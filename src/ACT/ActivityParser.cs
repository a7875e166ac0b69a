/*
 * Turns stored text values into ACT activity enums for recurrence period, record source,
 * recurrence modifier and recurrence day type. Each method compares its input with string
 * constants in order and returns the enum for the first match, falling back to Undefined.
 */
using Act.Framework.Activities;

namespace EVLEVAN.DataBoss.ACT{
    class ActivityParser{

        /// <summary>
        /// NoInlining keeps the JIT from inlining this method, so it runs as its own call. The same
        /// attribute is on every method here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ActivityRecurPeriod GetRecurringPeriod(string valueIn){
            if (valueIn == Constants.ACT.ActivityRecurTypes.Daily) return ActivityRecurPeriod.Daily;
            if (valueIn == Constants.ACT.ActivityRecurTypes.Weekly) return ActivityRecurPeriod.Weekly;
            if (valueIn == Constants.ACT.ActivityRecurTypes.Monthly) return ActivityRecurPeriod.Monthly;
            if (valueIn == Constants.ACT.ActivityRecurTypes.Yearly) return ActivityRecurPeriod.Yearly;
            // Matching the Undefined constant gives the same result as no match at all.
            if (valueIn == Constants.ACT.ActivityRecurTypes.Undefined) return ActivityRecurPeriod.Undefined;
            return ActivityRecurPeriod.Undefined;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ActivityRecordSource GetActivitySource(string valueIn)
        {
            if (valueIn == Constants.ACT.ActivitySource.Phone) return ActivityRecordSource.Phone;
            if (valueIn == Constants.ACT.ActivitySource.Fax) return ActivityRecordSource.Fax;
            if (valueIn == Constants.ACT.ActivitySource.Mail) return ActivityRecordSource.Mail;
            if (valueIn == Constants.ACT.ActivitySource.Email) return ActivityRecordSource.Email;
            if (valueIn == Constants.ACT.ActivitySource.Web) return ActivityRecordSource.Web;
            if (valueIn == Constants.ACT.ActivitySource.Undefined) return ActivityRecordSource.Undefined;
            return ActivityRecordSource.Undefined;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ActivityRecurModifier GetActivityRecurModifer(string valueIn)
        {
            if (valueIn == Constants.ACT.ActivityRecurrence.RecurskipType.None) return ActivityRecurModifier.None;
            // The constant and enum names differ here: RecurInstancesOnMatchedDays maps to the
            // Skip modifier, so any change to either side must keep this pairing.
            if (valueIn == Constants.ACT.ActivityRecurrence.RecurskipType.RecurInstancesOnMatchedDays) return ActivityRecurModifier.Skip;
            if (valueIn == Constants.ACT.ActivityRecurrence.RecurskipType.SpecificDateAndTime) return ActivityRecurModifier.SpecificDateAndTime;
            if (valueIn == Constants.ACT.ActivityRecurrence.RecurskipType.SpecificDateTimeAndRecur) return ActivityRecurModifier.SpecificDateTimeAndRecur;
            if (valueIn == Constants.ACT.ActivityRecurrence.RecurskipType.NextAvailableDay) return ActivityRecurModifier.NextAvailableDay;
            if (valueIn == Constants.ACT.ActivityRecurrence.RecurskipType.Undefined) return ActivityRecurModifier.Undefined;
            return ActivityRecurModifier.Undefined;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ActivityRecurDayType GetRecurDayType(string valueIn)
        {
            // AllDays maps to Every, Weekdays to Weekday and WeekendDays to Weekend; only these
            // three yield a specific day type.
            if (valueIn == Constants.ACT.ActivityRecurDayType.AllDays) return ActivityRecurDayType.Every;
            if (valueIn == Constants.ACT.ActivityRecurDayType.Weekdays) return ActivityRecurDayType.Weekday;
            if (valueIn == Constants.ACT.ActivityRecurDayType.WeekendDays) return ActivityRecurDayType.Weekend;
            if (valueIn == Constants.ACT.ActivityRecurDayType.Undefined) return ActivityRecurDayType.Undefined;
            return ActivityRecurDayType.Undefined;
        }
    }
}
