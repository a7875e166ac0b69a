using Act.Framework;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using EVLEVAN.DataBoss.Log;
using Act.Shared.Collections;
using Keystroke.SQLFunctions;
using DataStreams.Csv;
using DataStreams;
using EVLEVAN.DataBoss.Forms;
using EVLEVAN.DataBoss.Properties;



namespace EVLEVAN.DataBoss.Import
{
    partial class MutableEntity
    {
        /// <summary>
        /// Act! Framework instance through which the ACT database is reached. The user, team and
        /// stage maps below hold ACT GUIDs and IDs, so they only match the database this instance
        /// is connected to.
        /// </summary>
        private ActFramework ACTFM;

        #region ACT Users

        /// <summary>
        /// Hashtable of GUIDs and full names of users in ACT DB. Key: GUID; Value: Full name
        /// </summary>
        private Hashtable htACTUsersGuid;

        /// <summary>
        /// Hashtable of GUIDs and full names of users in ACT DB. Key: Full name; Value: GUID
        /// </summary>
        private Hashtable htACTUsersFullname;

        #endregion

        #region Map hashtables            

        /// <summary>
        /// To map user ID in databoss to user GUID in ACT
        /// </summary>
        private Hashtable htUIDMap_USERS;

        /// <summary>
        /// To map team ID in databoss to team GUID in ACT
        /// </summary>
        private Hashtable htUIDMap_TEAMS;

        /// <summary>
        /// To map Accessor ID in databoss to user_unique_id/team_unique_id to accesses table
        /// </summary>
        private Hashtable htUIDMap_ACCESSORS;

        /// <summary>
        /// To map opportunity process ID in databoss to opportunity process ID in ACT
        /// </summary>
        private Hashtable htUIDMap_PROCESSIDS;

        /// <summary>
        /// To map opportunity stage ID in databoss to opportunity stage ID in ACT
        /// </summary>
        private Hashtable htUIDMap_STAGEIDS;
        #endregion

        #region Parent Shared Partition Hashtables

        /// <summary>
        /// Hashtable of Shared company IDs. key: company id; value: shared company"
        /// </summary>
        private Hashtable htParentCompanies;

        /// <summary>
        /// Hashtable of Shared groups IDs. key: group id; value: shared group"
        /// </summary>
        private Hashtable htParentGroups;

        #endregion

        #region Access Setting Hashtables

        /// <summary>
        /// Hashtable containing Access Levels
        /// </summary>
        private Hashtable htAccessLevel;

        /// <summary>
        /// Hashtable containing List of Access levels for each serial number of companies
        /// </summary>
        private Hashtable htEntityAccessorsSource;

        /// <summary>
        /// Hashtable contains teams and users (accessors) in destination database
        /// </summary>
        private Hashtable htAccessorsInDestination;

        #endregion

        #region Misc
        /// <summary>
        /// Reference to DataBoss progress form
        /// </summary>
        private ProgressForm progForm;

        /// <summary>
        /// Reference to logger
        /// </summary>
        private Logger logger;
        /// <summary>
        /// Helper for SQL run directly against the database, alongside the Act! Framework API.
        /// </summary>
        private SQLFunctions sqlFunctions;
        /// <summary>
        /// CSV writer that private records are written to instead of being shared. It is a field so
        /// one writer can collect rows across calls, and it must be open before the first private
        /// record is written.
        /// </summary>
        private CsvWriter csvPrivate;
        /// <summary>
        /// Name of the destination database, kept with the username and password so a connection to
        /// it can be opened again later.
        /// </summary>
        private string DestDatabase;
        /// <summary>
        /// Login name for the destination database. It goes with DestPassword.
        /// </summary>
        private string DestUsername;
        /// <summary>
        /// Password for DestUsername, kept in memory for as long as this object exists.
        /// </summary>
        private string DestPassword;

        /// <summary>
        /// Status whether database is locked
        /// </summary>
        private bool isDatabaseLocked = false;

        #endregion
    }
}
