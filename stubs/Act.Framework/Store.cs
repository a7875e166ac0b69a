// Stand-in for the CRM's SDK (Act.Framework): the in-memory database behind it. One database per
// .pad path lives for the life of the process; each record type has a table of rows (field values
// keyed by the field's canonical name) and its field definitions.
using System;
using System.Collections.Generic;
using System.IO;
using Act.Framework.Database;
using Act.Framework.MutableEntities;

namespace Act.Framework
{
    /// <summary>One CRM database, opened from a .pad file of Key=Value lines.</summary>
    internal sealed partial class ActStore
    {
        private static readonly Dictionary<string, ActStore> databases = new Dictionary<string, ActStore>(StringComparer.OrdinalIgnoreCase);

        internal readonly string PadPath;
        internal readonly Dictionary<string, string> PadValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, ActTable> Tables = new Dictionary<string, ActTable>(StringComparer.OrdinalIgnoreCase);
        internal readonly object Sync = new object();

        private ActStore(string padPath)
        {
            PadPath = padPath;
        }

        internal string Server => PadValues.TryGetValue("Server", out string s) ? s : "";
        internal string Name => PadValues.TryGetValue("Database", out string s) && s.Length > 0 ? s : Path.GetFileNameWithoutExtension(PadPath);

        /// <summary>Opens (or returns the open) database of a .pad file; a missing file fails like a failed logon.</summary>
        internal static ActStore Open(string padPath)
        {
            if (string.IsNullOrEmpty(padPath) || !File.Exists(padPath))
                throw new InvalidLogonException("The database " + padPath + " could not be opened.");
            string full = Path.GetFullPath(padPath);
            lock (databases)
            {
                if (!databases.TryGetValue(full, out ActStore store))
                {
                    store = new ActStore(full);
                    databases.Add(full, store);
                }
                store.ReadPad();
                return store;
            }
        }

        private void ReadPad()
        {
            foreach (string line in File.ReadAllLines(PadPath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    PadValues[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        /// <summary>The table of a record type, created with its standard fields on first use.</summary>
        internal ActTable Table(string name)
        {
            lock (Sync)
            {
                if (!Tables.TryGetValue(name, out ActTable table))
                {
                    table = new ActTable(this, name);
                    StandardFields.AddTo(table);
                    Tables.Add(name, table);
                }
                return table;
            }
        }
    }

    /// <summary>The rows and field definitions of one record type.</summary>
    internal sealed partial class ActTable
    {
        internal readonly ActStore Store;
        internal readonly string Name;
        internal readonly List<FieldDef> Fields = new List<FieldDef>();
        internal readonly Dictionary<Guid, Dictionary<string, object>> Rows = new Dictionary<Guid, Dictionary<string, object>>();
        internal readonly List<Guid> Order = new List<Guid>();

        internal ActTable(ActStore store, string name)
        {
            Store = store;
            Name = name;
        }

        /// <summary>SQL-like table name: TBL_ plus the record type in capitals.</summary>
        internal string SqlName => "TBL_" + Name.ToUpperInvariant();

        internal FieldDef AddField(string name, FieldDataType type, int length = 0)
        {
            FieldDef def = new FieldDef(this, name, type, length);
            Fields.Add(def);
            return def;
        }

        /// <summary>Finds a field by the name kind given; null when none has that name.</summary>
        internal FieldDef Find(string name, FieldNameType nameType)
        {
            if (name == null) return null;
            foreach (FieldDef f in Fields)
                if (string.Equals(f.NameOf(nameType), name, StringComparison.OrdinalIgnoreCase))
                    return f;
            return null;
        }

        internal void StoreRow(Guid id, Dictionary<string, object> values)
        {
            lock (Store.Sync)
            {
                if (!Rows.ContainsKey(id)) Order.Add(id);
                Rows[id] = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
            }
        }

        internal IEnumerable<Guid> Ids()
        {
            lock (Store.Sync) return Order.ToArray();
        }
    }

    /// <summary>One field of a record type: its names, data type and size.</summary>
    internal sealed partial class FieldDef
    {
        internal readonly ActTable Table;
        internal readonly Guid ID = Guid.NewGuid();
        internal string Name;
        internal string Alias;
        internal string DisplayName;
        internal string ColumnName;
        internal string TableName;
        internal FieldDataType DataType;
        internal int Length;
        internal int PrecisionLeft;
        internal int PrecisionRight;
        internal bool IsReadOnly;
        internal object DefaultValue;
        /// <summary>The address or phone type this column belongs to (Guid.Empty for a plain field).</summary>
        internal Guid AssociatedValue = Guid.Empty;
        internal string PickListName;

        internal FieldDef(ActTable table, string name, FieldDataType type, int length)
        {
            Table = table;
            Name = name;
            Alias = name;
            DisplayName = name;
            ColumnName = name.Replace(" ", "").ToUpperInvariant();
            TableName = table.SqlName;
            DataType = type;
            Length = length;
        }

        internal string NameOf(FieldNameType nameType)
        {
            switch (nameType)
            {
                case FieldNameType.Alias: return Alias;
                case FieldNameType.DisplayName: return DisplayName;
                case FieldNameType.RawType: return ColumnName;
                default: return Name;
            }
        }
    }
}
