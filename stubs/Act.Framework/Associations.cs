// Stand-in for the CRM's SDK (Act.Framework.Associations): relationships between two records
// with a role, a role group and details.
using System;
using System.Collections.Generic;
using Act.Framework.MutableEntities;

namespace Act.Framework.Associations
{
    public enum StandardField
    {
        RelationshipRole,
        RelationshipRoleGroup,
        Details
    }

    public partial class Association
    {
        private readonly ActStore store;

        internal Association(ActStore store, Guid first, Guid second)
        {
            this.store = store;
            FirstID = first;
            SecondID = second;
        }

        public Guid FirstID { get; }
        public Guid SecondID { get; }
        public FieldCollection Fields { get; } = new FieldCollection();

        public void Update()
        {
            lock (store.Sync)
                if (!store.AssociationList.Contains(this)) store.AssociationList.Add(this);
        }

        public partial class FieldCollection
        {
            private readonly Dictionary<StandardField, object> values = new Dictionary<StandardField, object>();

            public object this[StandardField field]
            {
                get => values.TryGetValue(field, out object v) ? v : null;
                set => values[field] = value;
            }
        }
    }

    public partial class AssociationManager
    {
        private readonly ActStore store;

        internal AssociationManager(ActStore store)
        {
            this.store = store;
        }

        public Association CreateAssociation(MutableEntity first, MutableEntity second)
        {
            if (first == null || second == null) throw new ArgumentNullException(first == null ? nameof(first) : nameof(second));
            if (first.ID == second.ID) throw new ActException("A record cannot be associated with itself.");
            return new Association(store, first.ID, second.ID);
        }

        public Association[] GetAssociations(Guid recordId)
        {
            lock (store.Sync) return store.AssociationList.FindAll(a => a.FirstID == recordId || a.SecondID == recordId).ToArray();
        }
    }

    /// <summary>Hands out the manager for associations between two kinds of record (ActFramework.Associations).</summary>
    public partial class AssociationManagers
    {
        private readonly ActFramework framework;

        internal AssociationManagers(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Both records are ignored in this stub: every manager works on the one store-wide
        /// association list, so GetAssociations returns a record's associations of every kind.
        /// </summary>
        public AssociationManager GetAssociationManager(MutableEntity first, MutableEntity second) => new AssociationManager(framework.Store);
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly List<Associations.Association> AssociationList = new List<Associations.Association>();
    }
}
