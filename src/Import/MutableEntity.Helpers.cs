/*
 * Helpers for an import class that writes records into an ACT database through the shared ACTFM
 * framework connection. A lock handler records that the database was locked and then detaches
 * itself. Accessor objects are indexed by a non-public group id read through reflection.
 * Opportunity stages are translated from source ids to destination ids through htUIDMap_STAGEIDS.
 * Progress text goes to a form created on first use, and the connection can be rebuilt with the
 * destination credentials.
 */
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.Groups;
using Act.Framework.Lookups;
using Act.Framework.MetaData;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.RecordDescriptors;
using Act.Framework.Users;
using Act.Shared;
using Act.Shared.Collections;
using DataStreams.Common;
using DataStreams.Csv;
using Keystroke.SQLFunctions;
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using EVLEVAN.DataBoss.ACT;
using EVLEVAN.DataBoss.Forms;
using static EVLEVAN.DataBoss.Import.Module;

namespace EVLEVAN.DataBoss.Import
{
    partial class MutableEntity
    {
        #region Globals, Constructor, POCO
        string EntitySimpleName = "";
        string EntitySimpleNameUPPER = "";
        Parser parser = new Parser();
        RecordedData recordedData = new RecordedData();
        GetAllColumns getAllColumns = new GetAllColumns();
        Hashtable htTemp = new Hashtable();

        public MutableEntity()
        {
        }
        #endregion

        #region Database lock/unlock handler, PEEK/POKE and mechanics
        private void Database_AfterDatabaseLock(object sender, DatabaseLockInformation databaseLockInformation)
        {
            // The flag is set before unsubscribing, and the handler removes itself so it runs only
            // once per subscription.
            this.isDatabaseLocked = true;
            ACTFM.Database.AfterDatabaseLock -= new Act.Framework.Database.DatabaseLockHandler(Database_AfterDatabaseLock);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Hashtable GetEntityAccessors(Accessor[] accessors)
        {
            // The htTemp field is replaced on every call, so the returned table is also what
            // htTemp holds until the next call.
            htTemp = new Hashtable();
            Accessor accessor;
            for (int p = 0; p < accessors.Length; p++)
            {
                accessor = accessors[p];
                // Get id of accessor
                FieldInfo groupIdField = accessor.GetType().GetField("groupId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // The groupId field is read by reflection because it is not public; accessors
                // whose value is null are left out of the table.
                var accessorID = (Guid?)groupIdField.GetValue(accessor);
                if (accessorID != null)
                {
                    // Keys are the boxed Guid values, and Hashtable.Add throws if two accessors
                    // share the same group id.
                    htTemp.Add(accessorID, accessor);
                }
            }
            return htTemp;
        }

        private void SetOpportunityProcessStage(Opportunity opportunity, string stageID)
        {
            // Get stage ID from mapping, get stage by that ID
            Guid stage_id_source = parser.GetGuidFromObject(stageID);
            // Both the source and destination ids must be known: if source id A maps to
            // destination id B, the stage is looked up by B, and an unmapped or empty id leaves
            // the opportunity's stage unchanged.
            if((stage_id_source != Guid.Empty) && (htUIDMap_STAGEIDS.ContainsKey(stage_id_source)))
            {
                Stage stage = ACTFM.StageManager.GetStage((Guid)htUIDMap_STAGEIDS[stage_id_source]);
                // A mapped id that no longer resolves to a stage also leaves the current stage in
                // place.
                if(stage != null)
                {
                    opportunity.Stage = stage;
                }
            }
        }
        #endregion

        #region Status logic
        private void UpdateStatus(string msgIn)
        {
            if (progForm == null)
            {
                // The form is created and shown only on the first call, and DoEvents lets it paint
                // before the caller continues.
                progForm = new ProgressForm();
                progForm.Show();
                Application.DoEvents();
            }
            progForm.UpdateStatusText(msgIn);
        }
        #endregion

        #region Reset Connection to ACT
        /// <summary>
        /// Logs off and recreates ACT connection
        /// </summary>
        private void CycleAct()
        {
            // The old session is logged off and disposed before the reference is cleared and
            // collected, then a new framework instance logs on with the same destination settings.
            ACTFM.LogOff();
            ACTFM.Dispose();
            ACTFM = null;
            GC.Collect();
            ACTFM = new ActFramework();
            ACTFM.LogOn(DestDatabase, DestUsername, DestPassword);
        }
        #endregion
    }
}
