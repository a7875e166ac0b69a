/*
 * Rebuilds opportunity links in a logged-on ACT! database from CSV exports found in one folder.
 * Import opens a log, logs on, and loads each CSV into a Hashtable through RecordedData. It then
 * runs four passes in a fixed order: product/service rows are re-pointed at their opportunity with
 * SQL UPDATE statements, and contact, company and group links are set through the opportunity
 * objects. Every pass translates export ids through the maps and skips entries whose ids are not
 * mapped; an update that throws is logged and the pass moves on. UpdateStatus creates the progress
 * form on its first call, and the later passes rely on that call having already happened before
 * they touch the form.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

//ACT! Common Library
using Act.Framework.Opportunities;
using Act.Shared.Collections;


using Keystroke.SQLFunctions;

using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.Packages;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Holds the maps and connections for one run of Import as instance fields, so the passes in
    /// Import and the UpdateStatus helper share them.
    /// </summary>
    class OpportunityAssociations
    {
        //Import Objects
        Parser parser = new Parser();
        /// <summary>
        /// Reads the export CSV files into the id maps below.
        /// </summary>
        RecordedData recordedData = new RecordedData();

        //ACT! and SQL Objects
        private Act.Framework.ActFramework ACTFM;

        //Hashtables(ACT! Key, Recorded Data File Value)
        Hashtable htUIDMap_USERS;
        /// <summary>
        /// Each map is looked up by an id found in the export files and yields the id that is then
        /// used against the live database.
        /// </summary>
        Hashtable htUIDMap_CONTACTS;
        Hashtable htUIDMap_COMPANIES;
        Hashtable htUIDMap_GROUPS;
        Hashtable htUIDMap_OPPS;

        //Hashtables(ACT! Key, Recorded Data File Value)
        Hashtable htUIDMap_OPPCONTACTS;
        /// <summary>
        /// The opportunity contact, company and group maps hold a List&lt;Guid&gt; per opportunity
        /// key rather than a single Guid.
        /// </summary>
        Hashtable htUIDMap_OPPCOMPANIES;
        Hashtable htUIDMap_OPPGROUPS;
        Hashtable htUIDMap_OPPPRODUCTSERVICES;
        Hashtable htUIDMap_PRODUCTSERVICES;
        Hashtable htUIDMap_PROCESSIDS;
        Hashtable htUIDMap_STAGEIDS;
        /// <summary>
        /// Created lazily by UpdateStatus; stays null until the first status message.
        /// </summary>
        ProgressForm progForm;
        /// <summary>
        /// Created at the start of Import and closed at its end; it is written to by every pass.
        /// </summary>
        private Logger logger;

        /// <summary>
        /// Stops the JIT from inlining Import into its caller, so it keeps its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Import(ImportPackage importPackage, bool isAuto)
        {
            // The log is written next to the CSV files it reads.
            logger = new Logger(importPackage.CSVFileLocation + "\\AssociationsImport.Log");

            logger.OpenLog(true, false);

            // A blank database or user name ends the run before any logon attempt, so no progress
            // form is shown.
            if (importPackage.DestDatabase.Trim() == string.Empty)
            {
                return;
            }
            if (importPackage.DestUsername.Trim() == string.Empty)
            {
                return;
            }

            // Only the logon is guarded; once it succeeds, later passes catch errors per update
            // and never abort the whole run.
            try
            {
                //Log start of Import
                UpdateStatus(logger.WriteLogger("Beginning Opportunities Association ACT! DataBase Import."));

                //Connect to ACT! Database
                ACTFM = new Act.Framework.ActFramework();

                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            }
            catch (Exception ex)
            {
                // On logon failure, a message box is shown only for a manual run; an automatic run
                // leaves just the log entry.
                UpdateStatus(logger.WriteLogger("Import Failed."));
                if (!isAuto)
                    MessageBox.Show("The Following Error was encountered during processing: \n \n" + ex.Message, "ACT! DataBoss Message", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Returns without LogOff because the logon did not complete.
                return;
            }

            //Update Status
            UpdateStatus(logger.WriteLogger("ACT! Database Connection Established..."));

            // Each GetUIDs call passes the current field and the key and value column names, and
            // its result replaces the field.
            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + "\\UsersExport.CSV", "ACT!UID", "USERID");

            //Read in Data from CSV File(s)
            htUIDMap_CONTACTS = recordedData.GetUIDs(htUIDMap_CONTACTS, importPackage.CSVFileLocation + "\\ContactsExport.CSV", "ACT!UID", "CONTACTID");
            htUIDMap_COMPANIES = recordedData.GetUIDs(htUIDMap_COMPANIES, importPackage.CSVFileLocation + "\\CompaniesExport.CSV", "ACT!UID", "COMPANYID");
            htUIDMap_GROUPS = recordedData.GetUIDs(htUIDMap_GROUPS, importPackage.CSVFileLocation + "\\GroupsExport.CSV", "ACT!UID", "GROUPID");
            htUIDMap_OPPS = recordedData.GetUIDs(htUIDMap_OPPS, importPackage.CSVFileLocation + "\\OpportunitiesExport.CSV", "ACT!UID", "OPPORTUNITYID");

            //Hashtables(ACT! Key, Recorded Data File Value)
            htUIDMap_OPPCONTACTS = recordedData.GetMutableEntityUIDs(htUIDMap_OPPCONTACTS, importPackage.CSVFileLocation + "\\OpportunityContactsExport.CSV", "OPPORTUNITYID", "CONTACTID");
            // GetMutableEntityUIDs gathers every related id for one opportunity into a list, so
            // one opportunity can have many contacts, companies or groups.
            htUIDMap_OPPCOMPANIES = recordedData.GetMutableEntityUIDs(htUIDMap_OPPCOMPANIES, importPackage.CSVFileLocation + "\\OpportunityCompaniesExport.CSV", "OPPORTUNITYID", "COMPANYID");
            htUIDMap_OPPGROUPS = recordedData.GetMutableEntityUIDs(htUIDMap_OPPGROUPS, importPackage.CSVFileLocation + "\\OpportunityGroupsExport.CSV", "OPPORTUNITYID", "GROUPID");
            // These two maps are joined in the first pass: the product/service key finds its
            // opportunity here, and that opportunity is then translated through the opportunity
            // map.
            htUIDMap_OPPPRODUCTSERVICES = recordedData.GetUIDs(htUIDMap_OPPPRODUCTSERVICES, importPackage.CSVFileLocation + "\\OpportunityProductsServicesExport.CSV", "ACT!UID", "OPPORTUNITYID");
            htUIDMap_PRODUCTSERVICES = recordedData.GetUIDs(htUIDMap_PRODUCTSERVICES, importPackage.CSVFileLocation + "\\ProductServicesExport.CSV", "ACT!UID", "OPPORTUNITYID");
            UpdateStatus(logger.WriteLogger("All Data Successfully Imported..."));

            //--------------------------------------------------------------------------------------------------------
            //Update Opportunity Products & Services
            int intCounter = 0;
            int updatedCount = 0;
            // Each pass resets the bar to run from zero up to the size of the map it walks.
            progForm.SetProgressMinimum(intCounter);
            int maxValue = htUIDMap_PRODUCTSERVICES.Count;
            progForm.SetProgressMaximum(maxValue);

            // Gets the password the SQL helper needs from the logged-on framework and application
            // settings.
            string strSQLDDAPass = Keystroke.SQLFunctions.SQLFunctions.GetKeystrokeApplicationPass(ACTFM, AppInfo.Seed, AppInfo.Shared);
            SQLFunctions SQLFxn = new SQLFunctions(ACTFM, ACTFM.CurrentDatabase, strSQLDDAPass);
            // The statement is only a SQL comment; its returned text goes into the next log line.
            string strSQLResult = SQLFxn.ExecuteNonQuerySQLStatement("/* Opportunity Products & Services preparation */");

            logger.WriteLogger("Beginning Update of Opportunity Products & Services: " + strSQLResult);

            //-----------------------------------------
            //Begin Main Loop
            //-----------------------------------------
            IDictionaryEnumerator prodServEnumerator = htUIDMap_PRODUCTSERVICES.GetEnumerator();
            logger.WriteLogger(string.Format("Products & Services Count: {0}", htUIDMap_OPPPRODUCTSERVICES.Count));
            prodServEnumerator.Reset();
            while (prodServEnumerator.MoveNext())
            {
                // The bar gets the count before the increment and the text gets it after, so the
                // first entry shows bar 0 and "1 of N".
                progForm.UpdateProgressBar(intCounter++, false);
                UpdateStatus(string.Format("Updating Product/Service {0} of {1}", intCounter, maxValue));
                // Every 500th entry pumps the message queue so the form repaints during a long
                // pass.
                if (intCounter % 500 == 0)
                    Application.DoEvents();

                //ACT!UID
                Guid strKeySeriesID = (Guid)prodServEnumerator.Key;
                Guid strProdServID = (Guid)prodServEnumerator.Value;

                // A product/service without an opportunity link is logged and skipped.
                if (!htUIDMap_OPPPRODUCTSERVICES.ContainsKey(strKeySeriesID))
                {
                    logger.WriteLogger(string.Format("Missing Opportunity Product/Service: {0}", strKeySeriesID));
                    continue;
                }

                //DD_ID => OPP_ID
                Guid strOppID = (Guid)htUIDMap_OPPPRODUCTSERVICES[strKeySeriesID];

                //Set Master/Detail Relationship
                if (htUIDMap_OPPS.ContainsKey(strOppID))
                {
                    // Despite its name, this holds the mapped opportunity id; it becomes the
                    // MASTERID value.
                    Guid sOPPTOPSERVICEID = (Guid)htUIDMap_OPPS[strOppID];

                    try
                    {
                        SQLFxn.ExecuteNonQuerySQLStatement(string.Format("UPDATE OPPTOPSERVICES SET MASTERID=" + '\u0027' + "{1}" + '\u0027' + " WHERE OPPTOPSERVICEID='{0}'", strProdServID, sOPPTOPSERVICEID));
                        // Counts statements that did not throw, not rows actually changed.
                        updatedCount++;
                    }
                    catch (Exception ex)
                    {
                        // A failed update is logged and the loop continues with the next
                        // product/service.
                        logger.WriteLogger(string.Format("FAILED to Set Master/Detail Relationship for OPPTOPSERVICEID: {0} and ACTUID: {1} - {2}", sOPPTOPSERVICEID, strProdServID, ex.Message));
                    }
                }
                else
                {
                    logger.WriteLogger(string.Format("Missing Opportunity: {0}", strOppID));
                }
            }

            // The second number is every entry enumerated, including the ones skipped.
            logger.WriteLogger(string.Format("Opportunity Products & Services Updated: {0} of {1}", updatedCount, intCounter));
            //--------------------------------------------------------------------------------------------------------

            //Update Opportunity Contact Associations ID = OPPORTUNITYID
            UpdateStatus(logger.WriteLogger("Beginning Update of Opportunity Contact Associations."));

            //Opps and Single Contact ([0] and [1] from Contacts Recorded Data)
            Guid intKey;
            List<Guid> contactIDList;
            // The counter and bar limits are reused and reset for each association pass.
            intCounter = 0;
            progForm.SetProgressMinimum(intCounter);
            maxValue = htUIDMap_OPPCONTACTS.Count;
            progForm.SetProgressMaximum(maxValue);

            IDictionaryEnumerator oppContactsEnumerator = htUIDMap_OPPCONTACTS.GetEnumerator();
            oppContactsEnumerator.Reset();
            while (oppContactsEnumerator.MoveNext())
            {
                progForm.UpdateProgressBar(intCounter++, false);
                UpdateStatus(string.Format("Updating Opportunity Contacts {0} of {1}", intCounter, maxValue));
                if (intCounter % 500 == 0)
                    Application.DoEvents();

                //Key(s)
                intKey = (Guid)oppContactsEnumerator.Key;
                // The value is the list of export contact ids collected for this opportunity key.
                contactIDList = (List<Guid>)oppContactsEnumerator.Value;

                //Create a List<Guid> for the related ids and VALIDATE
                List<Guid> relatedContacts = new List<Guid>();
                // Contact ids with no entry in the contact map are dropped silently; if none map,
                // an empty array is passed on.
                foreach (Guid c in contactIDList)
                {
                    if (htUIDMap_CONTACTS.ContainsKey(c))
                    {
                        relatedContacts.Add((Guid)htUIDMap_CONTACTS[c]);
                    }
                }

                // Unlike the product pass, an unmapped opportunity is skipped here without a log
                // entry.
                if (htUIDMap_OPPS.ContainsKey(intKey) == false)
                {
                    continue;
                }

                Guid intOpp = (Guid)htUIDMap_OPPS[intKey];

                // The request holds one id, so at most one opportunity is expected back.
                OpportunityList oppsList = ACTFM.Opportunities.GetOpportunitiesByID(null, new Guid[] { intOpp });

                // A null or empty result means the mapped opportunity is not in the database, and
                // the entry is skipped.
                if (oppsList == null)
                {
                    continue;
                }

                if (oppsList.Count == 0)
                {
                    continue;
                }

                //Convert to UID Array
                Guid[] contactArray = new Guid[relatedContacts.Count];
                relatedContacts.CopyTo(contactArray);

                try
                {
                    // Only the first returned opportunity is updated, with the translated contact
                    // ids.
                    oppsList[0].UpdateContacts(contactArray, null);
                }
                catch (Exception ex)
                {
                    // The error names the opportunity, and the pass continues with the next entry.
                    logger.WriteLogger(string.Format("  ERROR Updating Related Contacts: {0} - {1}", oppsList[0].Name, ex.Message));
                }
            }

            //Update Opportunity Company Associations
            UpdateStatus(logger.WriteLogger("Beginning Update of Opportunity Company Associations."));

            //Opps and Single Company (Company from Companies Recorded Data)
            List<Guid> companyIDList;
            // Same steps as the contact pass, but translating through the company map and calling
            // UpdateCompanies.
            intCounter = 0;
            progForm.SetProgressMinimum(intCounter);
            maxValue = htUIDMap_OPPCOMPANIES.Count;
            progForm.SetProgressMaximum(maxValue);

            IDictionaryEnumerator oppCompanyEnumerator = htUIDMap_OPPCOMPANIES.GetEnumerator();
            oppCompanyEnumerator.Reset();
            while (oppCompanyEnumerator.MoveNext())
            {
                progForm.UpdateProgressBar(intCounter++, false);
                UpdateStatus(string.Format("Updating Opportunity Companies {0} of {1}", intCounter, maxValue));
                if (intCounter % 500 == 0)
                    Application.DoEvents();

                //Key(s)
                intKey = (Guid)oppCompanyEnumerator.Key;
                companyIDList = (List<Guid>)oppCompanyEnumerator.Value;

                //Create a List<Guid> for the related ids and VALIDATE
                List<Guid> relatedCompanies = new List<Guid>();
                // Company ids with no entry in the company map are left out of the array.
                foreach (Guid c in companyIDList)
                {
                    if (htUIDMap_COMPANIES.ContainsKey(c))
                    {
                        relatedCompanies.Add((Guid)htUIDMap_COMPANIES[c]);
                    }
                }

                // Opportunities missing from the opportunity map are skipped without logging.
                if (htUIDMap_OPPS.ContainsKey(intKey) == false)
                {
                    continue;
                }

                Guid intOpp = (Guid)htUIDMap_OPPS[intKey];

                OpportunityList oppsList = ACTFM.Opportunities.GetOpportunitiesByID(null, new Guid[] { intOpp });

                if (oppsList == null)
                {
                    continue;
                }

                if (oppsList.Count == 0)
                {
                    continue;
                }

                //Convert to UID Array
                Guid[] companyArray = new Guid[relatedCompanies.Count];
                relatedCompanies.CopyTo(companyArray);

                try
                {
                    // Sends the translated company ids to the one opportunity found.
                    oppsList[0].UpdateCompanies(companyArray, null);
                }
                catch (Exception ex)
                {
                    logger.WriteLogger(string.Format("  ERROR Updating Related Companies: {0} - {1}", oppsList[0].Name, ex.Message));
                }
            }

            //Update Opportunity Group Associations
            UpdateStatus(logger.WriteLogger("Beginning Update of Opportunity Group Associations."));

            //Opps and Single Group (Group from Groups Recorded Data)
            List<Guid> groupIDList;
            // Same steps again for groups, translated through the group map and applied with
            // UpdateGroups.
            intCounter = 0;
            progForm.SetProgressMinimum(intCounter);
            maxValue = htUIDMap_OPPGROUPS.Count;
            progForm.SetProgressMaximum(maxValue);

            IDictionaryEnumerator oppGroupEnumerator = htUIDMap_OPPGROUPS.GetEnumerator();
            oppGroupEnumerator.Reset();
            while (oppGroupEnumerator.MoveNext())
            {
                progForm.UpdateProgressBar(intCounter++, false);
                UpdateStatus(string.Format("Updating Opportunity Groups {0} of {1}", intCounter, maxValue));
                if (intCounter % 500 == 0)
                    Application.DoEvents();

                //Key(s)
                intKey = (Guid)oppGroupEnumerator.Key;
                groupIDList = (List<Guid>)oppGroupEnumerator.Value;

                //Create a List<Guid> for the related ids and VALIDATE
                List<Guid> relatedGroups = new List<Guid>();
                // Unmapped group ids are dropped before the array is built.
                foreach (Guid c in groupIDList)
                {
                    if (htUIDMap_GROUPS.ContainsKey(c))
                    {
                        relatedGroups.Add((Guid)htUIDMap_GROUPS[c]);
                    }
                }

                if (htUIDMap_OPPS.ContainsKey(intKey) == false)
                {
                    continue;
                }

                Guid intOpp = (Guid)htUIDMap_OPPS[intKey];

                OpportunityList oppsList = ACTFM.Opportunities.GetOpportunitiesByID(null, new Guid[] { intOpp });

                if (oppsList == null)
                {
                    continue;
                }

                if (oppsList.Count == 0)
                {
                    continue;
                }

                //Convert to UID Array
                Guid[] groupArray = new Guid[relatedGroups.Count];
                relatedGroups.CopyTo(groupArray);

                try
                {
                    // Sends the translated group ids to the one opportunity found.
                    oppsList[0].UpdateGroups(groupArray, null);
                }
                catch (Exception ex)
                {
                    logger.WriteLogger(string.Format("  ERROR Updating Related Groups: {0} - {1}", oppsList[0].Name, ex.Message));
                }
            }

            // Written before the form is disposed, so it is the last text the progress form shows.
            UpdateStatus(logger.WriteLogger("Import Completed."));

            //Dispose of the Form Objects
            if (progForm != null)
                progForm.Dispose();

            // The log is closed before logoff, so nothing from the logoff is recorded.
            logger.CloseLog();

            // Logs off before disposing the framework, then clears the field and forces a garbage
            // collection.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
        }

        /// <summary>
        /// Every status line goes through here: the first call creates and shows the form and pumps
        /// messages so it paints, and each call then replaces the status text.
        /// </summary>
        private void UpdateStatus(string msgIn)
        {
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
