// Stand-in for the CRM's SDK (Act.Framework): the standard fields each record type of a new
// database starts with (those the project reads or writes by name, or maps from import columns).
using Act.Framework.Database;

namespace Act.Framework
{
    internal static partial class StandardFields
    {
        private const FieldDataType Text = FieldDataType.Character;

        internal static void AddTo(ActTable table)
        {
            switch (table.Name)
            {
                case "Contact":
                    Add(table, Text, 64, "Contact", "First Name", "Middle Name", "Last Name", "Salutation", "Title", "Department", "Company", "ID/Status", "Referred By", "Source");
                    Add(table, FieldDataType.Email, 128, "E-mail|email");
                    Add(table, FieldDataType.URL, 255, "Web Site|website");
                    Address(table, "Business");
                    Address(table, "Home");
                    Phone(table, "Phone", "Mobile", "Fax", "Home", "Main", "Exchange", "Company", "Office");
                    Add(table, Text, 32, "Contact Type");
                    Add(table, FieldDataType.Memo, 0, "Notes");
                    Add(table, FieldDataType.Date, 0, "Birth Date", "Last Results Date", "CUST Job Start Date");
                    Add(table, FieldDataType.YesNo, 0, "Do Not Call|DNC|DNC");
                    Add(table, Text, 38, "GUID");
                    Alias(table, "Business Address 1", "address1");
                    Alias(table, "Business Address 2", "address2");
                    Alias(table, "Business City", "city");
                    Alias(table, "Business State", "state");
                    Alias(table, "Business Postal Code", "zip");
                    Alias(table, "Business Country", "country");
                    Alias(table, "Mobile Phone", "mobile");
                    Alias(table, "Fax Phone", "fax");
                    break;
                case "Company":
                    Add(table, Text, 128, "Company", "Division", "Industry", "Region", "Territory", "ID/Status", "Referred By");
                    Add(table, FieldDataType.URL, 255, "Web Site");
                    Address(table, "Business");
                    Phone(table, "Phone", "Fax");
                    Add(table, FieldDataType.Memo, 0, "Description", "Notes");
                    break;
                case "Group":
                    Add(table, Text, 128, "Group", "Group Address 1", "Group Address 2", "City", "State", "ZIP Code", "Country");
                    Add(table, FieldDataType.Memo, 0, "Description", "Notes");
                    break;
                case "Opportunity":
                    Add(table, Text, 128, "Opportunity Name", "Stage", "Process", "Reason", "Competitor", "Status");
                    Add(table, FieldDataType.Currency, 0, "Product Total", "Weighted Total", "Gross Margin");
                    Add(table, FieldDataType.Integer, 0, "Probability");
                    Add(table, FieldDataType.Date, 0, "Estimated Close Date", "Actual Close Date", "Open Date");
                    Add(table, FieldDataType.Memo, 0, "Details");
                    break;
                case "Product":
                    Add(table, Text, 128, "Name", "Item Number");
                    Add(table, FieldDataType.Currency, 0, "Cost", "Price");
                    break;
                case "OpportunityProduct":
                    Add(table, Text, 128, "Name", "Item Number");
                    Add(table, FieldDataType.Currency, 0, "Cost", "Price", "Discount", "Adjusted Price", "Total");
                    Add(table, FieldDataType.Decimal, 0, "Quantity");
                    break;
            }
        }

        /// <summary>Adds fields named "Name", "Name|alias" or "Name|alias|display name".</summary>
        private static void Add(ActTable table, FieldDataType type, int length, params string[] names)
        {
            foreach (string spec in names)
            {
                string[] parts = spec.Split('|');
                FieldDef def = table.AddField(parts[0], type, length);
                if (parts.Length > 1) def.Alias = parts[1];
                if (parts.Length > 2) def.DisplayName = parts[2];
            }
        }

        private static void Alias(ActTable table, string name, string alias) =>
            table.Find(name, MutableEntities.FieldNameType.InternalName).Alias = alias;

        /// <summary>The columns of an address type (e.g. "Business City"), tied to its template.</summary>
        private static void Address(ActTable table, string kind)
        {
            Template template = Find(table, kind, typeof(AddressTemplate));
            for (int i = 0; i < TemplateManager.AddressParts.GetLength(0); i++)
                Column(table.AddField(kind + " " + TemplateManager.AddressParts[i, 0], Text, 50), template, TemplateManager.AddressParts[i, 1]);
        }

        /// <summary>The number and extension columns of phone types (e.g. "Mobile Phone").</summary>
        private static void Phone(ActTable table, params string[] kinds)
        {
            foreach (string kind in kinds)
            {
                Template template = Find(table, kind, typeof(PhoneTemplate));
                string name = kind == "Phone" ? "Phone" : kind + " Phone";
                Column(table.AddField(name, FieldDataType.Phone, 32), template, "PHONENUMBER");
                Column(table.AddField(name + " Extension", Text, 16), template, "EXTENSION");
            }
        }

        private static Template Find(ActTable table, string name, System.Type kind) =>
            System.Linq.Enumerable.First(table.Store.Templates(RecordTypes.Of(table.Name)), t => t.GetType() == kind && t.Name == name);

        private static void Column(FieldDef def, Template template, string column)
        {
            def.TableName = template.TableName;
            def.ColumnName = column;
            def.AssociatedValue = template.ID;
        }
    }
}
