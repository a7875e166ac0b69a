using System;
using System.Collections.Generic;
using System.Linq;
using Act.Shared;
using Act.Framework.Companies;
using DevExpress.XtraEditors;
using Act.Shared.Collections;
using System.ComponentModel;
using Keystroke.SQLFunctions;
using AutoMapper;
using System.Runtime.CompilerServices;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class MergeCriteria : XtraForm
    {
        /// <summary>
        /// Collects the company fields offered as merge criteria into match1Fields, sorted by display
        /// label, then fills match2Fields and match3Fields as separate copies so each list can be bound and
        /// selected on its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCompanyFields()
        {

            foreach (CompanyFieldDescriptor field in ACTFM.Companies.GetCompanyFieldDescriptors())
            {

                string fieldName = field.Name;

                // Matching is exact and case-sensitive on the internal field name, not the label;
                // a field the database lacks is simply never added.
                if (fieldName == "CPF/CNPJ" || fieldName == "RFC" || fieldName == "CNPJ" || fieldName == "Phone 1" ||
                    fieldName == "Phone 2" || fieldName == "Phone 3" || fieldName == "Reference Number" || fieldName == "Category Code" ||
                    fieldName == "Category Code 2" || fieldName == "Category Code 3" || fieldName == "Category Code 4" || fieldName == "Category Code 5" || fieldName == "Category Code 6" ||
                    fieldName == "Category Code 7" || fieldName == "Category Code 8" || fieldName == "Category Code 9" || fieldName == "Category Code 10" ||
                    fieldName == "Category Code 11" || fieldName == "Contact Channel Code" || fieldName == "Salesrep Code" || fieldName == "Customer Type" ||
                    fieldName == "Customer Sub Type" || fieldName == "Credit Manager" || fieldName == "Credit Limit" || fieldName == "CreatedUserName" || fieldName == "Credit History" ||
                    fieldName == "UpdatedUserID")
                {
                    this.match1Fields.Add(new FieldDescriptorEx { AliasName = field.Alias, DisplayName = field.DisplayName });
                }
            }

            // OrderBy returns a new list, so match1Fields is reassigned; entries with equal labels keep
            // their read order.
            match1Fields = match1Fields.OrderBy(x => x.DisplayName).ToList();
            var config = new MapperConfiguration(cfg => cfg.CreateMap<FieldDescriptorEx, FieldDescriptorEx>());
            var mapper = config.CreateMapper();
            // AutoMapper builds new list instances here, so reordering match2Fields or match3Fields does not
            // change match1Fields.
            match2Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(match1Fields);
            match3Fields = mapper.Map<List<FieldDescriptorEx>, List<FieldDescriptorEx>>(match1Fields);

        }
    }
}
