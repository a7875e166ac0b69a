// Stand-in for the CRM's SDK (Act.Framework.Phones): phone numbers with their country mask, written
// to a record's phone fields.
using System;
using System.Linq;
using Act.Framework.Database;
using Act.Framework.MutableEntities;

namespace Act.Framework.Phones
{
    /// <summary>A phone format: '#' stands for a digit.</summary>
    public partial class Mask
    {
        internal Mask(string maskText)
        {
            MaskText = maskText;
        }

        public string MaskText { get; }
    }

    /// <summary>A phone number: formatted text and extension.</summary>
    public partial class PhoneNumber
    {
        public PhoneNumber(string formattedNumber, string rawNumber, Mask mask, int extension)
        {
            FormattedNumber = formattedNumber;
            Extension = extension;
        }

        public string FormattedNumber { get; }
        public int Extension { get; }
    }

    /// <summary>A phone field of a record type.</summary>
    public partial class PhoneNumberFieldDescriptor
    {
        internal readonly string fieldName;

        internal PhoneNumberFieldDescriptor(string fieldName)
        {
            this.fieldName = fieldName;
        }

        /// <summary>Writes the number to the record's field (and its extension field, if it has one).</summary>
        public void SetValue(object entity, PhoneNumber number)
        {
            MutableEntity e = entity as MutableEntity ?? throw new ArgumentException("The phone number must be written to a record.");
            FieldDef def = FindField(e.table, fieldName) ?? throw new InvalidFieldException("\"" + fieldName + "\" is not a phone field of this " + e.table?.Name + ".");
            e.Fields[new MutableEntityFieldDescriptor(def)] = number?.FormattedNumber;
            FieldDef ext = FindField(e.table, def.Name + " Extension");
            if (ext != null && number != null && number.Extension > 0)
                e.Fields[new MutableEntityFieldDescriptor(ext)] = number.Extension.ToString();
        }

        internal static FieldDef FindField(ActTable table, string name)
        {
            if (table == null) return null;
            // A phone type's name (e.g. "Home") names its number column first.
            Template type = table.Store.Templates(RecordTypes.Of(table.Name)).FirstOrDefault(t => t is PhoneTemplate && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
            FieldDef number = type == null ? null : table.Fields.FirstOrDefault(f => f.AssociatedValue == type.ID && f.DataType == FieldDataType.Phone);
            return number ?? table.Find(name, FieldNameType.InternalName) ?? table.Find(name, FieldNameType.Alias) ?? table.Find(name, FieldNameType.DisplayName)
                ?? table.Fields.FirstOrDefault(f => string.Equals(f.TableName + "." + f.ColumnName, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class PhoneManager
    {
        internal PhoneManager() { }

        /// <summary>The descriptor of a phone field by its name (phone type, "TABLE.COLUMN", name, alias or display name).</summary>
        public PhoneNumberFieldDescriptor GetPhoneNumberFieldDescriptor(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName)) throw new ArgumentException("No phone field named.");
            return new PhoneNumberFieldDescriptor(fieldName);
        }

        /// <summary>The default mask of the database (a North American format).</summary>
        public Mask GetDefaultMask(MutableEntity entity) => new Mask("(###) ###-####");
    }
}
