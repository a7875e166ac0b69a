// Stand-in for the CRM's SDK (Act.Framework.Database): database locks, field data types, field
// definitions (saved through the field manager while the database is locked) and the address
// and phone templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.MutableEntities;

namespace Act.Framework.Database
{
    public enum FieldDataType
    {
        Unknown,
        Character,
        InitialCapsCharacter,
        LowercaseCharacter,
        UppercaseCharacter,
        Memo,
        Email,
        URL,
        Phone,
        FixedPhone,
        PhoneNumberInfo,
        Number,
        Numeric,
        Integer,
        Decimal,
        Currency,
        Autoincrement,
        Date,
        DateTime,
        Time,
        AnnualEvent,
        YesNo,
        Logical,
        Picture,
        Picklist,
        AddressGroupSingleAddress,
        GroupLookup,
        EntityLookup,
        OfflinePlaceholder
    }

    public enum DatabaseLockReason
    {
        Administration,
        Import,
        CustomField,
        Maintenance
    }

    public enum DatabaseLockType
    {
        None,
        MultiUserLock
    }

    /// <summary>
    /// No backup types are defined in this stub, so no value of this enum can be named.
    /// </summary>
    public enum DatabaseBackupType
    {
    }

    /// <summary>The state of a database lock: its type and how many minutes other users still have.</summary>
    public partial class DatabaseLockInformation
    {
        public DatabaseLockType LockType { get; internal set; }
        public int NumberOfMinutes { get; internal set; }
    }

    public delegate void DatabaseLockHandler(object sender, DatabaseLockInformation databaseLockInformation);

    /// <summary>Locks the database for schema changes and names it.</summary>
    public partial class DatabaseManager
    {
        private readonly ActFramework framework;

        internal DatabaseManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public event DatabaseLockHandler BeforeDatabaseLock;
        public event DatabaseLockHandler AfterDatabaseLock;

        public string DatabaseName => framework.Store.Name;
        /// <summary>
        /// A fixed string in this stub, whatever database is open.
        /// </summary>
        public string SchemaVersion => "20.1.0";

        /// <summary>The current lock: MultiUserLock while any lock is held, None otherwise.</summary>
        public DatabaseLockInformation RetrieveDatabaseLockInfo()
        {
            DatabaseLockInformation held = framework.Store.Lock;
            return held ?? new DatabaseLockInformation { LockType = DatabaseLockType.None };
        }

        public void LockDatabase(DatabaseLockReason reason) => LockDatabase(reason, "");

        /// <summary>Takes the lock: BeforeDatabaseLock (no other user to wait for, so 0 minutes), then AfterDatabaseLock.</summary>
        public void LockDatabase(DatabaseLockReason reason, string description)
        {
            // reason and description are accepted but neither kept nor reported anywhere in this
            // stub.
            ActStore store = framework.Store;
            DatabaseLockInformation info = new DatabaseLockInformation
            {
                LockType = DatabaseLockType.MultiUserLock,
                NumberOfMinutes = 0
            };
            BeforeDatabaseLock?.Invoke(this, info);
            lock (store.Sync)
            {
                if (store.Lock != null && store.LockOwner != framework)
                    throw new LockedDatabaseException("The database is locked by another session.");
                store.Lock = info;
                store.LockOwner = framework;
            }
            AfterDatabaseLock?.Invoke(this, info);
        }

        public void UnlockDatabase()
        {
            ActStore store = framework.Store;
            lock (store.Sync)
            {
                store.Lock = null;
                store.LockOwner = null;
            }
        }
    }

    /// <summary>The properties a field descriptor's attributes are keyed by.</summary>
    public enum FieldProperty
    {
        Length,
        DecimalPrecision,
        PickList
    }

    public partial class LengthAttribute : Attribute
    {
        public int Length { get; }

        public LengthAttribute(int length)
        {
            Length = length;
        }
    }

    public partial class StringSizeAttribute : Attribute
    {
        /// <summary>
        /// Nothing in this stub sets Size, so it is always 0.
        /// </summary>
        public int Size { get; }
    }

    public partial class DecimalPrecisionAttribute : Attribute
    {
        public int Left { get; }
        public int Right { get; }

        public DecimalPrecisionAttribute(int left, int right)
        {
            Left = left;
            Right = right;
        }
    }

    /// <summary>Attributes of a field definition, keyed by property.</summary>
    public partial class FieldAttributeCollection
    {
        private readonly Dictionary<FieldProperty, Attribute> items = new Dictionary<FieldProperty, Attribute>();

        public Attribute this[FieldProperty property]
        {
            get => items.TryGetValue(property, out Attribute a) ? a : null;
            set => items[property] = value;
        }
    }

    /// <summary>The definition of a field, to create one (Fields.Save) or change one.</summary>
    public partial class FieldDescriptor
    {
        internal FieldDef def;

        public FieldDescriptor(string name, RecordType recordType, FieldDataType dataType)
        {
            Name = name;
            Alias = name;
            DisplayName = name;
            RecordType = recordType;
            DataType = dataType;
        }

        /// <summary>A field with a display name other than its name.</summary>
        public FieldDescriptor(string name, string displayName, RecordType recordType, FieldDataType dataType) : this(name, recordType, dataType)
        {
            DisplayName = displayName;
        }

        internal FieldDescriptor(FieldDef def) : this(def.Name, RecordTypes.Of(def.Table.Name), def.DataType)
        {
            this.def = def;
            Alias = def.Alias;
            DisplayName = def.DisplayName;
            if (def.Length > 0) Attributes[FieldProperty.Length] = new LengthAttribute(def.Length);
            if (def.DataType == FieldDataType.Decimal || def.DataType == FieldDataType.Numeric)
                Attributes[FieldProperty.DecimalPrecision] = new DecimalPrecisionAttribute(def.PrecisionLeft, def.PrecisionRight);
        }

        public string Name { get; set; }
        public string Alias { get; set; }
        public string DisplayName { get; set; }
        public RecordType RecordType { get; }
        public FieldDataType DataType { get; }
        public FieldAttributeCollection Attributes { get; } = new FieldAttributeCollection();
        public string TableName => def?.TableName;
        public string ColumnName => def?.ColumnName;

        /// <summary>Whether a pick list of the given type can be bound to this field.</summary>
        public bool CanBindTo(Act.Framework.PickLists.PickListType pickListType)
        {
            switch (DataType)
            {
                case FieldDataType.Character:
                case FieldDataType.InitialCapsCharacter:
                case FieldDataType.LowercaseCharacter:
                case FieldDataType.UppercaseCharacter:
                case FieldDataType.Picklist:
                case FieldDataType.Memo:
                    return true;
                case FieldDataType.Number:
                case FieldDataType.Numeric:
                case FieldDataType.Integer:
                case FieldDataType.Decimal:
                case FieldDataType.Currency:
                    return pickListType == Act.Framework.PickLists.PickListType.Number;
                default:
                    return false;
            }
        }
    }

    public partial class FieldDescriptorCollection : ItemCollection<FieldDescriptor>
    {
        internal FieldDescriptorCollection(IEnumerable<FieldDescriptor> items) : base(items) { }
    }

    /// <summary>Reads and saves field definitions. Creating or changing one needs the database lock.</summary>
    public partial class FieldManager
    {
        private readonly ActFramework framework;

        internal FieldManager(ActFramework framework)
        {
            this.framework = framework;
        }

        internal static string TableOf(RecordType recordType) => recordType.ToString();

        public FieldDescriptorCollection GetFields(RecordType recordType) =>
            new FieldDescriptorCollection(framework.Store.Table(TableOf(recordType)).Fields.ToArray().Select(d => new FieldDescriptor(d)));

        /// <summary>Creates the field (or stores the changes of one read with GetFields).</summary>
        public void Save(FieldDescriptor descriptor)
        {
            ActStore store = framework.Store;
            if (store.Lock == null || store.LockOwner != framework)
                throw new LockedDatabaseException("The database must be locked to change its fields.");
            ActTable table = store.Table(descriptor.customTable ?? TableOf(descriptor.RecordType));
            lock (store.Sync)
            {
                FieldDef def = descriptor.def;
                if (def == null)
                {
                    if (string.IsNullOrEmpty(descriptor.Name))
                        throw new ArgumentException("A field needs a name.");
                    if (table.Find(descriptor.Name, FieldNameType.InternalName) != null || table.Find(descriptor.Name, FieldNameType.DisplayName) != null)
                        throw new ActException("A field named \"" + descriptor.Name + "\" already exists.");
                    if (descriptor.Alias != null && table.Find(descriptor.Alias, FieldNameType.Alias) != null)
                        throw new ActException("A field with the alias \"" + descriptor.Alias + "\" already exists.");
                    def = table.AddField(descriptor.Name, descriptor.DataType, 0);
                    def.ColumnName = "CUST_" + new string(descriptor.Name.Where(char.IsLetterOrDigit).ToArray()) + "_" + def.ID.ToString("N").Substring(0, 6).ToUpperInvariant();
                    descriptor.def = def;
                }
                def.Alias = descriptor.Alias ?? descriptor.Name;
                def.DisplayName = descriptor.DisplayName ?? descriptor.Name;
                if (descriptor.Attributes[FieldProperty.Length] is LengthAttribute la) def.Length = la.Length;
                else if (def.Length == 0 && IsText(def.DataType)) def.Length = 50;
                if (descriptor.Attributes[FieldProperty.DecimalPrecision] is DecimalPrecisionAttribute dp)
                {
                    def.PrecisionLeft = dp.Left;
                    def.PrecisionRight = dp.Right;
                }
                if (descriptor.Attributes[FieldProperty.PickList] is Act.Framework.PickLists.PickListAttribute pa)
                    def.PickListName = pa.PickList?.Name;
            }
        }

        internal static bool IsText(FieldDataType t) =>
            t == FieldDataType.Character || t == FieldDataType.InitialCapsCharacter || t == FieldDataType.LowercaseCharacter ||
            t == FieldDataType.UppercaseCharacter || t == FieldDataType.Email || t == FieldDataType.URL || t == FieldDataType.FixedPhone ||
            t == FieldDataType.Phone || t == FieldDataType.Picklist;
    }

    /// <summary>An address or phone type of a record type (e.g. "Business", "Home").</summary>
    public abstract partial class Template
    {
        protected Template(string name, RecordType recordType)
        {
            Name = name;
            RecordType = recordType;
        }

        public Guid ID { get; internal set; } = Guid.NewGuid();
        public string Name { get; set; }
        public RecordType RecordType { get; }
        public string TableName { get; internal set; }
    }

    public partial class AddressTemplate : Template
    {
        public AddressTemplate(string name, RecordType recordType) : base(name, recordType) { }
    }

    public partial class PhoneTemplate : Template
    {
        public PhoneTemplate(string name, RecordType recordType) : base(name, recordType) { }
    }

    public partial class AddressTemplateCollection : ItemCollection<AddressTemplate>
    {
        internal AddressTemplateCollection(IEnumerable<AddressTemplate> items) : base(items) { }
    }

    public partial class PhoneTemplateCollection : ItemCollection<PhoneTemplate>
    {
        internal PhoneTemplateCollection(IEnumerable<PhoneTemplate> items) : base(items) { }
    }

    /// <summary>The address and phone types. Saving one adds its columns as fields of the record type.</summary>
    public partial class TemplateManager
    {
        private readonly ActFramework framework;

        internal TemplateManager(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>The columns of an address: display suffix and column name.</summary>
        internal static readonly string[,] AddressParts =
        {
            { "Address 1", "ADDRESS1" }, { "Address 2", "ADDRESS2" }, { "Address 3", "ADDRESS3" }, { "City", "CITY" },
            { "State", "STATE" }, { "Postal Code", "ZIPPOSTAL" }, { "Country", "COUNTRY" }
        };

        public AddressTemplateCollection GetAddressTemplates(RecordType recordType) =>
            new AddressTemplateCollection(framework.Store.Templates(recordType).OfType<AddressTemplate>());

        public PhoneTemplateCollection GetPhoneTemplates(RecordType recordType) =>
            new PhoneTemplateCollection(framework.Store.Templates(recordType).OfType<PhoneTemplate>());

        /// <summary>Adds an address type; its columns become fields when they are saved as fields.</summary>
        public void Save(AddressTemplate template) => Add(template);

        /// <summary>Adds a phone type; its columns become fields when they are saved as fields.</summary>
        public void Save(PhoneTemplate template) => Add(template);

        private void Add(Template template)
        {
            // Saving here only adds the template to the record type's list; no fields are created
            // for its columns. A template already in the list is left as it is, without error.
            ActStore store = framework.Store;
            List<Template> list = store.Templates(template.RecordType);
            lock (store.Sync)
            {
                if (list.Contains(template)) return;
                if (list.Any(t => t.GetType() == template.GetType() && string.Equals(t.Name, template.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ActException("A " + (template is PhoneTemplate ? "phone" : "address") + " type named \"" + template.Name + "\" already exists.");
                template.TableName = (template is PhoneTemplate ? "TBL_PHONE" : "TBL_ADDRESS");
                list.Add(template);
            }
        }
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal Database.DatabaseLockInformation Lock;
        internal ActFramework LockOwner;
        private readonly Dictionary<RecordType, List<Database.Template>> templates = new Dictionary<RecordType, List<Database.Template>>();

        internal List<Database.Template> Templates(RecordType recordType)
        {
            lock (Sync)
            {
                if (!templates.TryGetValue(recordType, out List<Database.Template> list))
                {
                    list = new List<Database.Template>();
                    templates.Add(recordType, list);
                    if (recordType == RecordType.Contact || recordType == RecordType.Company)
                    {
                        list.Add(new Database.AddressTemplate("Business", recordType) { TableName = "TBL_ADDRESS" });
                        list.Add(new Database.PhoneTemplate("Phone", recordType) { TableName = "TBL_PHONE" });
                        list.Add(new Database.PhoneTemplate("Fax", recordType) { TableName = "TBL_PHONE" });
                    }
                    if (recordType == RecordType.Contact)
                    {
                        list.Add(new Database.AddressTemplate("Home", recordType) { TableName = "TBL_ADDRESS" });
                        foreach (string kind in new[] { "Mobile", "Home", "Main", "Exchange", "Company", "Office" })
                            list.Add(new Database.PhoneTemplate(kind, recordType) { TableName = "TBL_PHONE" });
                    }
                }
                return list;
            }
        }
    }
}
