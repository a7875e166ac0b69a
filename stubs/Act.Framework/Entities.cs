// Stand-in for the CRM's SDK (Act.Framework): the generic record base, its field collection, field
// descriptors and the manager base that every record type (contacts, companies, groups,
// opportunities, products, custom tables ...) shares.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Act.Framework.Database;
using Act.Framework.MutableEntities;

namespace Act.Framework.Entities
{
    /// <summary>A record with an ID.</summary>
    public abstract partial class Entity
    {
        public Guid ID { get; internal set; } = Guid.NewGuid();

        public override string ToString() => GetType().Name + " " + ID.ToString("B");
    }
}

namespace Act.Framework.MutableEntities
{
    /// <summary>How a field is named in a lookup: by alias, display name or database name.</summary>
    public enum FieldNameType
    {
        Alias,
        DisplayName,
        InternalName,
        RawType,
        UniqueName,
        Logical
    }

    /// <summary>A record whose fields can be read, written and stored with Update.</summary>
    public abstract partial class MutableEntity : Act.Framework.Entities.Entity, Act.Framework.ComponentModel.ISupportDataExchangeEntity
    {
        internal ActTable table;
        internal MutableEntityManager manager;
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private FieldCollection fields;

        public FieldCollection Fields => fields ?? (fields = new FieldCollection(this));

        /// <summary>Whether the record has been stored at least once.</summary>
        public bool IsNew => table == null || !table.Rows.ContainsKey(ID);

        public AccessType AccessType
        {
            get => values.TryGetValue("__AccessType", out object v) ? (AccessType)v : AccessType.Public;
            set => values["__AccessType"] = value;
        }

        public DateTime Created => values.TryGetValue("__Created", out object v) ? (DateTime)v : DateTime.MinValue;

        public void SetCreateDate(DateTime date) => values["__Created"] = date;
        public void SetEditDate(DateTime date) => values["__Edited"] = date;

        /// <summary>Stores the record in its table.</summary>
        public virtual void Update()
        {
            if (table == null) throw new InvalidOperationException("The record belongs to no database.");
            if (!values.ContainsKey("__Created")) values["__Created"] = DateTime.Now;
            if (!values.ContainsKey("__Edited") || IsNew) values["__Edited"] = DateTime.Now;
            table.StoreRow(ID, values);
        }

        internal object Get(string canonical) => values.TryGetValue(canonical, out object v) ? v : null;
        internal string GetText(string canonical) => Get(canonical)?.ToString() ?? "";
        internal void Set(string canonical, object value) => values[canonical] = value;

        internal void Load(ActTable t, MutableEntityManager m, Guid id, Dictionary<string, object> row)
        {
            table = t;
            manager = m;
            ID = id;
            values.Clear();
            if (row != null)
                foreach (KeyValuePair<string, object> kv in row) values[kv.Key] = kv.Value;
        }

        /// <summary>The fields of a record, read and written by canonical name or by a name kind.</summary>
        public partial class FieldCollection
        {
            private readonly MutableEntity owner;

            internal FieldCollection(MutableEntity owner)
            {
                this.owner = owner;
            }

            public object this[string name, FieldNameType nameType]
            {
                get => owner.Get(Resolve(name, nameType).Name);
                set => Write(Resolve(name, nameType), value);
            }

            public object this[MutableEntityFieldDescriptor descriptor]
            {
                get => owner.Get(descriptor.def.Name);
                set => Write(descriptor.def, value);
            }

            private FieldDef Resolve(string name, FieldNameType nameType)
            {
                FieldDef def = owner.table?.Find(name, nameType);
                if (def == null) throw new InvalidFieldException("Field \"" + name + "\" is not a field of this " + (owner.table?.Name ?? "record") + ".");
                return def;
            }

            private void Write(FieldDef def, object value)
            {
                if (def.IsReadOnly) throw new ReadOnlyFieldException("The field " + def.DisplayName + " is read-only.");
                owner.values[def.Name] = Convert(def, value);
            }

            /// <summary>Converts a value to the field's data type, as the database column would hold it.</summary>
            internal static object Convert(FieldDef def, object value)
            {
                if (value == null || value is DBNull) return null;
                string text = value as string;
                try
                {
                    switch (def.DataType)
                    {
                        case FieldDataType.Date:
                        case FieldDataType.DateTime:
                        case FieldDataType.Time:
                        case FieldDataType.AnnualEvent:
                            if (value is DateTime) return value;
                            if (text != null && text.Trim().Length == 0) return null;
                            return DateTime.Parse(System.Convert.ToString(value, CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
                        case FieldDataType.Number:
                        case FieldDataType.Decimal:
                        case FieldDataType.Currency:
                        case FieldDataType.Numeric:
                            if (text != null && text.Trim().Length == 0) return null;
                            return System.Convert.ToDecimal(value, CultureInfo.CurrentCulture);
                        case FieldDataType.Integer:
                        case FieldDataType.Autoincrement:
                            if (text != null && text.Trim().Length == 0) return null;
                            return System.Convert.ToInt32(value, CultureInfo.CurrentCulture);
                        case FieldDataType.YesNo:
                        case FieldDataType.Logical:
                            if (value is bool) return value;
                            if (text != null && text.Trim().Length == 0) return null;
                            string t = System.Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
                            if (t == "1" || t.Equals("yes", StringComparison.OrdinalIgnoreCase)) return true;
                            if (t == "0" || t.Equals("no", StringComparison.OrdinalIgnoreCase)) return false;
                            return bool.Parse(t);
                        case FieldDataType.Picture:
                            return value;
                        default:
                            string s = value is string ? (string)value : System.Convert.ToString(value, CultureInfo.CurrentCulture);
                            if (def.Length > 0 && s.Length > def.Length)
                                throw new FieldSizeException("The value is longer than the " + def.Length + " characters of " + def.DisplayName + ".");
                            return s;
                    }
                }
                catch (FormatException e) { throw new InvalidTypeException("\"" + value + "\" is not a valid " + def.DataType + " for " + def.DisplayName + ".", e); }
                catch (InvalidCastException e) { throw new InvalidTypeException("\"" + value + "\" is not a valid " + def.DataType + " for " + def.DisplayName + ".", e); }
                catch (OverflowException e) { throw new InvalidTypeException("\"" + value + "\" is out of range for " + def.DisplayName + ".", e); }
            }

            public partial class InvalidTypeException : ActException
            {
                public InvalidTypeException(string message, Exception inner = null) : base(message, inner) { }
            }

            public partial class ReadOnlyFieldException : ActException
            {
                public ReadOnlyFieldException(string message) : base(message) { }
            }

            public partial class FieldSizeException : ActException
            {
                public FieldSizeException(string message) : base(message) { }
            }
        }
    }

    /// <summary>Describes one field of a record type.</summary>
    public partial class MutableEntityFieldDescriptor : Act.Framework.ComponentModel.DBFieldDescriptor
    {
        /// <summary>Where the column lives and which address or phone type it belongs to.</summary>
        internal sealed partial class ColumnData
        {
            internal Guid _columnID;
            internal Guid _associatedColumnValue;
            internal string _tableName;
            internal string _columnName;
        }

        // Not private: read by name through the descriptor's own (derived) type.
        internal readonly ColumnData _s;

        internal MutableEntityFieldDescriptor(FieldDef def) : base(def)
        {
            _s = new ColumnData
            {
                _columnID = def.ID,
                _associatedColumnValue = def.AssociatedValue,
                _tableName = def.TableName,
                _columnName = def.ColumnName
            };
        }

        public string Alias => def.Alias;
        public override string DisplayName => def.DisplayName;

        internal static T[] Wrap<T>(ActTable table, Func<FieldDef, T> make) => table.Fields.ToArray().Select(make).ToArray();
    }

    /// <summary>The manager every record type shares: creation, lookups by ID and filter, descriptors.</summary>
    public abstract partial class MutableEntityManager
    {
        internal readonly ActFramework framework;
        internal readonly string tableName;

        internal MutableEntityManager(ActFramework framework, string tableName)
        {
            this.framework = framework;
            this.tableName = tableName;
        }

        internal ActTable Table => framework.Store.Table(tableName);

        public MutableEntityFieldDescriptor[] GetMutableEntityFieldDescriptors() =>
            MutableEntityFieldDescriptor.Wrap(Table, d => (MutableEntityFieldDescriptor)MakeDescriptor(d));

        public MutableEntityFieldDescriptor GetMutableEntityFieldDescriptor(string name, FieldNameType nameType)
        {
            FieldDef def = Table.Find(name, nameType);
            return def == null ? null : (MutableEntityFieldDescriptor)MakeDescriptor(def);
        }

        /// <summary>Who can be given access to records of limited access: every user and team.</summary>
        public Accessor[] GetAccessors()
        {
            List<Accessor> list = new List<Accessor>();
            foreach (Act.Framework.Users.User u in framework.Users.Users)
                list.Add(new Accessor(u.ID, null));
            foreach (Act.Framework.Teams.Team t in framework.Teams.Teams)
                list.Add(new Accessor(t.ID, t.ID));
            return list.ToArray();
        }

        internal virtual MutableEntityFieldDescriptor MakeDescriptor(FieldDef def) => new MutableEntityFieldDescriptor(def);

        internal abstract MutableEntity NewEntity();

        internal T CreateEntity<T>() where T : MutableEntity
        {
            T e = (T)NewEntity();
            e.Load(Table, this, Guid.NewGuid(), null);
            foreach (FieldDef def in Table.Fields)
                if (def.DefaultValue != null) e.values[def.Name] = def.DefaultValue;
            return e;
        }

        internal T Fetch<T>(Guid id) where T : MutableEntity
        {
            ActTable table = Table;
            Dictionary<string, object> row;
            lock (table.Store.Sync)
                if (!table.Rows.TryGetValue(id, out row)) return null;
            T e = (T)NewEntity();
            e.Load(table, this, id, row);
            return e;
        }

        internal List<T> FetchAll<T>() where T : MutableEntity => Table.Ids().Select(Fetch<T>).Where(e => e != null).ToList();

        internal List<T> FetchByID<T>(IEnumerable<Guid> ids) where T : MutableEntity =>
            (ids ?? Enumerable.Empty<Guid>()).Select(Fetch<T>).Where(e => e != null).ToList();

        internal List<T> Select<T>(IFilterCriteria[] filters) where T : MutableEntity
        {
            IEnumerable<T> rows = FetchAll<T>();
            if (filters != null)
                rows = rows.Where(e => filters.All(f => f == null || f.Matches(e)));
            return rows.ToList();
        }
    }

    /// <summary>A manager of one record type T.</summary>
    public abstract partial class MutableEntityManager<T> : MutableEntityManager where T : MutableEntity, new()
    {
        internal MutableEntityManager(ActFramework framework, string tableName) : base(framework, tableName) { }

        internal override MutableEntity NewEntity() => new T();
    }

    /// <summary>One entry of a record's access list.</summary>
    public partial class Accessor
    {
        private readonly Guid? entityInstanceIdentifier;
        private readonly Guid? groupId;

        internal Accessor(Guid? entity, Guid? group)
        {
            entityInstanceIdentifier = entity;
            groupId = group;
        }
    }
}

namespace Act.Framework.ComponentModel
{
    /// <summary>Lets an importer set the create and edit dates of a record.</summary>
    public partial interface ISupportDataExchangeEntity
    {
        void SetCreateDate(DateTime date);
        void SetEditDate(DateTime date);
    }

    /// <summary>A field descriptor that knows its table and column: a PropertyDescriptor over records.</summary>
    public partial class DBFieldDescriptor : PropertyDescriptor
    {
        internal readonly FieldDef def;

        internal DBFieldDescriptor(FieldDef def) : base(def.Name, null)
        {
            this.def = def;
        }

        public string TableName => def.TableName;
        public string ColumnName => def.ColumnName;
        public FieldDataType ACTFieldType => def.DataType;

        public override Type ComponentType => typeof(MutableEntity);
        public override bool IsReadOnly => def.IsReadOnly;
        public override Type PropertyType
        {
            get
            {
                switch (def.DataType)
                {
                    case FieldDataType.Date:
                    case FieldDataType.DateTime:
                    case FieldDataType.Time:
                    case FieldDataType.AnnualEvent: return typeof(DateTime);
                    case FieldDataType.Number:
                    case FieldDataType.Decimal:
                    case FieldDataType.Currency:
                    case FieldDataType.Numeric: return typeof(decimal);
                    case FieldDataType.Integer:
                    case FieldDataType.Autoincrement: return typeof(int);
                    case FieldDataType.YesNo:
                    case FieldDataType.Logical: return typeof(bool);
                    case FieldDataType.Picture: return typeof(object);
                    default: return typeof(string);
                }
            }
        }

        public override bool CanResetValue(object component) => !IsReadOnly;
        public override object GetValue(object component) => ((MutableEntity)component).Get(def.Name);
        public override void ResetValue(object component) => ((MutableEntity)component).Set(def.Name, null);
        public override void SetValue(object component, object value) => ((MutableEntity)component).Fields[(MutableEntityFieldDescriptor)this] = value;
        public override bool ShouldSerializeValue(object component) => false;
    }
}
