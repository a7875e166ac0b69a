/*
 * Fills three match-field lists with the writable opportunity fields and handles the dialog's OK
 * and Cancel buttons. GetOpportunityFields reads the opportunity field descriptors, drops
 * blacklisted aliases and null aliases, sorts the result by display name, and copies it into
 * match2Fields and match3Fields so all three lists share the same order. OK applies the merge data
 * and saves settings before closing.
 */
using Act.Framework;
using Act.Framework.MutableEntities;
using AutoMapper;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class MergeCriteria : XtraForm
    {
        /// <summary>
        /// Aliases listed here are left out of the field lists. List.Contains uses ordinal,
        /// case-sensitive string equality.
        /// </summary>
        List<String> blackList = new List<String>();

        #region Private Methods

        private void GetOpportunityFields()
        {
            #region function vars

            IMapper mapper;

            int idxA;
            MutableEntityFieldDescriptor fieldDefinition;
            string alias;
            bool fieldIsReadonly;

            #endregion function vars

            #region function body

            MutableEntityFieldDescriptor[] fields = ACTFM.Opportunities.GetMutableEntityFieldDescriptors();

            for (idxA = 0; idxA < fields.Length; idxA++)
            {
                fieldDefinition = fields[idxA];
                alias = fieldDefinition.Alias;

                fieldIsReadonly = blackList.Contains(alias);
                if (fieldIsReadonly)
                    continue;

                // The blacklist check runs first, so a null alias is dropped here unless the
                // blacklist itself holds null.
                if (alias != null)
                {
                    match1Fields.Add(
                        new FieldDescriptorEx
                        {
                            AliasName = fieldDefinition.Alias,
                            DisplayName = fieldDefinition.DisplayName
                        }
                    );
                }
            }


            // The sort runs after all adds, so any entries already in match1Fields are sorted
            // together with the new ones. Entries with equal display names keep their insertion
            // order.
            match1Fields =
                match1Fields
                .OrderBy(x => x.DisplayName)
                .ToList();

            // Maps the type onto itself, so each of match2Fields and match3Fields gets its own FieldDescriptorEx
            // objects rather than shared references, and a choice made in one list does not show
            // in the others.
            mapper = new MapperConfiguration(cfg => cfg.CreateMap<FieldDescriptorEx, FieldDescriptorEx>()).CreateMapper();

            // Both copies are taken from the sorted list, so all three lists come out in the same
            // order.
            match2Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(match1Fields);
            match3Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(match1Fields);

            #endregion function body
        }

        #endregion Private Methods
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set only after both calls return, so an exception in either leaves
            // the dialog open.
            UpdateMergeData();
            SaveSettings();
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling UpdateMergeData or SaveSettings.
            DialogResult = DialogResult.Cancel;
        }
    }
}
