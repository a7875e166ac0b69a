/*
 * Expands Act! monthly and yearly "named day" recurrences, such as the third Tuesday of a month or
 * the last Friday of a chosen month, into the list of dates that fall inside a requested range.
 * YMNamedDayOccurrenceDates checks the spec, finds the first date at or after the range start,
 * then keeps stepping by the recurrence period and snapping each step back onto the named weekday.
 * Problems are written to the shared writer sw, tagged with the activity GUID and the two position
 * values, and the caller receives null. The rest of the file holds form handlers for CSV/TSV
 * import, viewing cleared activities after an Act! logon, exporting private records, and recording
 * a database lock.
 */
#define TRACE
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataStreams.Csv;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using HtmlAgilityPack;
using Keystroke.SQLFunctions;
using Act.Framework;
using AutoMapper;
using EVLEVAN.Licensing;
using System.Linq.Expressions;

namespace EVLEVAN.DataBoss.Forms
{
	public partial class Main : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Returns the occurrence dates with their time parts dropped, or null after logging when
        /// the named day is not a defined enum value, the modifier is None, no first occurrence
        /// exists, or the dates reach year 9999.
        /// </summary>
        private DateTime[] YMNamedDayOccurrenceDates(Act.Framework.Activities.ActivityRecurSpec recurSpec, DateTime activityStartTime,
            DateTime startRange, DateTime endRange, Guid guidActivityID, int pos1, int pos2)
        {
            Act.Framework.Activities.ActivityRecurModifier activityRecurModifier;
            int periodMonths;
            DayOfWeek dayOfWeek;
            ArrayList dates;
            DateTime occurrence;
            Act.Framework.Activities.ActivityRecurNamedDay recurNamedDay = (Act.Framework.Activities.ActivityRecurNamedDay)recurSpec.Day.DayAsInt;
            activityRecurModifier = recurSpec.Modifier;
            periodMonths = 0;
            if (!Enum.IsDefined(typeof(Act.Framework.Activities.ActivityRecurNamedDay), recurNamedDay)
                || activityRecurModifier == Act.Framework.Activities.ActivityRecurModifier.None)
            {
                sw.WriteLine(string.Format("GUID:{0} on pos1({1}), pos2({2}) TYPE=3 OTHER=Bad-Named-Day", guidActivityID, pos1, pos2));
                return null;
            }
            dayOfWeek = TransRecurDayToDOW(recurNamedDay);
            dates = new ArrayList();
            occurrence = this.YMNamedDayFirstOccurrence(dayOfWeek, recurSpec, activityStartTime, startRange);
            // The date 31 December of year 1 is the value YMNamedDayFirstOccurrence returns when a
            // yearly spec has no month.
            if (occurrence == new DateTime(1, 12, 31))
            {
                sw.WriteLine(string.Format("GUID:{0} on pos1({1}), pos2({2}) TYPE=3 OTHER=No-First-Occurrence Month({3}) Pattern({4})",
                    new object[] { guidActivityID, pos1, pos2, recurSpec.Month, recurSpec.Day.DayAsInt }));
                return null;
            }
            // Any period other than Monthly is treated as yearly, so a frequency of 2 gives a
            // 24-month step.
            if (recurSpec.Period != Act.Framework.Activities.ActivityRecurPeriod.Monthly)
            {
                periodMonths = recurSpec.Frequency * 12;
            }
            else
            {
                periodMonths = recurSpec.Frequency;
            }
            // A zero or negative frequency would stop the loop from moving forward, so it falls
            // back to one month or one year.
            if (periodMonths <= 0)
            {
                if (recurSpec.Period == Act.Framework.Activities.ActivityRecurPeriod.Monthly)
                {
                    periodMonths = 1;
                }
                else
                {
                    periodMonths = 12;
                }
            }
            while (occurrence <= endRange)
            {
                dates.Add(occurrence.Date);
                // AddMonths throws once the result passes year 9999, so the loop gives up here
                // before it can step past that year.
                if (occurrence.Year == 9999)
                {
                    sw.WriteLine(string.Format("GUID:{0} on pos1({1}), pos2({2}) TYPE=3 OTHER=Date-Out-Of-Range", guidActivityID, pos1, pos2));
                    return null;
                }
                occurrence = occurrence.AddMonths(periodMonths);
                // Adding months keeps the day of the month, not the weekday, so the date is
                // recomputed inside its new month; startRange as the minimum keeps any result from
                // falling before the range.
                occurrence = this.YMNamedDayOccurrence(dayOfWeek, recurSpec, activityStartTime, occurrence, startRange);
            }
            return (DateTime[])dates.ToArray(typeof(DateTime));
        }

        /// <summary>
        /// Finds the first occurrence on or after startRange. Monthly starts from the activity's
        /// own month; yearly starts from the recurrence Month in the activity's start year.
        /// </summary>
        private DateTime YMNamedDayFirstOccurrence(DayOfWeek namedDOW, Act.Framework.Activities.ActivityRecurSpec aRS, DateTime aST, DateTime startRange)
        {
            DateTime searchStart;
            DateTime occurrence;
            int periodMonths;
            int frequency;
            if (aRS.Period != Act.Framework.Activities.ActivityRecurPeriod.Monthly)
            {
                // A yearly recurrence needs a month to anchor on; without one the "not found"
                // marker date is returned.
                if (aRS.Month == 0)
                {
                    return new DateTime(1, 12, 31);
                }
                searchStart = new DateTime(aST.Year, aRS.Month, 1);
            }
            else
            {
                searchStart = aST;
            }
            occurrence = searchStart;
            // The activity start is passed as the minimum, so the first candidate is never earlier
            // than the activity itself.
            occurrence = this.YMNamedDayOccurrence(namedDOW, aRS, aST, occurrence, aST);
            periodMonths = 0;
            frequency = aRS.Frequency;
            if (aRS.Period != Act.Framework.Activities.ActivityRecurPeriod.Monthly)
            {
                periodMonths = frequency * 12;
            }
            else
            {
                periodMonths = frequency;
            }
            if (periodMonths <= 0)
            {
                periodMonths = aRS.Period == Act.Framework.Activities.ActivityRecurPeriod.Monthly ? 1 : 12;
            }
            // MinValue turns off the minimum check, so each pass lands exactly on the named day of
            // the stepped month until the range start is reached.
            while (occurrence < startRange)
            {
                occurrence = occurrence.AddMonths(periodMonths);
                occurrence = this.YMNamedDayOccurrence(namedDOW, aRS, aST, occurrence, System.DateTime.MinValue);
            }
            return occurrence;
        }

        private DateTime FirstDayOfMonth(DateTime dMonth)
        {
            DateTime result = new DateTime(dMonth.Year, dMonth.Month, 1);
            return result;
        }

        /// <summary>
        /// Moves forward one month, takes the first day of that month and goes back a day; for 31
        /// January 2024, AddMonths gives 29 February, the first is 1 February, and the result is 31
        /// January.
        /// </summary>
        private DateTime LastDayOfMonth(DateTime dMonth)
        {
            DateTime dateTime = dMonth.AddMonths(1);
            dateTime = new DateTime(dateTime.Year, dateTime.Month, 1);
            DateTime result = dateTime.AddDays(-1.0);
            return result;
        }

        /// <summary>
        /// Finds the named weekday of the month that holds occurDate and gives it the time of day
        /// of startDate; if that date is before minDate it moves on by one month (Monthly) or
        /// twelve months (otherwise), not by the frequency.
        /// </summary>
        private DateTime YMNamedDayOccurrence(DayOfWeek namedDOW, Act.Framework.Activities.ActivityRecurSpec aRS,
            DateTime startDate, DateTime occurDate, DateTime minDate)
        {
            int weekOffset = 0;
            int periodMonths;
            int dayStep;
            bool found = false;
            // For a positional modifier the search starts on the 1st and walks forward, then adds
            // (modifier value − 1) weeks; with modifier value 3, Tuesday and March 2024 it goes
            // from Friday the 1st to Tuesday the 5th, then adds 14 days to reach the 19th.
            if (aRS.Modifier != Act.Framework.Activities.ActivityRecurModifier.Last)
            {
                occurDate = this.FirstDayOfMonth(occurDate);
                dayStep = 1;
                if (aRS.Modifier != Act.Framework.Activities.ActivityRecurModifier.None)
                {
                    weekOffset = (int)aRS.Modifier - 1;
                }
                else
                {
                    weekOffset = 0;
                }
            }
            else
            {
                // For Last the search walks backward from the month's final day; in February 2024
                // it goes from Thursday the 29th back to Friday the 23rd.
                occurDate = this.LastDayOfMonth(occurDate);
                dayStep = -1;
                weekOffset = 0;
            }
            while (!found)
            {
                while (occurDate.DayOfWeek != namedDOW)
                {
                    occurDate = occurDate.AddDays((double)dayStep);
                }
                occurDate = occurDate.AddDays((double)(weekOffset * 7));
                if (occurDate.Date < minDate.Date)
                {
                    if (aRS.Period == Act.Framework.Activities.ActivityRecurPeriod.Monthly)
                    {
                        periodMonths = 1;
                    }
                    else
                    {
                        periodMonths = 12;
                    }
                    // The stepped date is reset to the month boundary before the next pass,
                    // because the weekday walk must begin at the start of the month, or at its end
                    // for Last.
                    occurDate = occurDate.AddMonths(periodMonths);
                    DateTime d;
                    if (aRS.Modifier != Act.Framework.Activities.ActivityRecurModifier.Last)
                    {
                        d = this.FirstDayOfMonth(occurDate);
                    }
                    else
                    {
                        d = this.LastDayOfMonth(occurDate);
                    }
                    occurDate = d;
                }
                else
                {
                    found = true;
                }
            }
            occurDate = CombineDateTime(occurDate, startDate);
            return occurDate;
        }

        /// <summary>
        /// Takes year, month and day from datePortion and hour through millisecond from
        /// timePortion, then adds back the sub-millisecond ticks, since there are 10,000 ticks in a
        /// millisecond and the constructor cannot take them.
        /// </summary>
        private static DateTime CombineDateTime(DateTime datePortion, DateTime timePortion)
        {
            long ticks = timePortion.Ticks % 10000L;
            DateTime dateTime = new DateTime(datePortion.Year, datePortion.Month, datePortion.Day, timePortion.Hour, timePortion.Minute, timePortion.Second, timePortion.Millisecond);
            return new DateTime(dateTime.Ticks + ticks);
        }

        /// <summary>
        /// Compares against Wednesday by the enum's underlying order to split the days into two
        /// groups; any value that matches no listed day, Sunday included, maps to DayOfWeek.Sunday.
        /// </summary>
        private static DayOfWeek TransRecurDayToDOW(Act.Framework.Activities.ActivityRecurNamedDay namedDay)
        {
            if (namedDay > Act.Framework.Activities.ActivityRecurNamedDay.Wednesday)
            {
                if (namedDay == Act.Framework.Activities.ActivityRecurNamedDay.Thursday)
                {
                    return DayOfWeek.Thursday;
                }
                if (namedDay == Act.Framework.Activities.ActivityRecurNamedDay.Friday)
                {
                    return DayOfWeek.Friday;
                }
                if (namedDay == Act.Framework.Activities.ActivityRecurNamedDay.Saturday)
                {
                    return DayOfWeek.Saturday;
                }
                return DayOfWeek.Sunday;
            }
            else
            {
                if (namedDay != Act.Framework.Activities.ActivityRecurNamedDay.Monday)
                {
                    if (namedDay == Act.Framework.Activities.ActivityRecurNamedDay.Tuesday)
                    {
                        return DayOfWeek.Tuesday;
                    }
                    if (namedDay == Act.Framework.Activities.ActivityRecurNamedDay.Wednesday)
                    {
                        return DayOfWeek.Wednesday;
                    }
                    return DayOfWeek.Sunday;
                }
                else
                {
                    return DayOfWeek.Monday;
                }
            }
        }

        /// <summary>
        /// The handler removes itself when it runs, so a single lock event sets isLocked and later
        /// locks do not call it again.
        /// </summary>
        private void Database_AfterDatabaseLock(object sender, Act.Framework.Database.DatabaseLockInformation databaseLockInformation)
        {
            this.ACTFM.Database.AfterDatabaseLock -= new Act.Framework.Database.DatabaseLockHandler(this.Database_AfterDatabaseLock);
            this.isLocked = true;
        }
        private void buttonImportFromCSV_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select all spread sheets to be imported...";
            if (openFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            string fileName = openFileDialog.FileName;
            // The extension is lower-cased so ".CSV" and ".TSV" are accepted as well.
            string fileExtension = System.IO.Path.GetExtension(fileName).ToLower();
            openFileDialog.Dispose();
            if (fileExtension == ".csv")
            {
                // The same reader type serves both formats, and only the delimiter differs before
                // ImportDataCSV takes over.
                DataStreams.Csv.CsvReader csvReader = new DataStreams.Csv.CsvReader(fileName);
                csvReader.Settings.Delimiter = ',';
                this.ImportDataCSV(csvReader, fileName);
            } else if (fileExtension == ".tsv")
            {
                DataStreams.Csv.CsvReader csvReader = new DataStreams.Csv.CsvReader(fileName);
                csvReader.Settings.Delimiter = '\t';
                this.ImportDataCSV(csvReader, fileName);
            } else {
                MessageBox.Show("File must be .csv or .tsv.", AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
            
        }

        private void buttonShowClearedActivities_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Select Database...";
            if (openFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            string fileName = openFileDialog.FileName;
            openFileDialog.Dispose();
            LoginForm loginForm = new LoginForm();
            if (loginForm.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            string username;
            string password;
            username = loginForm.Username;
            password = loginForm.Password;
            // A new ActFramework instance is stored in ACTFM, replacing any earlier one, and
            // DisconnectACT is called once the viewer closes.
            this.ACTFM = new Act.Framework.ActFramework();
            try
            {
                this.ACTFM.LogOn(fileName, username, password);
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to log on to the selected database.",
                    AppInfo.FullAppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // LogOff is called even though LogOn failed, before returning without opening the
                // viewer.
                this.ACTFM.LogOff();
                return;
            }
            // The viewer is given the connection string held in the database's encrypted settings,
            // read with the application's seed and shared values.
            string connection = this.ACTFM.Settings.RetrieveEncrypted(AppInfo.Seed, AppInfo.Shared)[Act.Forms.DatabaseServerFormSettings.CONNECTION_STRING].ToString();
            ActivityViewer av = new ActivityViewer(connection);
            av.ShowDialog();
            DisconnectACT();
        }

        private void buttonPrivateRecords_Click(object sender, System.EventArgs e)
        {
            // Private records are processed only when DoesExportFolderExist reports that the
            // export folder is there; otherwise the click does nothing here.
            if (DoesExportFolderExist())
            {
                ProcessPrivateRecords();
            }
        }
	}
}
