/*
 * Imports users and teams from CSV files in the package folder into an ACT database, in three
 * passes after logging on. The first pass reads TMP_USERS.csv. It matches each row to an existing
 * user by lowercased logon, or creates a contact and user, and writes old-to-new user ID pairs to
 * NEW_USERS.csv. The second pass loads those pairs, rereads TMP_USERS.csv and groups the mapped
 * users by old team ID. The third pass reads TMP_TEAMS.csv, maps teams that already exist by name
 * or creates new ones with the grouped users, and writes old-to-new team ID pairs to
 * NEW_TEAMS.csv. Status goes to a progress form, created on first use, and to a log in the logs
 * subfolder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Framework.Roles;
using Act.Framework.Teams;
using Act.Framework.Users;
using DataStreams.Csv;
using EVLEVAN.DataBoss.Log;
using EVLEVAN.DataBoss.CSVUtils;
using EVLEVAN.DataBoss.CSVSettings;
using EVLEVAN.DataBoss.ACT;
using EVLEVAN.DataBoss.Packages;
using EVLEVAN.DataBoss.Forms;

namespace EVLEVAN.DataBoss.Import {
    class UsersTeams {
        Parser parser = new Parser();
        private ActFramework ACTFM;
        private RecordedData recordedData = new RecordedData();
        /// <summary>
        /// Filled from NEW_USERS.csv after the first pass. The second pass looks it up by the
        /// parsed old user Guid and casts each value to Guid.
        /// </summary>
        private Hashtable htUIDMap_USERS;
        /// <summary>
        /// Created and shown by the first UpdateStatus call. The direct progForm calls in Import
        /// depend on that call having already run.
        /// </summary>
        private EVLEVAN.DataBoss.Forms.ProgressForm progForm;
        private EVLEVAN.DataBoss.Log.Logger logger;
        /// <summary>
        /// isAuto only suppresses the login error dialog. A successful run ends by closing the log,
        /// disposing the form, logging off and disposing the framework.
        /// </summary>
        internal void Import(ImportPackage importPackage, bool isAuto) {


            logger = new Logger(importPackage.CSVFileLocation + "\\logs");

            // This return comes before OpenLog, so a blank destination user or database writes
            // nothing to the log.
            if (importPackage.DestUsername.Trim() == string.Empty ||
                importPackage.DestDatabase.Trim() == string.Empty) return;

            logger.OpenLog(true, false);

            try {
                UpdateStatus(logger.WriteLogger("Users and Teams import started"));
                ACTFM = new ActFramework();
                ACTFM.LogOn(importPackage.DestDatabase, importPackage.DestUsername, importPackage.DestPassword);
            } catch (Exception e1) {
                // Only the text "Exception: " is logged here; e1.Message appears only in the
                // dialog.
                UpdateStatus(logger.WriteLogger("Exception: "));

                if (!isAuto) {
                    MessageBox.Show("Unable to login with the supplied Database, Pin and Password.\n\n" +
                        "Error: " + e1.Message, "Invalid Login", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                logger.CloseLog();
                if (progForm != null) {
                    progForm.Dispose();
                }
                return;
            }

            //Create a list of ACt Users and their ID's as Key
            UpdateStatus(logger.WriteLogger("Create a list of ACT Users"));
            Hashtable htUsers = ACTUsersTeams.GetACTUsersWithLogon(ACTFM);
            UpdateStatus(logger.WriteLogger("Create a list of ACT.Teams"));


            //Create a hashtable of ACT Teams and their ID's as Key
            Hashtable htTeams = ACTUsersTeams.GetACTTeamsWithName(ACTFM);
            UpdateStatus(logger.WriteLogger("Create a list of TMP_USERS.csv has been created.."));

            //Count the number of User Records
            int intItems = 0;
            // progForm is non-null by now because the UpdateStatus calls above created it.
            progForm.SetProgressMinimum(intItems);

            int intRecords = CSVData.GetRowCount(importPackage.CSVFileLocation + "\\TMP_USERS.csv");

            progForm.SetProgressMaximum(intRecords);

            // The header names written here are the column names GetUIDs reads later.
            CsvWriter csvTempWriter = new CsvWriter(importPackage.CSVFileLocation + "\\NEW_USERS.csv");
            try {
                csvTempWriter.WriteRecord("OLD_ID", "NEW_ID");
                CsvReader csvReaderT = new CsvReader(importPackage.CSVFileLocation + "\\TMP_USERS.csv");
                try {
                    csvReaderT.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
                    CSVSettings.TextQualifierData tq = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                    csvReaderT.Settings.TextQualifier = tq.TextQualifier;
                    csvReaderT.Settings.UseTextQualifier = tq.UseTextQualifier;
                    csvReaderT.Settings.SafetySwitch = false;
                    csvReaderT.ReadHeaders();

                    while (csvReaderT.ReadRecord()) {
                        //Update Progress and Status Labels
                        progForm.UpdateProgressBar(intItems++, false);
                        UpdateStatus("Step 1 of 2 - Reading " + intItems + " of " + intRecords);
                        //Keep the UI responsive.
                        if (intItems % 500 == 0) Application.DoEvents();

                        // The CSV logon is lowercased before lookup, so only lowercase keys in
                        // htUsers can match.
                        if (htUsers.ContainsKey((csvReaderT["Logon"]).ToLower())) {
                            csvTempWriter.WriteRecord(csvReaderT["UserID"], ((User)htUsers[((csvReaderT["Logon"])).ToLower()]).ID.ToString());
                        } else {
                            Contact con = ACTFM.Contacts.CreateContact();
                            con.FullName = csvReaderT["FullName"];

                            try {
                                // Stores the old UserID in this contact field. Any exception is
                                // swallowed, and the contact is still saved below.
                                con.Fields["CUST Job Start Date", FieldNameType.InternalName] = csvReaderT["UserID"];
                            } catch (Exception) { }

                            try {
                                // A failed save is only logged, and user creation still goes ahead
                                // with this contact.
                                con.Update();
                            } catch (Exception eu) {
                                logger.WriteLogger("User data row FAILED with Fullname: " + csvReaderT["FullName"] + " Message: " + eu.Message);
                            }

                            //Default to Standard Role.
                            Role myRole = ACTFM.Roles.GetRole(parser.GetGuidFromObject(csvReaderT["RoleID"]));

                            // When GetRole gives null, Role_Standard is used. If that is also
                            // null, no user is created and no mapping row is written.
                            if (myRole == null) {
                                myRole = ACTFM.Roles.Role_Standard;
                            }
                            if (myRole != null) {
                                try {
                                    // If user creation throws, the failure is logged and no mapping
                                    // row is written, so this user's team memberships are skipped
                                    // later because its old ID is missing from htUIDMap_USERS. The
                                    // contact saved above stays in place.
                                    User myUser = ACTFM.Users.CreateUser(csvReaderT["Logon"], string.Empty, myRole, con, Status.Active, false,
                                        false);
                                    csvTempWriter.WriteRecord(csvReaderT["UserID"], myUser.ID.ToString());
                                    // Registering the new user under its lowercased logon sends
                                    // later rows with the same logon to the existing-user branch,
                                    // so no second user is created. Those rows still write a
                                    // mapping row.
                                    htUsers[csvReaderT["Logon"].ToLower()] = myUser;
                                } catch (Exception eu) {
                                    logger.WriteLogger("User FAILED with Logon: " + csvReaderT["Logon"] + " Message: " + eu.Message);
                                }
                            }
                        }
                    }
                    // Close runs on success; Dispose in the finally block also runs when reading
                    // throws.
                    csvReaderT.Close();
                } finally {
                    if (csvReaderT != null) {
                        csvReaderT.Dispose();
                    }
                }
                csvTempWriter.Close();
            } finally {
                if (csvTempWriter != null) {
                    csvTempWriter.Dispose();
                }
            }

            //Create a lookup table to get the ExtID
            htUIDMap_USERS = recordedData.GetUIDs(htUIDMap_USERS, importPackage.CSVFileLocation + "\\NEW_USERS.csv", "OLD_ID", "NEW_ID");


            //Count the number of User Records
            intItems = 0;
            // The counter and bar are reset because this pass rereads the same TMP_USERS.csv file.
            progForm.SetProgressMinimum(intItems);
            intRecords = CSVData.GetRowCount(importPackage.CSVFileLocation + "\\TMP_USERS.csv");
            progForm.SetProgressMaximum(intRecords);

            Hashtable ht = new Hashtable();
            CsvReader csvReader = new CsvReader(importPackage.CSVFileLocation + "\\TMP_USERS.csv");
            try {
                csvReader.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
                CSVSettings.TextQualifierData tq = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                csvReader.Settings.TextQualifier = tq.TextQualifier;
                csvReader.Settings.UseTextQualifier = tq.UseTextQualifier;
                csvReader.Settings.SafetySwitch = false;
                csvReader.ReadHeaders();

                // Read the Users which are members of a Team

                while (csvReader.ReadRecord()) {
                    // Skipping applies only to this pass. Skipped rows still advance intItems, so
                    // with a skip count of 100 the first processed row shows "Creating 101".
                    if (importPackage.IsSkipRecords && intItems < importPackage.SkipRecordsCount) {
                        intItems++;
                        continue;
                    }

                    //Update Progress and Status Labels
                    progForm.UpdateProgressBar(intItems++, false);
                    UpdateStatus("Step 2 of 2.1 - Creating " + intItems + " Teams of " + intRecords);

                    //Keep the UI responsive.
                    if (intItems % 500 == 0) {
                        Application.DoEvents();
                    }

                    Guid teamID = parser.GetGuidFromObject(csvReader["TeamID"]);
                    Guid userID = parser.GetGuidFromObject(csvReader["UserID"]);

                    // A row whose user got no mapping in the first pass is dropped, so that user
                    // joins no team.
                    if (htUIDMap_USERS.ContainsKey(userID)) {
                        User myUser = ACTFM.Users.GetUser((Guid)htUIDMap_USERS[userID]);

                        // ht maps each old team Guid to its list of users. Repeats are not
                        // removed, so a user listed twice for one team appears twice in the list.
                        if (ht.ContainsKey(teamID)) {
                            ((List<User>)ht[teamID]).Add(myUser);
                        } else {
                            List<User> alUsers = new List<User>();
                            alUsers.Add(myUser);
                            ht.Add(teamID, alUsers);
                        }
                    }
                }

            } finally {
                if (csvReader != null) {
                    csvReader.Dispose();
                }
            }

            UpdateStatus(logger.WriteLogger("Create a list of TMP_TEAMS.csv has been created."));

            //Count how many teams we will create
            intItems = 0;
            progForm.SetProgressMinimum(intItems);
            // TMP_TEAMS.csv gets its own count, so the bar restarts for the third pass.
            intRecords = CSVData.GetRowCount(importPackage.CSVFileLocation + "\\TMP_TEAMS.csv");
            progForm.SetProgressMaximum(intRecords);

            CsvWriter csvTempWriter2 = new CsvWriter(importPackage.CSVFileLocation + "\\NEW_TEAMS.csv");
            try {
                csvTempWriter2.WriteRecord("OLD_ID", "NEW_ID");
                CsvReader csvReaderT = new CsvReader(importPackage.CSVFileLocation + "\\TMP_TEAMS.csv");
                try {
                    csvReaderT.Settings.Delimiter = Delimiter.GetDelimiter("Comma");
                    CSVSettings.TextQualifierData tq = CSVSettings.TextQualifier.GetTextQualifer("Double Quote");
                    csvReaderT.Settings.TextQualifier = tq.TextQualifier;
                    csvReaderT.Settings.UseTextQualifier = tq.UseTextQualifier;
                    csvReaderT.Settings.SafetySwitch = false;
                    csvReaderT.ReadHeaders();

                    Guid teamID;
                    while (csvReaderT.ReadRecord()) {
                        progForm.UpdateProgressBar(intItems++, false);
                        UpdateStatus("Step 2 of 2.2 - Adding Users to " + intItems + " Teams of " + intRecords);
                        //Keep the UI responsive.
                        if (intItems % 500 == 0) Application.DoEvents();

                        // Rows whose TeamChecked value parses true are skipped before any mapping,
                        // so they get no line in NEW_TEAMS.csv.
                        if (parser.GetBoolValue(csvReaderT["TeamChecked"])) continue;

                        teamID = parser.GetGuidFromObject(csvReaderT["TeamID"]);

                        //Existing team: map to its ID.
                        if (htTeams.ContainsKey(csvReaderT["TeamName"])) {
                            // An existing team is matched by its exact name. Only its ID is
                            // recorded, and the grouped users are not added to it.
                            csvTempWriter2.WriteRecord(teamID.ToString(), ((Team)htTeams[csvReaderT["TeamName"]]).ID.ToString());
                            continue;
                        }

                        //New records
                        User[] users = null;
                        // A team with no grouped members leaves users null when it reaches
                        // CreateTeam.
                        if (ht.ContainsKey(teamID)) {
                            List<User> alUsers = (List<User>)ht[teamID];
                            users = new User[alUsers.Count];
                            alUsers.CopyTo(users);
                        }

                        string strTeamName = csvReaderT["TeamName"];
                        try {
                            // These two names get a suffix. For example, "RESERVED_TEAM_NAME_1"
                            // becomes "RESERVED_TEAM_NAME_1_IMPORTED".
                            if (strTeamName == "RESERVED_TEAM_NAME_1" || strTeamName == "RESERVED_TEAM_NAME_2") {
                                strTeamName = strTeamName + "_IMPORTED";
                            }

                            //Append the new record to the corresponding hashtable.
                            Team newTeam = ACTFM.Teams.CreateTeam(strTeamName, csvReaderT["TeamDesc"], users);
                            csvTempWriter2.WriteRecord(teamID.ToString(), newTeam.ID.ToString());

                        } catch (Exception e) {

                            // A failed creation is logged as a warning and writes no mapping row,
                            // and the loop moves on to the next team.
                            logger.WriteLogger("Warning. Unable to create Team " + strTeamName + ". Message: " + e.Message);
                        }
                    }
                    csvReaderT.Close();
                } finally {
                    if (csvReaderT != null) {
                        csvReaderT.Dispose();
                    }
                }
                // Closing the writer before Dispose ends NEW_TEAMS.csv normally; the finally block
                // still disposes it if the loop throws.
                csvTempWriter2.Close();
            } finally {
                if (csvTempWriter2 != null) {
                    csvTempWriter2.Dispose();
                }
            }

            UpdateStatus(logger.WriteLogger("User and Team import has finished. See Log file for results."));
            logger.CloseLog();

            // The form is disposed before logging off, and a garbage collection is forced
            // afterwards.
            if (progForm != null) {
                progForm.Dispose();
                System.GC.Collect();
            }
            // LogOff runs only on this success path; the login failure path returns before the
            // framework is disposed.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;

            return;
        }

        /// <summary>
        /// On the first call this creates the form, shows it and pumps messages so it can paint,
        /// then sets the status text.
        /// </summary>
        private void UpdateStatus(string msgIn) {
            if (progForm == null) {
                progForm = new ProgressForm();
                progForm.Show();
                Application.DoEvents();
            }
            progForm.UpdateStatusText(msgIn);
        }
    }
}
