/*
 * Loads lookup tables from CSV files, one file per call, each row giving a key column and a value
 * column. Each loader checks that the file exists, opens a CsvReader, reads the header row so
 * fields can be fetched by column name, then loops over the records. Most loaders keep only the
 * first row seen for a key, while two of them append later rows to a list. The reader is closed
 * and then disposed in a finally block. The Hashtable loaders read the file only when the table
 * passed in is null, so passing an earlier result back returns it unchanged, and the shared parser
 * turns field text into Guids, integers and dates.
 */
using DataStreams.Common;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Culture;
using EVLEVAN.DataBoss.Packages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace EVLEVAN.DataBoss.Import
{
  internal class RecordedData
  {
    /// <summary>
    /// Created once in the constructor and shared by every loader that converts field text to Guid,
    /// int or date values.
    /// </summary>
    private Parser parser;

    internal RecordedData() => this.parser = new Parser();

    /// <summary>
    /// Maps the text in sourceColumn to the text in destColumn. A non-empty limitFieldType keeps
    /// only rows whose field-type column equals it exactly. A missing file gives an empty
    /// dictionary rather than null. For a repeated key the first row wins, so rows (a,x) and (a,y)
    /// yield a→x.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Dictionary<string, string> GetSourceREAL_DestALIAS(
      string CSVFile,
      string sourceColumn,
      string destColumn,
      string limitFieldType)
    {
      string key = null;
      string destAlias = null;
      string fieldType = null;
      Dictionary<string, string> aliasREALDestALIAS = new Dictionary<string, string>();
      if (!RecordedData.FileExists(CSVFile))
        return aliasREALDestALIAS;
      CsvReader e = RecordedData.OpenCsv(CSVFile);
      try
      {
        RecordedData.ReadHeaders(e);
        while (RecordedData.ReadRecord(e))
        {
          key = RecordedData.GetField(e, sourceColumn);
          destAlias = RecordedData.GetField(e, destColumn);
          // The field-type column is read on every row, even when no filter is set.
          fieldType = RecordedData.GetField(e, Module.w<string>(-395543432));
          // An empty limitFieldType means no filter. A null limitFieldType does not equal the
          // empty string, so it takes the filtering branch.
          if (!RecordedData.AreEqual(limitFieldType, ""))
          {
            // Dictionary.Add throws on a duplicate key, so the ContainsKey check is what keeps
            // later rows with the same key from failing the load.
            if (RecordedData.AreEqual(fieldType, limitFieldType) && !aliasREALDestALIAS.ContainsKey(key))
              aliasREALDestALIAS.Add(key, destAlias);
          }
          else if (!aliasREALDestALIAS.ContainsKey(key))
            aliasREALDestALIAS.Add(key, destAlias);
        }
        // Closing here covers the normal path, and the finally block still disposes the reader if
        // reading throws.
        RecordedData.CloseReader(e);
      }
      finally
      {
        if (e != null)
          RecordedData.DisposeObject(e);
      }
      return aliasREALDestALIAS;
    }

    /// <summary>
    /// Maps a Guid parsed from sourceColumn to a Guid parsed from destColumn. When htUIDs is null
    /// and the file is missing, null is returned, so callers must handle a null table.
    /// </summary>
    internal Hashtable GetUIDs(
      Hashtable htUIDs,
      string CSVFile,
      string sourceColumn,
      string destColumn)
    {
      Guid key = new Guid();
      if (htUIDs == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htUIDs;
        htUIDs = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            key = this.parser.GetGuidFromObject(RecordedData.GetField(e, sourceColumn));
            // Hashtable.Add throws on an existing key. Boxed Guids compare by value, so a repeated
            // Guid is caught here and the first row's value is kept.
            if (!RecordedData.HasKey(htUIDs, key))
              RecordedData.AddEntry(htUIDs, key, this.parser.GetGuidFromObject(RecordedData.GetField(e, destColumn)));
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htUIDs;
    }

    /// <summary>
    /// Like GetUIDs, but the value is the raw dataColumn text, stored without conversion.
    /// </summary>
    internal Hashtable GetUIDData(
      Hashtable htUIDs,
      string CSVFile,
      string uidColumn,
      string dataColumn)
    {
      Guid key = new Guid();
      if (htUIDs == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htUIDs;
        htUIDs = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            key = this.parser.GetGuidFromObject(RecordedData.GetField(e, uidColumn));
            if (!RecordedData.HasKey(htUIDs, key))
              RecordedData.AddEntry(htUIDs, key, RecordedData.GetField(e, dataColumn));
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htUIDs;
    }

    /// <summary>
    /// Maps a Guid from sourceColumnID to the raw destColumn text. Rows where either field is the
    /// empty string are skipped before any parsing, so they never reach the table.
    /// </summary>
    internal Hashtable GetDestFieldSourceID(
      Hashtable htUIDs,
      string CSVFile,
      string sourceColumnID,
      string destColumn)
    {
      Guid key = new Guid();
      if (htUIDs == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htUIDs;
        htUIDs = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            if (!RecordedData.AreEqual(RecordedData.GetField(e, sourceColumnID), "") && !RecordedData.AreEqual(RecordedData.GetField(e, destColumn), ""))
            {
              key = this.parser.GetGuidFromObject(RecordedData.GetField(e, sourceColumnID));
              if (!RecordedData.HasKey(htUIDs, key))
                RecordedData.AddEntry(htUIDs, key, RecordedData.GetField(e, destColumn));
            }
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htUIDs;
    }

    /// <summary>
    /// Integer-to-integer version of GetUIDs, with both columns converted through the parser. Keys
    /// are boxed ints, so lookups must also pass an int.
    /// </summary>
    internal Hashtable GetIDs(
      Hashtable htUIDs,
      string CSVFile,
      string sourceColumn,
      string destColumn)
    {
      int key = 0;
      if (htUIDs == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htUIDs;
        htUIDs = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            key = this.parser.GetIntValue(RecordedData.GetField(e, sourceColumn));
            if (!RecordedData.HasKey(htUIDs, key))
              RecordedData.AddEntry(htUIDs, key, this.parser.GetIntValue(RecordedData.GetField(e, destColumn)));
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htUIDs;
    }

    /// <summary>
    /// Builds a one-to-many table from a sub-entity Guid to a List&lt;Guid&gt; of entity Guids, in
    /// file order with repeats kept. For example, rows (A,X), (A,Y), (B,X) give A→[X,Y] and B→[X].
    /// </summary>
    internal Hashtable GetMutableEntityUIDs(
      Hashtable htUIDs,
      string CSVFile,
      string subEntityColumnName,
      string entityColumnName)
    {
      Guid key = new Guid();
      List<Guid> guidList = null;
      if (htUIDs == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htUIDs;
        htUIDs = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            key = this.parser.GetGuidFromObject(RecordedData.GetField(e, subEntityColumnName));
            // The first row for a key creates its list. Later rows fetch that list and append to
            // it in place, so the table entry itself never changes.
            if (!RecordedData.HasKey(htUIDs, key))
            {
              guidList = new List<Guid>();
              guidList.Add(this.parser.GetGuidFromObject(RecordedData.GetField(e, entityColumnName)));
              RecordedData.AddEntry(htUIDs, key, guidList);
            }
            else
              ((List<Guid>) RecordedData.GetEntry(htUIDs, key)).Add(this.parser.GetGuidFromObject(RecordedData.GetField(e, entityColumnName)));
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htUIDs;
    }

    /// <summary>
    /// Maps an activity Guid to a List&lt;DateTime&gt; of cleared dates, each passed through
    /// TimeZoneData.GetTimeZoneOffset. Rows whose date text fails to parse are skipped. An activity
    /// with no valid date therefore gets no entry at all, rather than an empty list.
    /// </summary>
    internal Hashtable GetActivityAccessorCleared(
      Hashtable htUIDs,
      string CSVFile,
      string activityIDColumnName,
      string clearedDateColumn)
    {
      Guid key = new Guid();
      List<DateTime> dateTimeList1 = null;
      DateTimeCustom dateTimeCustom1;
      List<DateTime> dateTimeList2;
      DateTimeCustom dateTimeCustom2;
      if (htUIDs == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htUIDs;
        htUIDs = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            key = this.parser.GetGuidFromObject(RecordedData.GetField(e, activityIDColumnName));
            dateTimeCustom1 = this.parser.GetDateValue(RecordedData.GetField(e, clearedDateColumn));
            // The IsError check comes before the key lookup, so a row with a bad date neither
            // creates a list nor adds to one.
            if (!dateTimeCustom1.IsError)
            {
              if (!RecordedData.HasKey(htUIDs, key))
              {
                dateTimeList1 = new List<DateTime>();
                dateTimeList1.Add(TimeZoneData.GetTimeZoneOffset(dateTimeCustom1.DateTimeValue));
                RecordedData.AddEntry(htUIDs, key, dateTimeList1);
              }
              else
              {
                dateTimeList2 = (List<DateTime>) RecordedData.GetEntry(htUIDs, key);
                dateTimeCustom2 = this.parser.GetDateValue(RecordedData.GetField(e, clearedDateColumn));
                if (!dateTimeCustom2.IsError)
                  dateTimeList2.Add(TimeZoneData.GetTimeZoneOffset(dateTimeCustom2.DateTimeValue));
              }
            }
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htUIDs;
    }

    /// <summary>
    /// Builds one ActivityCleared from field text; the second argument is parsed directly as date
    /// text. When the date is invalid, ClearedDate keeps its default value while ActivityID is
    /// still set.
    /// </summary>
    private ActivityCleared GetActivityClearedData(
      string activityColumnData,
      string clearedDateColumn)
    {
      ActivityCleared activityClearedData = new ActivityCleared();
      activityClearedData.ActivityID = this.parser.GetGuidFromObject(activityColumnData);
      DateTimeCustom dateValue = this.parser.GetDateValue(clearedDateColumn);
      if (!dateValue.IsError)
        activityClearedData.ClearedDate = TimeZoneData.GetTimeZoneOffset(dateValue.DateTimeValue);
      return activityClearedData;
    }

    /// <summary>
    /// Joins two loaded tables. The Guid list stored under guidToCheck in htSubEntity, shaped as
    /// GetMutableEntityUIDs builds it, is mapped through htEntity, shaped as GetUIDs builds it.
    /// Entries with no match in htEntity are dropped. If guidToCheck is absent the result is an
    /// empty array. The values must be List&lt;Guid&gt; and Guid, or the casts throw
    /// InvalidCastException.
    /// </summary>
    internal Guid[] GetGuids(Hashtable htEntity, Hashtable htSubEntity, Guid guidToCheck)
    {
      List<Guid> guidList;
      List<Guid> guids;
      if (RecordedData.HasKey(htSubEntity, guidToCheck))
      {
        guidList = (List<Guid>) RecordedData.GetEntry(htSubEntity, guidToCheck);
        guids = new List<Guid>();
        for (int index = 0; index < guidList.Count; ++index)
        {
          if (RecordedData.HasKey(htEntity, guidList[index]))
            guids.Add((Guid) RecordedData.GetEntry(htEntity, guidList[index]));
        }
        // The array is sized to the matched count, so dropped entries leave no gaps.
        Guid[] guidArray = new Guid[guids.Count];
        guids.CopyTo(guidArray);
        guidList = null;
        guids = null;
        return guidArray;
      }
      return new Guid[0];
    }

    /// <summary>
    /// Builds one AttachmentData per row, keyed by the Guid in the entityColumnName column. The
    /// first row per key is kept. entityColumnName also chooses the entity type through four
    /// independent comparisons. When none match, AttachmentEntityType and EntityID keep their
    /// defaults.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Hashtable GetAttachmentData(
      Hashtable htNewAttachmentData,
      string CSVFile,
      string entityColumnName)
    {
      AttachmentData attachmentData = null;
      Guid key = new Guid();
      if (htNewAttachmentData == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htNewAttachmentData;
        htNewAttachmentData = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            attachmentData = new AttachmentData();
            if (RecordedData.AreEqual(entityColumnName, Module.t<string>(-1436421085)))
            {
              attachmentData.AttachmentEntityType = AttachmentEntityType.Activity;
              // Guid.Parse throws FormatException on empty or malformed text. That exception ends
              // the load, and the finally block still disposes the reader.
              attachmentData.EntityID = Guid.Parse(RecordedData.GetField(e, Module.u<string>(-2101517664)));
            }
            if (RecordedData.AreEqual(entityColumnName, Module.u<string>(1433647161)))
            {
              attachmentData.AttachmentEntityType = AttachmentEntityType.History;
              attachmentData.EntityID = Guid.Parse(RecordedData.GetField(e, Module.u<string>(1433647161)));
            }
            if (RecordedData.AreEqual(entityColumnName, Module.y<string>(641130787)))
            {
              attachmentData.AttachmentEntityType = AttachmentEntityType.Note;
              attachmentData.EntityID = Guid.Parse(RecordedData.GetField(e, Module.y<string>(641130787)));
            }
            if (RecordedData.AreEqual(entityColumnName, Module.w<string>(-1891318322)))
            {
              attachmentData.AttachmentEntityType = AttachmentEntityType.Workflow;
              attachmentData.EntityID = Guid.Parse(RecordedData.GetField(e, Module.t<string>(-2058268077)));
            }
            // File path, display name, file name and machine name are copied as raw text, with no
            // check that they are present.
            attachmentData.FilePath = RecordedData.GetField(e, Module.v<string>(-1833499300));
            attachmentData.DisplayName = RecordedData.GetField(e, Module.t<string>(1040011918));
            attachmentData.Filename = RecordedData.GetField(e, Module.t<string>(-1485207151));
            attachmentData.MachineName = RecordedData.GetField(e, Module.u<string>(874997972));
            key = this.parser.GetGuidFromObject(RecordedData.GetField(e, entityColumnName));
            if (!RecordedData.HasKey(htNewAttachmentData, key))
              RecordedData.AddEntry(htNewAttachmentData, key, attachmentData);
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htNewAttachmentData;
    }

    /// <summary>
    /// Builds a string-to-string table from three fixed columns of each row, storing field text
    /// without conversion. As with the other loaders, a non-null table is returned as is.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Hashtable GetPaths(Hashtable htPathData, string CSVFile)
    {
      if (htPathData == null)
      {
        if (!RecordedData.FileExists(CSVFile))
          return htPathData;
        htPathData = RecordedData.NewHashtable();
        CsvReader e = RecordedData.OpenCsv(CSVFile);
        try
        {
          RecordedData.ReadHeaders(e);
          while (RecordedData.ReadRecord(e))
          {
            if (!RecordedData.HasKey(htPathData, RecordedData.GetField(e, Module.w<string>(1246586322))))
              RecordedData.AddEntry(htPathData, RecordedData.GetField(e, Module.u<string>(1435611084)), RecordedData.GetField(e, Module.y<string>(299248493)));
          }
          RecordedData.CloseReader(e);
        }
        finally
        {
          if (e != null)
            RecordedData.DisposeObject(e);
        }
      }
      return htPathData;
    }

    internal static bool FileExists(string path)
    {
      return File.Exists(path);
    }

    /// <summary>
    /// The reader is opened on the path given; the caller owns it and must close and dispose it.
    /// </summary>
    internal static CsvReader OpenCsv(string path)
    {
      return new CsvReader(path);
    }

    /// <summary>
    /// Reading the header row first is what makes the by-name field lookups in GetField resolve to
    /// columns.
    /// </summary>
    internal static bool ReadHeaders(CsvReader reader)
    {
      return reader.ReadHeaders();
    }

    /// <summary>
    /// Fetches the current record's field by header name.
    /// </summary>
    internal static string GetField(CsvReader reader, string column)
    {
      return reader[column];
    }

    /// <summary>
    /// Uses the string == operator, which compares ordinally and case-sensitively; null equals only
    /// null.
    /// </summary>
    internal static bool AreEqual(string first, string second)
    {
      return first == second;
    }

    internal static bool ReadRecord(ReaderBase reader)
    {
      return reader.ReadRecord();
    }

    internal static void CloseReader(ReaderBase reader)
    {
      reader.Close();
    }

    internal static void DisposeObject(IDisposable disposable)
    {
      disposable.Dispose();
    }

    internal static Hashtable NewHashtable()
    {
      return new Hashtable();
    }

    /// <summary>
    /// Hashtable.ContainsKey throws ArgumentNullException for a null key.
    /// </summary>
    internal static bool HasKey(Hashtable table, object key)
    {
      return table.ContainsKey(key);
    }

    /// <summary>
    /// Hashtable.Add throws ArgumentException if the key is already present, which is why callers
    /// test HasKey first.
    /// </summary>
    internal static void AddEntry(Hashtable table, object key, object value)
    {
      table.Add(key, value);
    }

    /// <summary>
    /// Returns null for a missing key instead of throwing, so callers check HasKey before casting
    /// the result.
    /// </summary>
    internal static object GetEntry(Hashtable table, object key)
    {
      return table[key];
    }
  }
}
