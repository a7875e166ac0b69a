// Stand-in for the CRM's SDK (Act.Framework): the framework object that logs on to a database
// named by a .pad file and hands out the record managers, plus the shared types of the root
// namespace (record types, access, filters, lists, exceptions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Act.Framework.Activities;
using Act.Framework.ActivityResources;
using Act.Framework.Associations;
using Act.Framework.CalendarDelegates;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.Notes;
using Act.Framework.Opportunities;
using Act.Framework.Phones;
using Act.Framework.PickLists;
using Act.Framework.Preferences;
using Act.Framework.Roles;
using Act.Framework.SupplementalFiles;
using Act.Framework.Teams;
using Act.Framework.Users;

namespace Act.Framework
{
    /// <summary>The entry point: log on to a database, then work through its managers.</summary>
    public partial class ActFramework : IDisposable
    {
        private ActStore store;
        private User currentUser;
        private readonly Dictionary<Type, object> managers = new Dictionary<Type, object>();

        public ActFramework() { }

        internal ActStore Store => store ?? throw new NotLoggedOnException("Not logged on to a database.");

        /// <summary>Opens the database named by a .pad file. The user is created as administrator in a new database.</summary>
        public void LogOn(string databasePath, string userName, string password)
        {
            ActStore opened = ActStore.Open(databasePath);
            store = opened;
            managers.Clear();
            currentUser = Users.LogOnUser(userName ?? "", password ?? "");
        }

        public void LogOff()
        {
            store = null;
            currentUser = null;
            managers.Clear();
        }

        public bool IsLoggedOn => store != null;

        /// <summary>The database name (from the .pad file's Database= line).</summary>
        public string CurrentDatabase => Store.Name;

        public User CurrentUser => currentUser;

        public void Dispose() => LogOff();

        private T Manager<T>(Func<T> make)
        {
            ActStore s = Store;
            if (!managers.TryGetValue(typeof(T), out object m))
            {
                m = make();
                managers.Add(typeof(T), m);
            }
            return (T)m;
        }

        public ContactManager Contacts => Manager(() => new ContactManager(this));
        public CompanyManager Companies => Manager(() => new CompanyManager(this));
        public GroupManager Groups => Manager(() => new GroupManager(this));
        public OpportunityManager Opportunities => Manager(() => new OpportunityManager(this));
        public ProductManager Products => Manager(() => new ProductManager(this));
        public StageManager StageManager => Manager(() => new StageManager(this));
        public UserManager Users => Manager(() => new UserManager(this));
        public TeamManager Teams => Manager(() => new TeamManager(this));
        public RoleManager Roles => Manager(() => new RoleManager());
        public ActivityManager Activities => Manager(() => new ActivityManager(this));
        public HistoryManager Histories => Manager(() => new HistoryManager(this));
        public NoteManager Notes => Manager(() => new NoteManager(this));
        public DatabaseManager Database => Manager(() => new DatabaseManager(this));
        public DatabaseManager ActDatabase => Database;
        public FieldManager Fields => Manager(() => new FieldManager(this));
        public TemplateManager Templates => Manager(() => new TemplateManager(this));
        public LookupManager Lookups => Manager(() => new LookupManager(this));
        public PickListManager PickLists => Manager(() => new PickListManager(this));
        public PhoneManager PhoneManager => Manager(() => new PhoneManager());
        public PreferencesManager Preferences => Manager(() => new PreferencesManager(this));
        public SupplementalFileManager SupplementalFileManager => Manager(() => new SupplementalFileManager(this));
        public CustomEntityManagers CustomEntities => Manager(() => new CustomEntityManagers(this));
        public ActivityResourceManager ActivityResources => Manager(() => new ActivityResourceManager(this));
        public CalendarDelegateManager CalendarDelegates => Manager(() => new CalendarDelegateManager(this));
        public AssociationManagers Associations => Manager(() => new AssociationManagers(this));
        public FrameworkSettings Settings => Manager(() => new FrameworkSettings(this));

        /// <summary>Writes a backup file of the whole database (see SupplementalFileManager).</summary>
        public void BackupDatabase(string fileName, string password, CompressionType compression, SupplementalFileManager.ProgressEventHandler progress, DatabaseBackupType backupType)
        {
            SupplementalFileManager.WriteBackup(fileName, password, compression, progress);
        }
    }

    /// <summary>Settings of the logged-on database, e.g. its SQL connection string.</summary>
    public partial class FrameworkSettings
    {
        private readonly ActFramework framework;

        internal FrameworkSettings(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>The stored settings; the connection string points at the .pad file's Server= and Database=.</summary>
        public IDictionary RetrieveEncrypted(string seed, string shared)
        {
            ActStore s = framework.Store;
            Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
            h[Act.Forms.DatabaseServerFormSettings.CONNECTION_STRING] =
                "Data Source=" + s.Server + ";Initial Catalog=" + s.Name + ";Integrated Security=False;Connect Timeout=5";
            return h;
        }
    }

    /// <summary>The kinds of record.</summary>
    public enum RecordType
    {
        Contact,
        Company,
        Group,
        Opportunity,
        Product,
        CustomEntity
    }

    internal static partial class RecordTypes
    {
        internal static RecordType Of(string table)
        {
            return Enum.TryParse(table, out RecordType t) ? t : RecordType.CustomEntity;
        }
    }

    /// <summary>Who may see a record.</summary>
    public enum AccessType
    {
        Public,
        Limited
    }

    public partial class ActException : Exception
    {
        public ActException(string message, Exception inner = null) : base(message, inner) { }
    }

    public partial class InvalidLogonException : ActException
    {
        public InvalidLogonException(string message) : base(message) { }
    }

    public partial class NotLoggedOnException : ActException
    {
        public NotLoggedOnException(string message) : base(message) { }
    }

    public partial class LockedDatabaseException : ActException
    {
        public LockedDatabaseException(string message) : base(message) { }
    }

    public partial class InvalidFieldException : ActException
    {
        public InvalidFieldException(string message) : base(message) { }
    }

    /// <summary>A condition a record must meet to be returned.</summary>
    public partial interface IFilterCriteria
    {
        bool Matches(MutableEntity entity);
    }

    /// <summary>Compares one field of a record with a value.</summary>
    public partial class ComparisonFilterCriteria : IFilterCriteria
    {
        public enum Operation
        {
            Equal
        }

        public PropertyDescriptor Property { get; }
        public Operation Op { get; }
        public object Value { get; }

        public ComparisonFilterCriteria(PropertyDescriptor property, Operation operation, object value)
        {
            Property = property;
            Op = operation;
            Value = value;
        }

        public bool Matches(MutableEntity entity)
        {
            object v = Property.GetValue(entity);
            switch (Op)
            {
                case Operation.Equal: return ValueCompare.Compare(v, Value) == 0;
            }
            return false;
        }
    }

    /// <summary>Compares field values as the database would: numbers and dates by value, text without case.</summary>
    internal static partial class ValueCompare
    {
        internal static string Text(object v) => v == null ? "" : Convert.ToString(v, System.Globalization.CultureInfo.CurrentCulture);

        internal static int Compare(object a, object b)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull || Text(b).Length == 0 ? 0 : -1;
            if (b == null || b is DBNull) return Text(a).Length == 0 ? 0 : 1;
            try
            {
                if (a is DateTime da) return da.CompareTo(b is DateTime db ? db : DateTime.Parse(Text(b)));
                if (a is decimal || a is int || a is double || a is long || a is float || a is short)
                    return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b is string ? decimal.Parse((string)b) : b));
                if (a is bool ba) return ba.CompareTo(b is bool bb ? bb : bool.Parse(Text(b)));
                if (a is Guid ga) return ga.CompareTo(b is Guid gb ? gb : new Guid(Text(b)));
            }
            catch (FormatException) { }
            catch (InvalidCastException) { }
            return string.Compare(Text(a).Trim(), Text(b).Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>A read-only list of SDK objects (templates, pick lists, field definitions).</summary>
    public partial class ItemCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        internal ItemCollection(IEnumerable<T> items)
        {
            this.items = items.ToList();
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A list of records with a count, an indexer and enumeration.</summary>
    public abstract partial class DataList : IEnumerable
    {
        public abstract int Count { get; }
        public abstract IEnumerator GetEnumerator();
    }

    /// <summary>A list of records of one type.</summary>
    public partial class EntityList<T> : DataList where T : MutableEntity
    {
        internal readonly List<T> items;

        internal EntityList(IEnumerable<T> items)
        {
            this.items = items.ToList();
        }

        public override int Count => items.Count;
        public T this[int index] => items[index];
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        public T[] ToArray() => items.ToArray();
    }
}

namespace Act.Forms
{
    /// <summary>The keys of the database server settings.</summary>
    public static partial class DatabaseServerFormSettings
    {
        public const string CONNECTION_STRING = "ConnectionString";
    }
}
