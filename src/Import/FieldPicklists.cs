/*
 * Attaches existing destination pick lists to the custom fields of contacts, groups, companies,
 * opportunities and products in an ACT! database, using UID maps read from CSV files in the import
 * folder. Import logs on and locks the database. It then pumps messages until the lock callback
 * sets isDatabaseLocked, loads the maps, indexes the destination pick lists by ID and calls
 * SetPickListToField once per record type. For each mapped field, a chain of map lookups turns its
 * key into a destination pick list ID. A field is skipped if any lookup fails, if it already has a
 * pick list or if it cannot bind the list's type.
 */
using System.Windows.Forms;
using System;
using System.Collections;
using Act.Framework.ComponentModel;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Framework.PickLists;
using Act.Framework;
using System.Runtime.CompilerServices;

namespace EVLEVAN.DataBoss.Import
{
  class FieldPicklists
  {
    /// <summary>
    /// Logged on in Import, shared with SetPickListToField and set to null in the finally block, so
    /// SetPickListToField works only during an Import call.
    /// </summary>
    ActFramework ACTFM;
    private Parser parser = new Parser();
    /// <summary>
    /// Created on the first UpdateStatus call and disposed when Import ends.
    /// </summary>
    private Forms.ProgressForm progForm;
    private RecordedData recordedData = new RecordedData();

    private Log.Logger logger;

    /// <summary>
    /// Chained with htUIDMap_PICKLISTS: a field column UID maps to a UID, which that table maps to
    /// a destination pick list ID.
    /// </summary>
    private Hashtable htUIDMap_PICKSYSCOLS;
    private Hashtable htUIDMap_PICKLISTS;
    /// <summary>
    /// One map per record type, keyed by a pick list column UID, with the field's unique name as
    /// the value.
    /// </summary>
    private Hashtable htUIDMap_CONTACTS;
    private Hashtable htUIDMap_COMPANIES;
    private Hashtable htUIDMap_GROUPS;
    private Hashtable htUIDMap_OPPS;
    private Hashtable htUIDMap_PRODUCTSERVICES;

    /// <summary>
    /// Destination pick lists keyed by ID, filled in Import before any SetPickListToField call.
    /// </summary>
    private Hashtable htDestPickLists;

    /// <summary>
    /// Set only by Database_AfterDatabaseLock, and Import waits on it.
    /// </summary>
    private bool isDatabaseLocked = false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void Import(Packages.ImportPackage importPackage, bool isAuto)
    {

      // The log is written beside the CSV files in the import folder.
      logger = new Log.Logger(importPackage.CSVFileLocation + @"\PickLists.log");
      logger.OpenLog(true, false);

      if (importPackage.DestUsername.Trim() == string.Empty)
        return;
      else if (importPackage.DestDatabase.Trim() == string.Empty)
        return;


      try
      {
        UpdateStatus(logger.WriteLogger("Opening ACT! database"));
        ACTFM = new ActFramework();
        ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);

      }
      catch (Exception e)
      {
        UpdateStatus(logger.WriteLogger("Unable to open the ACT! database"));
        if (!isAuto)
          MessageBox.Show("Unable to open the ACT! database: " + e.Message, "Pick Lists", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        logger.CloseLog();
        if (progForm != null)
        {
          progForm.Dispose();
        }
        return;
      }

      // The handler is attached before LockDatabase, so it is in place whenever the lock event is
      // raised.
      ACTFM.Database.AfterDatabaseLock += new DatabaseLockHandler(Database_AfterDatabaseLock);
      ACTFM.Database.LockDatabase(DatabaseLockReason.CustomField);
      // Pumping Windows messages lets the lock event be delivered, and nothing else ends this
      // loop.
      while(!isDatabaseLocked)
      {
        System.Windows.Forms.Application.DoEvents();
      }

      try
      {
        htUIDMap_PICKSYSCOLS = recordedData.GetUIDs(htUIDMap_PICKSYSCOLS, importPackage.CSVFileLocation + @"\PickListSyscolumns.csv", "PICKLISTSFIELDSUID", "PICKLISTSFIELDSDESTUID");
        htUIDMap_PICKLISTS = recordedData.GetUIDs(htUIDMap_PICKLISTS, importPackage.CSVFileLocation + @"\PickListsDefinitions.csv", "PICKLISTSUID", "PICKLISTSDESTUID");
        // Each custom-field CSV gives the column-UID-to-field-name map for one record type.
        htUIDMap_CONTACTS = recordedData.GetDestFieldSourceID(htUIDMap_CONTACTS, importPackage.CSVFileLocation + @"\ContactCustomFields.csv", "PICKLISTSFIELDSUID", "FIELD");
        htUIDMap_COMPANIES = recordedData.GetDestFieldSourceID(htUIDMap_COMPANIES, importPackage.CSVFileLocation + @"\CompanyCustomFields.csv", "PICKLISTSFIELDSUID", "FIELD");
        htUIDMap_GROUPS = recordedData.GetDestFieldSourceID(htUIDMap_GROUPS, importPackage.CSVFileLocation + @"\GroupCustomFields.csv", "PICKLISTSFIELDSUID", "FIELD");
        htUIDMap_OPPS = recordedData.GetDestFieldSourceID(htUIDMap_OPPS, importPackage.CSVFileLocation + @"\OpportunityCustomFields.csv", "PICKLISTSFIELDSUID", "FIELD");
        htUIDMap_PRODUCTSERVICES = recordedData.GetDestFieldSourceID(htUIDMap_PRODUCTSERVICES, importPackage.CSVFileLocation + @"\ProductCustomFields.csv", "PICKLISTSFIELDSUID", "FIELD");

        PickListCollection destPickLists = ACTFM.PickLists.GetPickLists();

        htDestPickLists = new Hashtable();
        foreach (PickList currentList in destPickLists)
        {
          // Add throws on a duplicate ID, which would skip all field updates and go straight to
          // the finally block.
          htDestPickLists.Add(currentList.ID, currentList);
        }

        SetPickListToField(htUIDMap_CONTACTS, RecordType.Contact);
        SetPickListToField(htUIDMap_GROUPS, RecordType.Group);
        SetPickListToField(htUIDMap_COMPANIES, RecordType.Company);
        SetPickListToField(htUIDMap_OPPS, RecordType.Opportunity);
        SetPickListToField(htUIDMap_PRODUCTSERVICES, RecordType.Product);

        UpdateStatus(logger.WriteLogger("Done parsing PickPackages"));
      }
      finally
      {
        if (progForm != null)
        {
          progForm.Dispose();
        }

        logger.CloseLog();

        // Unlocked and logged off on every path, also when an exception follows the lock.
        ACTFM.Database.UnlockDatabase();
        ACTFM.LogOff();
        ACTFM.Dispose();
        ACTFM = null;
      }
      // Collection is forced after the framework has been disposed.
      System.GC.Collect();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetPickListToField(Hashtable htEntity, RecordType recType)
    {
      // The outer catch ignores errors, while the inner catch logs each failing field and moves on
      // to the next entry.
      try
      {
        IDictionaryEnumerator enum_int = htEntity.GetEnumerator();
        enum_int.Reset();
        while (enum_int.MoveNext())
        {
          try
          {
            // The key is parsed to a Guid so it matches the Guid keys of htUIDMap_PICKSYSCOLS.
            Guid pickSysGUID = parser.GetGuidFromObject(enum_int.Key);
            Guid pLItemDestGUID;
            if (!htUIDMap_PICKSYSCOLS.ContainsKey(pickSysGUID))
              continue;
            else
              pLItemDestGUID = (Guid)htUIDMap_PICKSYSCOLS[pickSysGUID];

            if (!htUIDMap_PICKLISTS.ContainsKey(pLItemDestGUID))
              continue;

            Guid pickListDestGUID = (Guid)htUIDMap_PICKLISTS[pLItemDestGUID];

            if (!htDestPickLists.ContainsKey(pickListDestGUID))
              continue;

            FieldDescriptor destFD;
            // All fields of the record type are fetched and indexed again for every mapped entry.
            FieldDescriptorCollection fDC = ACTFM.Fields.GetFields(recType);
            Hashtable htFields = new Hashtable();
            foreach(FieldDescriptor fD in fDC)
            {
              // Keyed as table.column, for example "TBL.COL", which matches the key built from the
              // mutable descriptor below. Address and phone fields of several types share one.
              htFields[fD.TableName + "." + fD.ColumnName] = fD;
            }

            // The map value is the field's unique name, which is used to look up its mutable
            // descriptor.
            MutableEntityFieldDescriptor mEFD = null;
            switch (recType)
            {
              case RecordType.Contact:
                mEFD = ACTFM.Contacts.GetMutableEntityFieldDescriptor(enum_int.Value.ToString(), FieldNameType.UniqueName);
                break;
              case RecordType.Opportunity:
                mEFD = ACTFM.Opportunities.GetMutableEntityFieldDescriptor(enum_int.Value.ToString(), FieldNameType.UniqueName);
                break;
              case RecordType.Company:
                mEFD = ACTFM.Companies.GetMutableEntityFieldDescriptor(enum_int.Value.ToString(), FieldNameType.UniqueName);
                break;
              case RecordType.Group:
                mEFD = ACTFM.Groups.GetMutableEntityFieldDescriptor(enum_int.Value.ToString(), FieldNameType.UniqueName);
                break;
              case RecordType.Product:
                // Product fields are reached through the opportunity product manager.
                mEFD = ACTFM.Products.OpportunityProductManager.GetMutableEntityFieldDescriptor(enum_int.Value.ToString(), FieldNameType.UniqueName);
                break;

            }

            // mEFD stays null for a record type the switch does not handle, so this line would throw
            // into the catch below, which logs the field and goes on to the next.
            string fieldIndexer = mEFD.TableName + "." + mEFD.ColumnName;

            if (!htFields.ContainsKey(fieldIndexer))
              continue;

            destFD = (FieldDescriptor)htFields[fieldIndexer];

            // Fields that already have a pick list are left unchanged.
            if (null != ACTFM.PickLists.GetPickList(mEFD))
              continue;

            PickList pLDestItem = (PickList)htDestPickLists[pickListDestGUID];

            // The list's type must be compatible with the field, or the field is skipped.
            if (!destFD.CanBindTo(pLDestItem.Type))
              continue;

            destFD.Attributes[FieldProperty.PickList] = new PickListAttribute(pLDestItem, true, true, true, true);

            try
            {
              ACTFM.Fields.Save(destFD);
            }
            catch (Exception ex)
            {
              // Save errors are logged under the destination field name, and all other errors are
              // logged at the outer catch under the map value.
              logger.WriteLogger("Field:\t" + destFD.Name + "\tError:\t" + ex.Message);
            }
          }
          catch (Exception ex)
          {
            logger.WriteLogger("Field:\t" + enum_int.Value + "\tError:\t" + ex.Message);
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Called once the lock completes, and it releases the wait loop in Import.
    /// </summary>
    private void Database_AfterDatabaseLock(object sender, DatabaseLockInformation databaseLockInformation)
    {
      isDatabaseLocked = true;
    }

    /// <summary>
    /// The progress form is created and shown on first use, and DoEvents lets it paint before the
    /// work continues.
    /// </summary>
    private void UpdateStatus(string msgIn)
    {
      if(progForm == null)
      {
        progForm = new Forms.ProgressForm();
        progForm.Show();
        Application.DoEvents();
      }

      progForm.UpdateStatusText(msgIn);
    }

  }
}
