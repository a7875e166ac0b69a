/*
 * Plain property holders that carry rows, settings and lookups between the program's import and
 * export code. Apart from auto-properties, the only logic is ImportPackage.SourceFileName, which
 * turns the chosen EntityType into the name of the CSV file to read. None of the types check their
 * values, so a default such as 0, false, null or DateTime.MinValue only means nothing was
 * assigned.
 */
using System;
using System.Collections;
using Act.Framework;
using Act.Framework.Histories;
using DataStreams;
using DataStreams.Csv;
using DataStreams.Common;


namespace EVLEVAN.DataBoss.Packages
    {
    /// <summary>
    /// Pairs a DateTime with an error flag so one object can return both. When neither is set,
    /// DateTimeValue is DateTime.MinValue and IsError is false, which reads like a valid result.
    /// </summary>
    class DateTimeCustom
        {
        public bool IsError { get; set; }
        public DateTime DateTimeValue { get; set; }
        }

    /// <summary>
    /// One accessor row of an activity. The three *_Dates members are plain strings, kept in
    /// whatever text form they were given, and StatusNum and StatusNumAccessor are separate values
    /// that nothing here keeps in step.
    /// </summary>
    class ActivityAccessor
        {
        public Guid AccessorID { get; set; }
        public bool IsBaseRecord { get; set; }
        public bool IsAcknowledged { get; set; }
        public int ActivityPriorityID { get; set; }
        public bool IsBanner { get; set; }
        public bool IsAlarmed { get; set; }
        public int LeadMinutes { get; set; }
        public int BannerColor { get; set; }
        public int StatusNum { get; set; }
        public string AlarmCleared_Dates { get; set; }
        public string Cleared_Dates { get; set; }
        public string StatusException_Dates { get; set; }
        public string Name { get; set; }
        public int TypeNum { get; set; }
        public int StatusNumAccessor { get; set; }
        }

    class ActivityCleared
        {
        public Guid ActivityID { get; set; }
        public DateTime ClearedDate { get; set; }
        }

    /// <summary>
    /// The four Guid and ID members are strings set to null, so a member never assigned stays null
    /// rather than empty, and checks have to test for null.
    /// </summary>
    class ActivityTypesCustom
        {
        public string HistoryTypeGuid { get; set; } = null;
        public string HistoryTypeID { get; set; } = null;
        public string ActivityTypeGuid { get; set; } = null;
        public string ActivityTypeID { get; set; } = null;
        public string HistoryName { get; set; }
        public string HistoryDescription { get; set; }
        public string ActivityDescription { get; set; }
        public bool IsActiveActivity { get; set; }
        public bool IsActiveHistory { get; set; }
        public bool IsCustomHistory { get; set; }
        public bool IsUserRecordableHistory { get; set; }
        public bool IsDefaultHistory { get; set; }
        public HistoryClearType HistoryClearType { get; set; }
        public int HistoryTypeGroupID { get; set; }
    }

    class AttachmentData
        {
        public string DisplayName { get; set; }
        public string Filename { get; set; }
        public string MachineName { get; set; }
        public string FilePath { get; set; }
        public Guid EntityID { get; set; }
        public AttachmentEntityType AttachmentEntityType { get; set; }
        }

        /// <summary>
        /// The same Guid and ID pair as in ActivityTypesCustom, typed here as Guid and int, so
        /// moving a value between the two types means parsing the strings.
        /// </summary>
        class HistoryTypesCustom
        {
        public Guid HistoryTypeGuid { get; set; }
        public int HistoryTypeID { get; set; }
    }
        /// <summary>
        /// Settings for one import run: destination credentials, where the CSV or spreadsheet data
        /// comes from, the map file, the column maps and the reader objects. SourceColumns and
        /// DestColumns are non-generic Hashtables, so keys and values come back as object and need
        /// casts.
        /// </summary>
        class ImportPackage
        {
        public string DestDatabase { get; set; }
        public string DestUsername { get; set; }
        public string DestPassword { get; set; }
        public string SourceDBTag { get; set; }
        public string CSVFileLocation { get; set; }
        public string MapFile { get; set; }
        public RecordType EntityType { get; set; }
        public Hashtable SourceColumns { get; set; }
        public Hashtable DestColumns { get; set; }
        public bool IsStripRTFHTML { get; set; }
        public bool IsSetLimitedAccess { get; set; }
        public bool IsMatchID { get; set; }
        public bool IsSkipRecords { get; set; }
        /// <summary>
        /// This is a decimal, not an int, so it has to be converted before it can serve as a loop
        /// bound or an index.
        /// </summary>
        public decimal SkipRecordsCount { get; set; }
        public SpreadsheetReader SpreadsheetReader { get; set; }
        public CsvReader CSVReader { get; set; }
        public string CSVXLS_ImportFilename { get; set; }
        /// <summary>
        /// The entity's data file in CSVFileLocation, whose columns the mapping dialog lists as
        /// its source rows; the same name MutableEntity imports from.
        /// </summary>
        public string SourceFileName
        {
            // The tests run in the order Company, Group, Opportunity, Product, e.g. Product gives
            // "PRODUCTS.csv". Every other EntityType, Contact included, falls through to
            // "CONTACTS.csv".
            get { return EntityType == RecordType.Company ? "COMPANIES.csv" : EntityType == RecordType.Group ? "GROUPS.csv" : EntityType == RecordType.Opportunity ? "OPPORTUNITIES.csv" : EntityType == RecordType.Product ? "PRODUCTS.csv" : "CONTACTS.csv"; }
        }
        }

    /// <summary>
    /// IsCustom is typed as string, not bool, so it holds text rather than a true or false value.
    /// </summary>
    class PickListItemCustom
        {
        public string Name { get; set; }
        public string Description { get; set; }
        public string IsCustom { get; set; }
        }
    }
