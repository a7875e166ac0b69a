/*
 * Imports company membership data into a database through the Act framework, making three passes
 * over one logged-on session. The first pass sets each company's static contacts from a recorded
 * company-to-contacts map. The second links contacts to companies from COMPANY_QUERY.CSV, and the
 * third builds query criteria from QUERY.CSV and applies them to companies. Hashtables loaded from
 * XML files in the CSV folder translate source ids to database ids and are shared by all three
 * passes. UpdateStatus creates the progress form on first use, so it must run before any direct
 * progForm call; the form, the log and the session are released at the end.
 */
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Lookups;
using Act.Shared.Collections;
using DataStreams.Common;
using DataStreams.Csv;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Import
{
    class CompanyMembership
    {
        /// <summary>
        /// These helpers and this per-run state are fields, and Import fills the id maps and the
        /// session before any pass reads them.
        /// </summary>
        Parser parser = new Parser();
        RecordedData recordedData = new RecordedData();
        QueryPackage queryPackage = new QueryPackage();

        private ActFramework ACTFM;
        private Hashtable htUIDMap_CONTACTS;
        private Hashtable htUIDMap_COMPANIES;
        private Hashtable htUIDMap_USERS;
        /// <summary>
        /// Keyed by source company id; the first pass casts each value to a List&lt;Guid&gt; of
        /// source contact ids.
        /// </summary>
        private Hashtable htUIDMap_CompanyMembership;
        private ProgressForm progForm;
        private Logger logger;

        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            // The log file sits in the CSV folder beside the data files, so its path follows
            // importPackage.CSVFileLocation.
            logger = new Logger(importPackage.CSVFileLocation + @"CompanyMembership" + @".xml");
            logger.OpenLog(true, false);

            // With no destination database or user name there is nothing to log on to, so the
            // method returns before any map is loaded or any form is shown.
            if (importPackage.DestDatabase.Trim() == string.Empty || importPackage.DestUsername.Trim() == string.Empty)
            {
                return;
            }
            try
            {
                // This first UpdateStatus call also creates and shows the progress form that the
                // passes below drive directly.
                UpdateStatus(logger.WriteLogger("Started Importing Project Connect Data"));

                ACTFM = new ActFramework();

                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                UpdateStatus(logger.WriteLogger("Error Logging on"));
                // On a failed logon the method returns; the message box appears only when isAuto
                // is false, so unattended runs are not blocked by a dialog.
                if (!isAuto)
                {
                    MessageBox.Show("Error Logging On\n" + ex.Message, "Error Logging On", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return;
            }

            UpdateStatus(logger.WriteLogger("Starting Record Import"));

            // Each map translates a source id, read from the named column of an XML file recorded
            // by an earlier import, to the database id stored under DB_UID.
            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + @"USERS" + @".xml", "USER_ID", "DB_UID");
            htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation + @"CONTACTS" + @".xml", "CONTACT_ID", "DB_UID");

            htUIDMap_COMPANIES = recordedData.GetUIDs(htUIDMap_COMPANIES
                                                     , importPackage.CSVFileLocation + @"COMPANIES" + @".xml"
                                                     , "COMPANY_ID"
                                                     , "DB_UID");

            // Groups source contact ids under their source company id, so each company's contacts
            // can be set in a single call.
            htUIDMap_CompanyMembership = recordedData.GetMutableEntityUIDs(htUIDMap_CompanyMembership
                                                                          , importPackage.CSVFileLocation + @"ProjectMember_CompanyContact" + @".xml"
                                                                          , "COMPANY_ID"
                                                                          , "CONTACT_ID");

            UpdateStatus(logger.WriteLogger("Proccess Company's Static Contacts"));

            IDictionaryEnumerator htUIDMap_CompanyMembershipENUM = htUIDMap_CompanyMembership.GetEnumerator();

            int x = 0;
            int progLine = htUIDMap_CompanyMembership.Count;

            // Progress runs from 0 to the number of companies in the membership map.
            progForm.SetProgressMinimum(x);
            htUIDMap_CompanyMembershipENUM.Reset();
            progForm.SetProgressMaximum(progLine);

            while (htUIDMap_CompanyMembershipENUM.MoveNext())
            {
                // x is incremented before the skip test, so with SkipRecordsCount 3 the entries at
                // x = 1 and 2 are skipped and the third is processed.
                progForm.UpdateProgressBar(x++, false);

                if (importPackage.IsSkipRecords)
                {
                    if (x < importPackage.SkipRecordsCount)
                    {
                        continue;
                    }
                }

                UpdateStatus("Updating Record " + x + " of " + progLine);
                // Pumping the message loop every 500 records keeps the form responsive without
                // paying that cost on every record.
                if (x % 500 == 0)
                {
                    Application.DoEvents();
                }

                Guid CompanyKey = (Guid)htUIDMap_CompanyMembershipENUM.Key;

                // A company that the earlier company import did not record is skipped, as is a
                // mapped id that the database no longer returns.
                if (htUIDMap_COMPANIES.ContainsKey(CompanyKey) == false)
                {
                    continue;
                }

                Guid mappedCompanyGUID = (Guid)htUIDMap_COMPANIES[CompanyKey];
                CompanyList importedCompany = ACTFM.Companies.GetCompaniesByID(null, new Guid[] { mappedCompanyGUID });

                if (importedCompany == null)
                {
                    continue;
                }

                if (importedCompany.Count == 0)
                {
                    continue;
                }

                List<Guid> alIndexs = (List<Guid>)htUIDMap_CompanyMembershipENUM.Value;
                if (alIndexs.Count < 1)
                {
                    continue;
                }

                // Each source contact id is translated through the contacts map into the same
                // position of this array; a null entry leaves its slot at the default Guid.
                Guid[] contactARRAY = new Guid[alIndexs.Count];

                object contactObj = null;
                try
                {
                    for (int ARRAYcount = 0; ARRAYcount < alIndexs.Count; ARRAYcount++)
                    {
                        contactObj = alIndexs[ARRAYcount];
                        if (contactObj != null)
                        {
                            contactARRAY[ARRAYcount] = parser.GetGuidFromObject(htUIDMap_CONTACTS[contactObj]);
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception ends the filling loop at that entry; later slots keep their
                    // default value, and the lookup below still runs with the partly filled array.
                    this.logger.WriteLogger("Could not find USER_ID '" + contactObj + "' in UID map: Total Entry Count =" + htUIDMap_CONTACTS.Count);
                }

                // The contacts for the whole company are fetched in one call rather than one at a
                // time.
                ContactList importedContact = ACTFM.Contacts.GetContactsByID(null, contactARRAY);

                if (importedContact == null)
                {
                    continue;
                }

                if (importedContact.Count < 1)
                {
                    continue;
                }

                try
                {
                    // SetStaticContacts receives the whole list and Update saves it; a failure is
                    // logged with the company name, and the loop moves on to the next company.
                    importedCompany[0].SetStaticContacts(importedContact);
                    importedCompany[0].Update();
                }
                catch (Exception ex)
                {
                    this.logger.WriteLogger("Could Not Update CONTACT; Name = {" + importedCompany[0].Name + "}; Error = {" + ex.Message + "}");
                }
            }

            // Second pass: each CSV row names a contact and a company by source id, and the
            // contact is linked to that company.
            string filename = importPackage.CSVFileLocation + "COMPANY_QUERY" + ".CSV";

            x = 0;
            progForm.UpdateStatusText("Import Record Field Data");
            progForm.SetProgressMinimum(x);
            // The row count sets the progress maximum before the reader opens the same file.
            progLine = CSVData.GetRowCount(filename);
            progForm.SetProgressMaximum(progLine);

            UpdateStatus(logger.WriteLogger("Process Imported Record Field Data"));

            CsvReader reader = new CsvReader(filename);

            try
            {
                // The settings are applied before ReadHeaders, so the header row is parsed with
                // the same delimiter and qualifier as the records.
                reader.Settings.Delimiter = CSVSettings.Delimiter.GetDelimiter("Comma");

                TextQualifierData textQualifierData = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");

                reader.Settings.TextQualifier = textQualifierData.TextQualifier;
                reader.Settings.UseTextQualifier = textQualifierData.UseTextQualifier;
                reader.Settings.SafetySwitch = false;

                // The headers must be read first so that fields can be fetched by column name,
                // such as ProjectMemberCompanyContactKey and COMPANY_ID.
                reader.ReadHeaders();

                Guid contactGUID;
                Guid companyGUID;

                ContactList importedContact;
                CompanyList importedCompany;

                while (reader.ReadRecord())
                {
                    progForm.UpdateProgressBar(x++, false);

                    if (importPackage.IsSkipRecords)
                    {
                        if (x < importPackage.SkipRecordsCount)
                        {
                            continue;
                        }
                    }

                    UpdateStatus("Updating Record " + x + " of " + progLine);
                    if (x % 500 == 0)
                    {
                        Application.DoEvents();
                    }

                    // Both the contact id and the company id must map to an existing database
                    // record; a row that fails either check is skipped without logging.
                    contactGUID = parser.GetGuidFromObject(reader["ProjectMemberCompanyContactKey"]);
                    if (!htUIDMap_CONTACTS.ContainsKey(contactGUID))
                    {
                        continue;
                    }
                    Guid mappedContactGUID = (Guid)htUIDMap_CONTACTS[contactGUID];
                    importedContact = ACTFM.Contacts.GetContactsByID(null, new Guid[] { mappedContactGUID });

                    if (importedContact == null)
                    {
                        continue;
                    }

                    if (importedContact.Count == 0)
                    {
                        continue;
                    }

                    companyGUID = parser.GetGuidFromObject(reader["COMPANY_ID"]);
                    if (!htUIDMap_COMPANIES.ContainsKey(companyGUID))
                    {
                        continue;
                    }
                    Guid mappedCompanyGUID = (Guid)htUIDMap_COMPANIES[companyGUID];
                    importedCompany = ACTFM.Companies.GetCompaniesByID(null, new Guid[] { mappedCompanyGUID });

                    if (importedCompany == null)
                    {
                        continue;
                    }

                    if (importedCompany.Count == 0)
                    {
                        continue;
                    }

                    try
                    {
                        // The company link is saved per contact; a failure is logged with the
                        // contact's full name, and the next row is read.
                        importedContact[0].SetCompanyLink(importedCompany[0]);
                        importedContact[0].Update();
                    }
                    catch (Exception ex)
                    {
                        logger.WriteLogger("Could Not Update COMPANY; Name = {" + importedContact[0].FullName + "}; Error = {" + ex.Message + "}");
                    }
                }

                reader.Close();
            }
            finally
            {
                // Disposal runs even if a row throws, so the file is released; the explicit Close
                // above runs only when the loop finishes normally.
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            // Third pass: QUERY.CSV rows are grouped in queryHT by mapped company id, so all
            // criteria for one company are applied together.
            filename = importPackage.CSVFileLocation + "QUERY" + ".CSV";
            x = 0;
            this.progForm.UpdateStatusText("Import Query Data");
            this.progForm.SetProgressMinimum(x);
            progLine = EVLEVAN.DataBoss.CSVUtils.CSVData.GetRowCount(filename);
            this.progForm.SetProgressMaximum(progLine);
            Hashtable queryHT = new Hashtable();

            CsvReader queryReader = new CsvReader(filename);

            try
            {
                queryReader.Settings.Delimiter = CSVSettings.Delimiter.GetDelimiter("Comma");
                TextQualifierData textQualifierData = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                queryReader.Settings.TextQualifier = textQualifierData.TextQualifier;
                queryReader.Settings.UseTextQualifier = textQualifierData.UseTextQualifier;
                queryReader.Settings.SafetySwitch = false;

                queryReader.ReadHeaders();

                Guid companyGUID;
                Guid mappedCompanyGUID;

                while (queryReader.ReadRecord())
                {
                    progForm.UpdateProgressBar(x++, false);

                    if (importPackage.IsSkipRecords)
                    {
                        if (x < importPackage.SkipRecordsCount)
                        {
                            continue;
                        }
                    }

                    UpdateStatus("Updating Record " + x + " of " + progLine);
                    if (x % 500 == 0)
                    {
                        Application.DoEvents();
                    }

                    // Rows for companies missing from the companies map are dropped before any
                    // query is built.
                    companyGUID = parser.GetGuidFromObject(queryReader["COMPANIES_ID"]);
                    if (htUIDMap_COMPANIES.ContainsKey(companyGUID))
                    {
                        mappedCompanyGUID = (Guid)htUIDMap_COMPANIES[companyGUID];
                        // The first row for a company creates its list, and later rows append to
                        // it, keeping file order until the sort below.
                        if (queryHT.ContainsKey(mappedCompanyGUID))
                        {
                            ((List<Query>)queryHT[mappedCompanyGUID]).Add(queryPackage.GetQueryPackage(this.ACTFM, queryReader));
                        }
                        else
                        {
                            List<Query> criterias = new List<Query>();
                            criterias.Add(queryPackage.GetQueryPackage(this.ACTFM, queryReader));
                            queryHT.Add(mappedCompanyGUID, criterias);
                        }
                    }
                }

                IDictionaryEnumerator queryENUM = queryHT.GetEnumerator();
                queryENUM.Reset();

                while (queryENUM.MoveNext())
                {
                    Guid queryCompanyGUID = (Guid)queryENUM.Key;
                    // queryHT is keyed by the mapped database id, so the key is used here directly
                    // without a second map lookup.
                    CompanyList originalCompany = ACTFM.Companies.GetCompaniesByID(null, new Guid[] { queryCompanyGUID });

                    if (originalCompany == null)
                    {
                        continue;
                    }

                    if (originalCompany.Count == 0)
                    {
                        continue;
                    }

                    List<Query> queries = (List<Query>)queryENUM.Value;
                    // A row whose field was not found gives no query; the company then gets no
                    // query rather than one without that row.
                    if (queries.Contains(null))
                    {
                        logger.WriteLogger("Could Not Set Query On COMPANY; Name = {" + originalCompany[0].Name + "}; Error = {A criteria field was not found}");
                        continue;
                    }
                    // The sort order comes from Query's own comparison, and that order becomes the
                    // order of the criteria handed to SetCriteria.
                    queries.Sort();
                    Criteria[] criteriaARRAY = new Criteria[queries.Count];

                    for (int criteriaCount = 0; criteriaCount < queries.Count; criteriaCount++)
                    {
                        Query query = queries[criteriaCount];
                        // An empty second value selects the six-argument constructor. Anything
                        // else selects the seven-argument one with both values, including a
                        // non-string value that the as cast turns into null.
                        if (query.VALUESTRING2 as string == "")
                        {
                            criteriaARRAY[criteriaCount] = new Criteria(query.LOGICALOPERATOR, query.LEFTPAREN, query.RIGHTPAREN, query.CRITERIACOLUMN, query.OPERATORENUM, query.VALUESTRING1);
                        }
                        else
                        {
                            criteriaARRAY[criteriaCount] = new Criteria(query.LOGICALOPERATOR, query.LEFTPAREN, query.RIGHTPAREN, query.CRITERIACOLUMN, query.OPERATORENUM, query.VALUESTRING1, query.VALUESTRING2);
                        }
                    }

                    try
                    {
                        // SetCriteria applies the whole array to the company in one call, and
                        // Update saves it; a failure is logged with the company name.
                        originalCompany[0].SetCriteria(criteriaARRAY);
                        originalCompany[0].Update();
                    }
                    catch (Exception ex)
                    {
                        logger.WriteLogger("Could Not Set Query On COMPANY; Name = {" + originalCompany[0].Name + "}; Error = {" + ex.Message + "}");
                    }
                }
            }
            finally
            {
                // The query reader is disposed even if grouping or applying throws.
                if (queryReader != null)
                {
                    queryReader.Dispose();
                }
            }

            UpdateStatus(logger.WriteLogger("Add Query To COMPANY"));
            // The progress form is disposed and set to null, so a later UpdateStatus call would
            // create a fresh one.
            if (progForm != null)
            {
                progForm.Dispose();
                progForm = null;
            }

            // This cleanup runs only after all three passes return normally.
            logger.CloseLog();
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
        }

        private void UpdateStatus(string msgIn)
        {
            // Creates and shows the form on first use, then pumps messages once so it is drawn
            // before the caller's work continues.
            if (progForm == null)
            {
                progForm = new ProgressForm();
                progForm.Show();
                Application.DoEvents();
            }
            progForm.UpdateStatusText(msgIn);
        }
    }
}
