// Stand-in for the CRM's SDK (Act.Framework.Activities, .ActivityResources, .CalendarDelegates,
// .TimeZone): scheduled activities with recurrence, their types, priorities and resources, stored
// as records of the in-memory database; occurrences are computed from the recurrence.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Act.Framework.Activities;
using Act.Framework.CalendarDelegates;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.SupplementalFiles;

namespace Act.Framework.Activities
{
    public enum ActivityRecurPeriod
    {
        Never,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        Undefined
    }

    /// <summary>Which occurrence in a month: None, the first to fourth, or the last; then the skip rules.</summary>
    public enum ActivityRecurModifier
    {
        None = 0,
        Last = 5,
        Skip = 6,
        SpecificDateAndTime = 7,
        SpecificDateTimeAndRecur = 8,
        NextAvailableDay = 9,
        Undefined = 10
    }

    public enum ActivityRecurDayType
    {
        Every,
        Weekday,
        Weekend,
        Undefined
    }

    public enum ActivityRecurNamedDay
    {
        Monday = 2,
        Tuesday = 3,
        Wednesday = 4,
        Thursday = 5,
        Friday = 6,
        Saturday = 7
    }

    public enum ActivityRecordSource
    {
        Undefined,
        Phone,
        Fax,
        Mail,
        Email,
        Web
    }

    /// <summary>The day part of a recurrence: a day number (or named day) and which days count.</summary>
    public partial class ActivityRecurDay
    {
        /// <summary>
        /// This stub ignores isDayNumber and stores day as given, so a day number and a named day
        /// with the same value cannot be told apart here.
        /// </summary>
        public ActivityRecurDay(int day, bool isDayNumber)
        {
            DayAsInt = day;
        }

        public int DayAsInt { get; set; }
        public ActivityRecurDayType DayType { get; set; } = ActivityRecurDayType.Every;
    }

    /// <summary>How an activity recurs: every Frequency periods, on Day (in Month for yearly), until EndDate.</summary>
    public partial class ActivityRecurSpec
    {
        public ActivityRecurSpec(int frequency, ActivityRecurPeriod period, ActivityRecurModifier modifier, ActivityRecurDay day, int month, DateTime endDate, bool hasEndDate)
        {
            Frequency = frequency;
            Period = period;
            Modifier = modifier;
            Day = day;
            Month = month;
            EndDate = endDate;
            HasEndDate = hasEndDate;
        }

        public int Frequency { get; set; }
        public ActivityRecurPeriod Period { get; set; }
        public ActivityRecurModifier Modifier { get; set; }
        public ActivityRecurDay Day { get; set; }
        public int Month { get; set; }
        public DateTime EndDate { get; set; }
        public bool HasEndDate { get; set; }

        /// <summary>The start times of the occurrences from start on (at most max of them).</summary>
        internal IEnumerable<DateTime> Occurrences(DateTime start, int max)
        {
            // Dates are stepped from the start by Period and Frequency alone: Modifier, Month and
            // Day.DayAsInt are never consulted, so a rule such as the last Friday of each month
            // just repeats the start's day of the month. A weekday or weekend filter only drops
            // dates; it never moves one to another day.
            int step = Math.Max(1, Frequency);
            DateTime end = HasEndDate ? EndDate : DateTime.MaxValue;
            int n = 0;
            for (DateTime t = start; t <= end && n < max; n++)
            {
                if (Day == null || Day.DayType == ActivityRecurDayType.Every
                    || (Day.DayType == ActivityRecurDayType.Weekday) == (t.DayOfWeek != DayOfWeek.Saturday && t.DayOfWeek != DayOfWeek.Sunday))
                    yield return t;
                switch (Period)
                {
                    case ActivityRecurPeriod.Daily: t = t.AddDays(step); break;
                    case ActivityRecurPeriod.Weekly: t = t.AddDays(7 * step); break;
                    case ActivityRecurPeriod.Monthly: t = t.AddMonths(step); break;
                    case ActivityRecurPeriod.Yearly: t = t.AddYears(step); break;
                    default: yield break;
                }
            }
        }
    }

    public partial class ActivityType
    {
        internal ActivityType(int id, string name, string description, bool isActive)
        {
            ActivityTypeId = id;
            Name = name;
            Description = description;
            IsActive = isActive;
        }

        public Guid ActivityTypeGuid { get; } = Guid.NewGuid();
        public int ActivityTypeId { get; }
        public string Name { get; }
        public string Description { get; }
        public bool IsActive { get; internal set; }
        public Image Icon { get; internal set; }
        internal BareCustomHistoryType[] HistoryTypes = new BareCustomHistoryType[0];
    }

    public partial class ActivityPriority
    {
        internal ActivityPriority(int id, string name)
        {
            Id = id;
            Name = name;
            Description = name;
        }

        public Guid ActivityPriorityGuid { get; } = Guid.NewGuid();
        public int Id { get; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; } = true;
    }

    /// <summary>A history type to be created together with a custom activity type.</summary>
    public partial class BareCustomHistoryType
    {
        /// <summary>
        /// clearType and isDefault are dropped here, so history types added through
        /// InsertCustomActivityType keep only a name and a description.
        /// </summary>
        public BareCustomHistoryType(string name, string description, HistoryClearType clearType, bool isDefault)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }
        public string Description { get; }
        public bool IsActive { get; set; } = true;
    }

    /// <summary>The contacts an activity is scheduled with.</summary>
    public partial class ActivityContactCollection
    {
        private readonly List<Guid> ids;

        public ActivityContactCollection(ContactList contacts)
        {
            ids = contacts == null ? new List<Guid>() : contacts.ToArray().Select(c => c.ID).ToList();
        }

        public Guid[] ContactIDs => ids.ToArray();
    }

    /// <summary>A scheduled activity as created and stored (one record, however often it recurs).</summary>
    public partial class ActivityTemplate : MutableEntity
    {
        public Guid ActivityId => ID;
        public ActivityType Type { get => (ActivityType)Get("Type"); set => Set("Type", value); }
        public string Regarding { get => GetText("Regarding"); set => Set("Regarding", value); }
        public string Details { get => GetText("Details"); set => Set("Details", value); }
        public string Location { get => GetText("Location"); set => Set("Location", value); }
        public DateTime StartTime { get => Get("StartTime") is DateTime d ? d : DateTime.MinValue; set => Set("StartTime", value); }
        public DateTime EndTime { get => Get("EndTime") is DateTime d ? d : StartTime; set => Set("EndTime", value); }
        public bool IsTimeless { get => Get("IsTimeless") is bool b && b; set => Set("IsTimeless", value); }
        public bool IsPrivate { get => Get("IsPrivate") is bool b && b; set => Set("IsPrivate", value); }
        public bool IsEvent { get => Get("IsEvent") is bool b && b; set => Set("IsEvent", value); }
        public bool IsCleared { get => Get("IsCleared") is bool b && b; set => Set("IsCleared", value); }
        public ActivityRecordSource SourceId { get => Get("SourceId") is ActivityRecordSource s ? s : ActivityRecordSource.Undefined; set => Set("SourceId", value); }
        public string ExternalId { get => GetText("ExternalId"); set => Set("ExternalId", value); }
        public ActivityRecurSpec RecurSpec { get => (ActivityRecurSpec)Get("RecurSpec"); set => Set("RecurSpec", value); }
        public Act.Framework.TimeZone.TimeZoneInfo ActivityTimeZone { get => (Act.Framework.TimeZone.TimeZoneInfo)Get("TimeZone"); set => Set("TimeZone", value); }
        public ActivityContactCollection ActivityContacts { get => (ActivityContactCollection)Get("Contacts") ?? new ActivityContactCollection((ContactList)null); set => Set("Contacts", value); }
        public CalendarDelegateGrantor Organizer { get => (CalendarDelegateGrantor)Get("Organizer"); set => Set("Organizer", value); }
        public Attachment Attachment { get => (Attachment)Get("Attachment"); set => Set("Attachment", value); }
        public Guid[] CompanyIDs => (Get("Companies") as Guid[]) ?? new Guid[0];
        public Guid[] GroupIDs => (Get("Groups") as Guid[]) ?? new Guid[0];
        public Guid[] OpportunityIDs => (Get("Opportunities") as Guid[]) ?? new Guid[0];

        public void SetCompanies(CompanyList companies) => Set("Companies", companies?.ToArray().Select(c => c.ID).ToArray());
        public void SetGroups(GroupList groups) => Set("Groups", groups?.ToArray().Select(c => c.ID).ToArray());
        public void SetOpportunities(OpportunityList opportunities) => Set("Opportunities", opportunities?.ToArray().Select(c => c.ID).ToArray());
        public void SetCreateUserID(Guid userId) => Set("CreateUserID", userId);

        public override void Update()
        {
            if (Type == null) throw new ActException("An activity needs a type.");
            base.Update();
        }
    }

    /// <summary>One occurrence of a scheduled activity.</summary>
    public partial class Activity : ActivityTemplate
    {
        /// <summary>When this occurrence is scheduled (local time).</summary>
        public DateTime OccurTime => Get("OccurTime") is DateTime d ? d : StartTime;

        /// <summary>The occurrence date in universal time.</summary>
        public DateTime UniversalOccurrenceDate => OccurTime.ToUniversalTime();

        /// <summary>Stores this occurrence's cleared state on its activity.</summary>
        public override void Update()
        {
            ActTable t = table;
            lock (t.Store.Sync)
            {
                if (!t.Rows.TryGetValue(ID, out Dictionary<string, object> row))
                    throw new ActException("The activity " + ID + " no longer exists.");
                HashSet<DateTime> cleared = row.TryGetValue("ClearedOccurrences", out object c) ? new HashSet<DateTime>((HashSet<DateTime>)c) : new HashSet<DateTime>();
                if (IsCleared) cleared.Add(OccurTime); else cleared.Remove(OccurTime);
                row["ClearedOccurrences"] = cleared;
                row["__Edited"] = DateTime.Now;
            }
        }
    }

    public partial class ActivityList : EntityList<Activity>
    {
        internal ActivityList(IEnumerable<Activity> items) : base(items) { }
    }

    public partial class ActivityManager : MutableEntityManager<ActivityTemplate>
    {
        internal ActivityManager(ActFramework framework) : base(framework, "Activity") { }

        private ActivityState State => framework.Store.ActivityState;

        public ActivityTemplate CreateActivity() => CreateEntity<ActivityTemplate>();

        public ActivityType[] GetActivityTypes(bool includeInactive)
        {
            lock (framework.Store.Sync) return State.Types.Where(t => includeInactive || t.IsActive).ToArray();
        }

        public ActivityType GetActivityType(int id) => GetActivityTypes(true).FirstOrDefault(t => t.ActivityTypeId == id);

        public ActivityType GetActivityType(string name) => GetActivityTypes(true).FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Adds an activity type with its history types.</summary>
        public void InsertCustomActivityType(string name, string description, Image icon, bool isActive, BareCustomHistoryType[] historyTypes)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("An activity type needs a name.");
            lock (framework.Store.Sync)
            {
                if (State.Types.Any(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new ActException("An activity type named \"" + name + "\" already exists.");
                ActivityType type = new ActivityType(State.Types.Max(t => t.ActivityTypeId) + 1, name, description, isActive)
                {
                    Icon = icon,
                    HistoryTypes = historyTypes ?? new BareCustomHistoryType[0]
                };
                State.Types.Add(type);
                foreach (BareCustomHistoryType h in type.HistoryTypes)
                    if (h != null) framework.Histories.AddHistoryType(h.Name, h.Description);
            }
        }

        public ActivityPriority[] GetActivityPriorities(bool activeOnly)
        {
            lock (framework.Store.Sync) return State.Priorities.Where(p => !activeOnly || p.IsActive).ToArray();
        }

        /// <summary>Stores the changed names, descriptions and states of priorities.</summary>
        public void UpdatePriorities(ActivityPriority[] priorities)
        {
            // Nothing is written back here. The priorities handed out by GetActivityPriorities are
            // the stored objects themselves, so edits made to them already show. This only checks
            // that each given priority is one of those objects, by reference.
            foreach (ActivityPriority p in priorities ?? new ActivityPriority[0])
                if (p != null && !State.Priorities.Contains(p))
                    throw new ActException("Unknown activity priority " + p.Id + ".");
        }

        /// <summary>The occurrences of activities (one per activity that does not recur).</summary>
        public ActivityList GetActivityInstancesByActivityId(Guid[] activityIds)
        {
            List<Activity> list = new List<Activity>();
            ActTable t = Table;
            foreach (Guid id in activityIds ?? new Guid[0])
            {
                Dictionary<string, object> row;
                lock (t.Store.Sync)
                    if (!t.Rows.TryGetValue(id, out row)) continue;
                HashSet<DateTime> cleared = row.TryGetValue("ClearedOccurrences", out object c) ? (HashSet<DateTime>)c : new HashSet<DateTime>();
                DateTime start = row.TryGetValue("StartTime", out object s) && s is DateTime d ? d : DateTime.MinValue;
                ActivityRecurSpec spec = row.TryGetValue("RecurSpec", out object r) ? r as ActivityRecurSpec : null;
                // In this stub a recurring activity is expanded to at most 1000 stepped dates, and
                // one without an end date stops only at that cap.
                IEnumerable<DateTime> times = spec == null || spec.Period == ActivityRecurPeriod.Never ? new[] { start } : spec.Occurrences(start, 1000);
                foreach (DateTime when in times)
                {
                    Activity a = new Activity();
                    a.Load(t, this, id, row);
                    a.Set("OccurTime", when);
                    a.Set("IsCleared", cleared.Contains(when) || (spec == null && row.TryGetValue("IsCleared", out object ic) && ic is bool b && b));
                    list.Add(a);
                }
            }
            return new ActivityList(list);
        }
    }

    /// <summary>Activity types and priorities of a database.</summary>
    internal sealed partial class ActivityState
    {
        internal readonly List<ActivityType> Types = new List<ActivityType>
        {
            new ActivityType(0, "Call", "Call", true),
            new ActivityType(1, "Meeting", "Meeting", true),
            new ActivityType(2, "To-do", "To-do", true),
            new ActivityType(3, "Personal Activity", "Personal Activity", true)
        };

        internal readonly List<ActivityPriority> Priorities = new List<ActivityPriority>
        {
            new ActivityPriority(0, "Low"),
            new ActivityPriority(1, "Medium"),
            new ActivityPriority(2, "High")
        };
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        private ActivityState activityState;
        internal ActivityState ActivityState
        {
            get { lock (Sync) return activityState ?? (activityState = new ActivityState()); }
        }
    }
}

namespace Act.Framework.ActivityResources
{
    /// <summary>A resource (room, equipment) that activities can book.</summary>
    public partial class ActivityResource
    {
        internal ActivityResource(string name, string description, bool isActive)
        {
            Name = name;
            Description = description;
            IsActive = isActive;
        }

        public Guid ID { get; } = Guid.NewGuid();
        /// <summary>The CRM's own key of the resource.</summary>
        public Guid Key => ID;
        public string Name { get; }
        public string Description { get; }
        public bool IsActive { get; set; }
    }

    public partial class ActivityResourceManager
    {
        private readonly ActFramework framework;

        internal ActivityResourceManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public ActivityResource[] GetResources()
        {
            lock (framework.Store.Sync) return framework.Store.Resources.ToArray();
        }

        public ActivityResource CreateActivityResource(string name, string description, bool isActive)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A resource needs a name.");
            lock (framework.Store.Sync)
            {
                if (framework.Store.Resources.Any(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new ActException("A resource named \"" + name + "\" already exists.");
                ActivityResource r = new ActivityResource(name, description, isActive);
                framework.Store.Resources.Add(r);
                return r;
            }
        }
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly List<ActivityResources.ActivityResource> Resources = new List<ActivityResources.ActivityResource>();
    }
}

namespace Act.Framework.CalendarDelegates
{
    /// <summary>A user whose calendar others may schedule on.</summary>
    public partial class CalendarDelegateGrantor
    {
        internal CalendarDelegateGrantor() { }
    }

    public partial class CalendarDelegateManager
    {
        private readonly ActFramework framework;

        internal CalendarDelegateManager(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>The grantor for a user's ID, or null when no such user exists.</summary>
        public CalendarDelegateGrantor GetCalendarDelegateGrantorByAccessorId(Guid accessorId) =>
            framework.Users.GetUser(accessorId) == null ? null : new CalendarDelegateGrantor();
    }
}

namespace Act.Framework.TimeZone
{
    public partial struct SystemTime
    {
        public short Month;
        public short DayOfWeek;
        public short Day;
        public short Hour;
        public short Minute;
    }

    public partial struct TimeZoneStruct
    {
        public int Bias;
        public string StandardName;
        public SystemTime StandardDate;
        public int StandardBias;
        public string DaylightName;
        public SystemTime DaylightDate;
        public int DaylightBias;
    }

    /// <summary>The time zone an activity was scheduled in.</summary>
    public partial class TimeZoneInfo
    {
        public TimeZoneStruct TZStruct { get; set; }
    }
}
