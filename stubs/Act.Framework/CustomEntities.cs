// Stand-in for the CRM's SDK (Act.Framework.CustomEntities): custom tables (sub-entities of a
// parent record type) with their own fields and records, over the generic record base.
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.Database;
using Act.Framework.MutableEntities;

namespace Act.Framework.CustomEntities
{
    /// <summary>The record type a custom table hangs off.</summary>
    public enum ParentEntity
    {
        CustomNote
    }

    /// <summary>What a custom record's constructor is given by its manager.</summary>
    public sealed partial class CustomSubEntityInitializationState
    {
        internal CustomSubEntityInitializationState(MutableEntityManager manager)
        {
            Manager = manager;
        }

        internal MutableEntityManager Manager { get; }
    }

    /// <summary>A record of a custom table.</summary>
    public abstract partial class CustomSubEntity : MutableEntity
    {
        protected CustomSubEntity(CustomSubEntityInitializationState state)
        {
            if (state?.Manager != null) Load(state.Manager.Table, state.Manager, ID, null);
        }

        public FieldCollection CustomSubEntityFields => Fields;

        /// <summary>The parent record this one belongs to.</summary>
        public Guid ParentID
        {
            get => Get("__Parent") is Guid g ? g : Guid.Empty;
            set => Set("__Parent", value);
        }
    }

    /// <summary>Describes a custom table.</summary>
    public partial class CustomEntityDescriptor
    {
        internal CustomEntityDescriptor(string name)
        {
            Name = name;
        }

        public string Name { get; }
        internal string TableName => "CUSTOM_" + Name;
    }

    public partial class CustomEntityList<T> : EntityList<T> where T : MutableEntity
    {
        internal CustomEntityList(IEnumerable<T> items) : base(items) { }
    }

    /// <summary>The manager of one custom table's records.</summary>
    public partial class CustomEntityManager<T> : MutableEntityManager where T : CustomSubEntity
    {
        internal CustomEntityManager(ActFramework framework, string tableName) : base(framework, tableName) { }

        internal override MutableEntity NewEntity() => (T)Activator.CreateInstance(typeof(T), new CustomSubEntityInitializationState(this));

        public T CreateCustomEntity() => CreateEntity<T>();

        public MutableEntityFieldDescriptor[] GetCustomEntityFieldDescriptors() => GetMutableEntityFieldDescriptors();

        public CustomEntityList<T> GetCustomEntities(Act.Shared.Collections.SortCriteria[] sort) => new CustomEntityList<T>(FetchAll<T>());

        public CustomEntityList<T> GetCustomEntitiesByID(Act.Shared.Collections.SortCriteria[] sort, Guid[] ids) => new CustomEntityList<T>(FetchByID<T>(ids));
    }

    /// <summary>The manager of a custom table that belongs to a parent record type.</summary>
    public partial class CustomSubEntityManager<T> : CustomEntityManager<T> where T : CustomSubEntity
    {
        internal CustomSubEntityManager(ActFramework framework, string tableName) : base(framework, tableName) { }
    }

    /// <summary>The custom tables of a database (ActFramework.CustomEntities).</summary>
    public partial class CustomEntityManagers
    {
        private readonly ActFramework framework;

        internal CustomEntityManagers(ActFramework framework)
        {
            this.framework = framework;
        }

        public CustomEntityDescriptor[] GetCustomEntityDescriptors()
        {
            lock (framework.Store.Sync) return framework.Store.CustomTables.ToArray();
        }

        /// <summary>The custom table of that name, or null.</summary>
        public CustomEntityDescriptor GetCustomEntityDescriptor(string name) =>
            GetCustomEntityDescriptors().FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Creates a custom table; the database must be locked.</summary>
        public CustomEntityDescriptor CreateCustomSubEntity(string name, string displayName, ParentEntity parent, bool isPrivate)
        {
            ActStore store = framework.Store;
            if (store.Lock == null || store.LockOwner != framework)
                throw new LockedDatabaseException("The database must be locked to create a custom table.");
            if (GetCustomEntityDescriptor(name) != null)
                throw new ActException("A custom table named \"" + name + "\" already exists.");
            CustomEntityDescriptor d = new CustomEntityDescriptor(name);
            lock (store.Sync) store.CustomTables.Add(d);
            store.Table(d.TableName);
            return d;
        }

        public CustomSubEntityManager<T> GetSubEntityManager<T>(CustomEntityDescriptor descriptor) where T : CustomSubEntity
        {
            if (descriptor == null) throw new ArgumentNullException(nameof(descriptor));
            return new CustomSubEntityManager<T>(framework, descriptor.TableName);
        }
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly List<CustomEntities.CustomEntityDescriptor> CustomTables = new List<CustomEntities.CustomEntityDescriptor>();
    }
}

namespace Act.Framework.Database
{
    public partial class FieldDescriptor
    {
        internal string customTable;

        /// <summary>A field of a custom table.</summary>
        public FieldDescriptor(string name, string displayName, Act.Framework.CustomEntities.CustomEntityDescriptor customTable, FieldDataType dataType)
            : this(name, RecordType.CustomEntity, dataType)
        {
            DisplayName = displayName;
            this.customTable = customTable?.TableName;
        }
    }
}
