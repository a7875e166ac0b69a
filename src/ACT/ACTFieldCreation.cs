/*
 * Creates new fields for one Act! record type: plain fields, address groups and phone groups. The
 * constructor takes the three lists of new items and collects the display names of the existing
 * destination fields. LockACT subscribes two lock handlers and then locks the database, so the
 * work runs inside those handlers. The before-lock handler waits while lock minutes remain. The
 * after-lock handler passes each regular field to AddField with a data type chosen from its type
 * name, then saves address and phone templates. AddField skips duplicates, records errors per
 * field name, and stops creating fields once a field-limit error is seen; UnLockACT releases the
 * lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Act.Framework;
using Act.Framework.Database;

using EVLEVAN.DataBoss.Import;
using EVLEVAN.DataBoss.Forms;

namespace EVLEVAN.DataBoss.ACT
{
    internal class ACTFieldCreation
    {
        /// <summary>
        /// Source of the lock state, lock events, template saving and field saving used by every
        /// method below.
        /// </summary>
        private ActFramework ACTFM;
        /// <summary>
        /// Used by AddField to strip characters from field names and to parse the length and
        /// precision strings.
        /// </summary>
        private Parser parser = new Parser();
        private RecordedData recordedData = new RecordedData();

        /// <summary>
        /// Names of address groups to create; each name becomes one AddressTemplate plus seven
        /// component entries in listNewRegularFields.
        /// </summary>
        internal List<string> listNewAddressFields { get; set; }
        /// <summary>
        /// Names of phone groups to create; each name becomes one PhoneTemplate plus two component
        /// entries in listNewRegularFields.
        /// </summary>
        internal List<string> listNewPhoneFields { get; set; }

        /// <summary>
        /// Fields to create through AddField; the after-lock handler later appends the address and
        /// phone component entries here, and AddField writes the alias, table and column back into
        /// each entry it saves.
        /// </summary>
        internal List<ACTField> listNewRegularFields;
        /// <summary>
        /// Existing fields of the destination, keyed as the caller supplies them; each value must
        /// be an ACTField, because the constructor casts every value.
        /// </summary>
        internal Hashtable htDestinationFields;
        private List<string> listDestinationFieldnames;

        /// <summary>
        /// Record type that every new field descriptor, address template and phone template is
        /// created for.
        /// </summary>
        private RecordType EntityType;

        /// <summary>
        /// Maps a stripped field name to the first error message recorded for it; later errors for
        /// the same name are not stored.
        /// </summary>
        internal Hashtable htFieldErrors;
        private string prefix;
        /// <summary>
        /// Set once a save error message contains "already exists"; from then on AddField returns
        /// at once.
        /// </summary>
        private bool bFieldLimitHit;

        /// <summary>
        /// Copies the creation package into the fields. When all three lists are null or empty it
        /// returns early, and htFieldErrors and listDestinationFieldnames then stay null, so
        /// AddField must not be called after that early return.
        /// </summary>
        internal ACTFieldCreation(ActFramework actfm,
                                  RecordType entitytype,
                                  Hashtable htDestinationFieldsIn,
                                  ACTFieldCreationPackage afcp)
        {
            ACTFM = actfm;
            // Both branches give the same value, so prefix is simply Field_Prefix; a null prefix
            // stays null.
            prefix = afcp.Field_Prefix == "" ? "": afcp.Field_Prefix;
            EntityType = entitytype;
            htDestinationFields = htDestinationFieldsIn;
            listNewRegularFields = afcp.NewRegularFields;
            listNewAddressFields = afcp.NewAddressFields;
            listNewPhoneFields = afcp.NewPhoneFields;

            // nothing to create
            if ((listNewRegularFields == null || listNewRegularFields.Count < 1) &&
                (listNewAddressFields == null || listNewAddressFields.Count < 1) &&
                (listNewPhoneFields == null || listNewPhoneFields.Count < 1))
                return;

            // Created only past the early return, so callers read it only when something was to be
            // created.
            htFieldErrors = new Hashtable();

            // create an array of destination fields.
            listDestinationFieldnames = new List<string>();
            // The existing names are listed as they are; the new fields' display names already
            // carry the prefix, so AddField compares the stripped display name against this list.
            IDictionaryEnumerator destinationField = htDestinationFields.GetEnumerator();
            destinationField.Reset();
            while (destinationField.MoveNext())
            {
                // A value that is not an ACTField throws InvalidCastException here and stops the
                // constructor.
                ACTField af = (ACTField)destinationField.Value;
                listDestinationFieldnames.Add(af.DisplayName);
            }
        }

        /// <summary>
        /// Locks only when the current lock type is not MultiUserLock. The field creation itself
        /// happens in Database_AfterDatabaseLock, so calling this method is what starts the whole
        /// creation run.
        /// </summary>
        internal void LockACT()
        {
            if (ACTFM.ActDatabase.RetrieveDatabaseLockInfo().LockType != DatabaseLockType.MultiUserLock)
            {
                // Both handlers are attached before LockDatabase so that they fire for this lock
                // request; each one detaches itself when it runs.
                ACTFM.Database.AfterDatabaseLock += new DatabaseLockHandler(Database_AfterDatabaseLock);
                ACTFM.Database.BeforeDatabaseLock += new DatabaseLockHandler(Database_BeforeDatabaseLock);
                ACTFM.Database.LockDatabase(DatabaseLockReason.Administration, "ACT4DataBoss");
            }
        }

        private void Database_BeforeDatabaseLock(object sender, DatabaseLockInformation databaseLockInformation)
        {
            // Detaching at once means the waiting loop runs only once for each LockACT call, even
            // if the event is raised again.
            ACTFM.Database.BeforeDatabaseLock -= new DatabaseLockHandler(Database_BeforeDatabaseLock);

            ProgressForm progressForm = new ProgressForm();
            progressForm.UpdateStatusText("Waiting for the database lock...");
            progressForm.SetProgressMinimum(0);
            // The bar's maximum is the minutes reported at the start, and the value set in the
            // loop is the minutes still remaining, so the bar shrinks as the wait goes on.
            progressForm.SetProgressMaximum(databaseLockInformation.NumberOfMinutes);
            progressForm.Show();

            // The loop ends when the lock information, read again on each pass, has no minutes
            // left; DoEvents keeps the form repainting and lets other messages run while it waits.
            while (databaseLockInformation.NumberOfMinutes > 0)
            {
                progressForm.UpdateProgressBar(databaseLockInformation.NumberOfMinutes, false);
                Application.DoEvents();
                // Refreshing the lock info is the only thing that can end the loop; without it
                // NumberOfMinutes would never change.
                databaseLockInformation = ACTFM.ActDatabase.RetrieveDatabaseLockInfo();
            }

            // The form is created and disposed inside this handler, so no progress window is left
            // open for the after-lock step.
            progressForm.Hide();
            progressForm.Dispose();
        }


        private void Database_AfterDatabaseLock(object sender, DatabaseLockInformation databaseLockInformation)
        {
            // Detaches itself like the before-lock handler, so a later lock event does not create
            // the fields a second time.
            ACTFM.Database.AfterDatabaseLock -= new DatabaseLockHandler(Database_AfterDatabaseLock);

            ProgressForm progressForm = new ProgressForm();
            progressForm.UpdateStatusText("Added field: ");
            string fieldtype;

            int progress = 0;
            progressForm.SetProgressMinimum(progress);
            // The maximum is the count before any address or phone entries are appended, which
            // matches the number of loop passes below because AddField adds nothing to the list.
            progressForm.SetProgressMaximum(listNewRegularFields.Count);
            progressForm.Show();
            Application.DoEvents();

            // Each pass maps the entry's FieldType string to an Act! data type and calls AddField.
            // After a field-limit error the remaining calls return at once, but the bar still
            // advances to the end.
            for (int i = 0; i < listNewRegularFields.Count; i++)
            {
                string addfield = listNewRegularFields[i].DisplayName;
                progressForm.UpdateStatusText(string.Format("Added field: {0}", addfield));
                Application.DoEvents();

                fieldtype = listNewRegularFields[i].FieldType;

                // The match is exact and case-sensitive. For example, "Boolean" becomes Logical
                // and "int" becomes Integer, while "Int32" or "PhoneNumber" fall through to
                // Character.
                switch (fieldtype)
                {
                    case "b3.chf.198":
                    case "b3.chf.199":
                    case "b3.chf.200":
                        AddField(listNewRegularFields[i], FieldDataType.Currency);
                        break;
                    case "DateTime":
                        AddField(listNewRegularFields[i], FieldDataType.Date);
                        break;
                    case "DateTimeTimeSpan":
                        AddField(listNewRegularFields[i], FieldDataType.DateTime);
                        break;
                    case "Decimal":
                        AddField(listNewRegularFields[i], FieldDataType.Decimal);
                        break;
                    case "Email":
                        AddField(listNewRegularFields[i], FieldDataType.Email);
                        break;
                    case "FixedPhone":
                        AddField(listNewRegularFields[i], FieldDataType.FixedPhone);
                        break;
                    case "Memo":
                        AddField(listNewRegularFields[i], FieldDataType.Memo);
                        break;
                    case "Autoincrement":
                        AddField(listNewRegularFields[i], FieldDataType.Autoincrement);
                        break;
                    case "Numeric":
                        AddField(listNewRegularFields[i], FieldDataType.Numeric);
                        break;
                    case "Picklist":
                        AddField(listNewRegularFields[i], FieldDataType.Picklist);
                        break;
                    case "TimeSpan":
                        AddField(listNewRegularFields[i], FieldDataType.Time);
                        break;
                    case "Boolean":
                        AddField(listNewRegularFields[i], FieldDataType.Logical);
                        break;
                    case "URL":
                        AddField(listNewRegularFields[i], FieldDataType.URL);
                        break;
                    case "int":
                        AddField(listNewRegularFields[i], FieldDataType.Integer);
                        break;
                    case "AddressGroupSingleAddress":
                        AddField(listNewRegularFields[i], FieldDataType.AddressGroupSingleAddress);
                        break;
                    // AddField does not build a field descriptor for this type; it saves a
                    // PhoneTemplate named after the field instead.
                    case "PhoneNumberInfo":
                        AddField(listNewRegularFields[i], FieldDataType.PhoneNumberInfo);
                        break;
                    case "GroupLookup":
                        AddField(listNewRegularFields[i], FieldDataType.GroupLookup);
                        break;
                    case "EntityLookup":
                        AddField(listNewRegularFields[i], FieldDataType.EntityLookup);
                        break;
                    case "OfflinePlaceholder":
                        AddField(listNewRegularFields[i], FieldDataType.OfflinePlaceholder);
                        break;
                    // Any type name not listed, including null, is created as a Character field.
                    case "String":
                    default:
                        AddField(listNewRegularFields[i], FieldDataType.Character);
                        break;
                }

                // The counter moves forward whether or not AddField created the field.
                progress++;
                progressForm.UpdateProgressBar(progress, false);
            }

            // The constructor accepts either list as null, so a null list adds nothing here.
            for (int i = 0; listNewAddressFields != null && i < listNewAddressFields.Count; i++)
            {
                progressForm.UpdateStatusText(string.Format("Adding addressgroup: {0}", listNewAddressFields[i]));
                // Any exception skips the rest of this group's entries and goes on to the next
                // name, with nothing recorded in htFieldErrors.
                try
                {
                    // The template is saved before the entries are built, because each entry takes
                    // its Ref_TypeID and Table from the saved template.
                    var at = new AddressTemplate(listNewAddressFields[i], EntityType);
                    ACTFM.Templates.Save(at);

                    // Each address name yields seven entries (Address 1 to 3, City, Postal Code,
                    // State, Country), all of type "String" with length "256". For the name
                    // "Home", the first entry has alias "Home-address1" and display name "Home
                    // Address 1".
                    listNewRegularFields.Add(new ACTField { AliasName = listNewAddressFields[i] + "-address1",
                        Ref_TypeID = at.ID,
                        Ref_TypeColumn = "Address1",
                        Ref_TypeName = "Address",
                        DisplayName = listNewAddressFields[i] + " Address 1",
                        FieldType = "String",
                        FieldLength = "256",
                        Table = at.TableName });

                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewAddressFields[i] + "-address2",
                        Ref_TypeID = at.ID,
                        Ref_TypeColumn = "Address2",
                        Ref_TypeName = "Address",
                        DisplayName = listNewAddressFields[i] + " Address 2",
                        FieldType = "String",
                        FieldLength = "256",
                        Table = at.TableName
                    });

                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewAddressFields[i] + "-address3",
                        Ref_TypeID = at.ID,
                        Ref_TypeColumn = "Address3",
                        Ref_TypeName = "Address",
                        DisplayName = listNewAddressFields[i] + " Address 3",
                        FieldType = "String",
                        FieldLength = "256",
                        Table = at.TableName
                    });

                    // City and State use the reference type names CityPick and StatePick; the
                    // other address parts use Address.
                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewAddressFields[i] + "-city",
                        Ref_TypeID = at.ID,
                        Ref_TypeColumn = "City",
                        Ref_TypeName = "CityPick",
                        DisplayName = listNewAddressFields[i] + " City",
                        FieldType = "String",
                        FieldLength = "256",
                        Table = at.TableName
                    });

                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewAddressFields[i] + "-postalcode",
                        Ref_TypeID = at.ID,
                        Ref_TypeColumn = "ZipPostal",
                        Ref_TypeName = "Address",
                        DisplayName = listNewAddressFields[i] + " Postal Code",
                        FieldType = "String",
                        FieldLength = "256",
                        Table = at.TableName
                    });

                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewAddressFields[i] + "-state",
                        Ref_TypeID = at.ID,
                        Ref_TypeColumn = "State",
                        Ref_TypeName = "StatePick",
                        DisplayName = listNewAddressFields[i] + " State",
                        FieldType = "String",
                        FieldLength = "256",
                        Table = at.TableName
                    });

                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewAddressFields[i] + "-country",
                        Ref_TypeID = at.ID,
                        Ref_TypeColumn = "Country",
                        Ref_TypeName = "Address",
                        DisplayName = listNewAddressFields[i] + " Country",
                        FieldType = "String",
                        FieldLength = "256",
                        Table = at.TableName
                    });

                }
                catch (Exception) { }
            }


            // Runs after the address loop and also appends to listNewRegularFields. None of the
            // appended entries reach AddField inside this handler, because the regular-field loop
            // has already finished.
            for (int i = 0; listNewPhoneFields != null && i < listNewPhoneFields.Count; i++)
            {
                progressForm.UpdateStatusText(string.Format("Adding phonegroup: {0}", listNewPhoneFields[i]));

                try
                {
                    // As with addresses, the template is saved first so that pt.ID and
                    // pt.TableName can be read for the component entries.
                    var pt = new PhoneTemplate(listNewPhoneFields[i], EntityType);
                    ACTFM.Templates.Save(pt);

                    // The number entry has length "15" and the extension entry has type "Int32"
                    // with length "256". For the name "Work", the aliases are "Work-number" and
                    // "Work-extension".
                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewPhoneFields[i] + "-number",
                        Ref_TypeID = pt.ID,
                        Ref_TypeColumn = "PhoneNumber",
                        Ref_TypeName = "PhoneNumberInfo",
                        DisplayName = listNewPhoneFields[i] + " Number",
                        FieldType = "PhoneNumber",
                        FieldLength = "15",
                        Table = pt.TableName
                    });

                    listNewRegularFields.Add(new ACTField
                    {
                        AliasName = listNewPhoneFields[i] + "-extension",
                        Ref_TypeID = pt.ID,
                        Ref_TypeColumn = "Extension",
                        Ref_TypeName = "PhoneNumberInfo",
                        DisplayName = listNewPhoneFields[i] + " Extension",
                        FieldType = "Int32",
                        FieldLength = "256",
                        Table = pt.TableName
                    });

                }
                catch {}
            }

            // The window stays open through all three loops and is closed only here.
            progressForm.Hide();
            progressForm.Dispose();

        }

        /// <summary>
        /// Unlocks only when the current lock type is MultiUserLock, the same type for which
        /// LockACT does not lock.
        /// </summary>
        internal void UnLockACT()
        {
            if (ACTFM.ActDatabase.RetrieveDatabaseLockInfo().LockType == DatabaseLockType.MultiUserLock)
            {
                ACTFM.Database.UnlockDatabase();
            }
        }

        /// <summary>
        /// Creates one field, or one phone template for PhoneNumberInfo. It reports problems only
        /// through htFieldErrors and the one-time message box, and does not throw to the caller.
        /// </summary>
        internal void AddField(ACTField actFieldToCreate, FieldDataType fieldDataType)
        {
            // Once the limit flag is set, each later call returns here without recording any
            // error.
            if (bFieldLimitHit)
                return;

            // this takes frustrating errors in DataBoss and 
            // allows us to throw up simple errors that people can clearly understand.
            // for instance, Act! likes to name fields with a "+" in it but doesn't actually
            // allow us to do that. adding "fieldname" AS "fieldname+" and then DataBoss
            // doesn't know what to do with it...
            string fieldname = parser.StripIllegalFieldnameChars(actFieldToCreate.DisplayName);
            // The alias is set to the stripped name before the try, so even a field that fails or
            // already exists carries the stripped name.
            actFieldToCreate.AliasName = fieldname;

            string fieldlength = actFieldToCreate.FieldLength;

            try
            {
                // The stripped name is compared with the display names of the existing fields. A
                // match records "Field already exists." once and creates nothing.
                if (listDestinationFieldnames.Contains(fieldname))
                {
                    // this field is already in the database, so let's not duplicate it.
                    if (!htFieldErrors.Contains(fieldname))
                        htFieldErrors.Add(fieldname, "Field already exists.");
                    return;
                }
                else if (fieldDataType == FieldDataType.PhoneNumberInfo)
                {
                    // Only a template is saved for this type, so the entry's Table and Column are
                    // left unchanged.
                    PhoneTemplate phoneTemplate = new PhoneTemplate(fieldname, EntityType);
                    ACTFM.Templates.Save(phoneTemplate);
                    return;
                }
                else
                {
                    FieldDescriptor actFieldToCreateActDescriptor = new FieldDescriptor(fieldname, EntityType, fieldDataType);
                    actFieldToCreateActDescriptor.Alias = fieldname;

                    // Both values stay 0 when FieldLength is null, and then 0 is passed to
                    // whichever attribute applies below.
                    int fieldlength_as_int = 0;
                    int fieldprecision_as_int = 0;

                    if (fieldlength != null)
                    {
                        // A length like "10_prcn_2" splits into length and precision. The
                        // precision substring starts after "_prcn_", so GetIntValue receives
                        // "2". A marker at index 0 fails the "> 0" test and the whole string goes
                        // to GetIntValue.
                        if (fieldlength.IndexOf("_prcn_") > 0)
                        {
                            // The length is the text before the marker, and the precision is the
                            // text after its six characters.
                            fieldlength_as_int = parser.GetIntValue(fieldlength.Substring(0, fieldlength.IndexOf("_prcn_")));
                            fieldprecision_as_int = parser.GetIntValue(fieldlength.Substring(fieldlength.IndexOf("_prcn_") + 6));
                        }
                        else
                        {
                            fieldlength_as_int = parser.GetIntValue(fieldlength);
                        }
                    }

                    // The text types get only a length attribute, and Decimal and Numeric get only
                    // a precision attribute. All other types are saved with no size attribute, and
                    // their parsed length is ignored.
                    if ((fieldDataType == FieldDataType.Character) ||
                        (fieldDataType == FieldDataType.Email) ||
                        (fieldDataType == FieldDataType.FixedPhone) ||
                        (fieldDataType == FieldDataType.URL))
                    {
                        actFieldToCreateActDescriptor.Attributes[FieldProperty.Length] = new LengthAttribute(fieldlength_as_int);
                    }
                    else if ((fieldDataType == FieldDataType.Decimal) ||
                             (fieldDataType == FieldDataType.Numeric))
                    {
                        // For "10_prcn_2" this passes length 10 and precision 2. Without the
                        // marker, the precision is 0.
                        actFieldToCreateActDescriptor.Attributes[FieldProperty.DecimalPrecision] = new DecimalPrecisionAttribute(fieldlength_as_int, fieldprecision_as_int);
                    }

                    // A GroupLookup field is saved under the alias "name_datab_dummy"; the
                    // suffixed alias is copied back into the entry after the save.
                    if (fieldDataType == FieldDataType.GroupLookup)
                        actFieldToCreateActDescriptor.Alias = fieldname + "_datab_dummy";

                    // The alias, table and column are read back only after this save, so the entry
                    // holds whatever the saved descriptor reports.
                    ACTFM.Fields.Save(actFieldToCreateActDescriptor);

                    actFieldToCreate.AliasName = actFieldToCreateActDescriptor.Alias;
                    actFieldToCreate.Table = actFieldToCreateActDescriptor.TableName;
                    actFieldToCreate.Column = actFieldToCreateActDescriptor.ColumnName;
                }
            }
            catch (Exception e)
            {
                // A name already in the table keeps its earlier message.
                if (!htFieldErrors.ContainsKey(fieldname))
                {
                    htFieldErrors.Add(fieldname, e.Message);
                }

                // Any save error whose message contains "already exists" is treated as the field
                // limit. The message box is shown only once, and the flag then makes every later
                // call return at the top.
                if (e.Message.Contains("already exists") && !bFieldLimitHit)
                {
                    MessageBox.Show(string.Format("{0} cannot create any more fields.\n" +
                                                        "\n" +
                                                        "Please reduce the number of fields and try again.",
                                                        AppInfo.ShortAppName),
                                                        "Unhandled Act! API Error",
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);

                    bFieldLimitHit = true;
                }
            }
        }
    }
}
