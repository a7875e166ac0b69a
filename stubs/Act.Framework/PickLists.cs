// Stand-in for the CRM's SDK (Act.Framework.PickLists): pick lists with their items, and their
// binding to fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.MutableEntities;

namespace Act.Framework.PickLists
{
    public enum PickListType
    {
        Database,
        Number,
        NonBindable,
        NameParser
    }

    public partial class PickListItem
    {
        /// <summary>
        /// The description argument is dropped, so an item here keeps only its value, unlike Act!,
        /// whose pick list items also carry a description.
        /// </summary>
        public PickListItem(string value, string description)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    /// <summary>The items of a pick list; a value may appear only once.</summary>
    public partial class PickListItemCollection : IEnumerable
    {
        private readonly List<PickListItem> items = new List<PickListItem>();

        public void Add(PickListItem item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (string.IsNullOrEmpty(item.Value)) throw new ArgumentException("A pick list item needs a value.");
            if (items.Any(i => string.Equals(i.Value, item.Value, StringComparison.OrdinalIgnoreCase)))
                throw new ActException("The pick list already has the item \"" + item.Value + "\".");
            items.Add(item);
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class PickList
    {
        internal PickList(PickListType type, string name)
        {
            Type = type;
            Name = name;
        }

        public Guid ID { get; } = Guid.NewGuid();
        public PickListType Type { get; }
        public string Name { get; set; }
        public PickListItemCollection Items { get; } = new PickListItemCollection();
    }

    public partial class PickListCollection : ItemCollection<PickList>
    {
        internal PickListCollection(IEnumerable<PickList> items) : base(items) { }
    }

    /// <summary>Binds a pick list to a field (FieldDescriptor.Attributes[FieldProperty.PickList]).</summary>
    public partial class PickListAttribute : Attribute
    {
        public PickListAttribute(PickList pickList, bool allowEditing, bool limitToList, bool addNewItems, bool removeItems)
        {
            PickList = pickList;
        }

        public PickList PickList { get; }
    }

    public partial class PickListManager
    {
        private readonly ActFramework framework;

        internal PickListManager(ActFramework framework)
        {
            this.framework = framework;
        }

        private PickList[] All(Func<PickList, bool> which)
        {
            lock (framework.Store.Sync) return framework.Store.PickLists.Where(which).ToArray();
        }

        /// <summary>The pick lists that fields can be bound to.</summary>
        public PickListCollection GetPickLists() => new PickListCollection(All(p => p.Type == PickListType.Database || p.Type == PickListType.Number));
        public PickListCollection GetNonBindablePickLists() => new PickListCollection(All(p => p.Type == PickListType.NonBindable));
        public PickListCollection GetNameParserLists() => new PickListCollection(All(p => p.Type == PickListType.NameParser));

        /// <summary>A new pick list, stored by UpdatePickList.</summary>
        public PickList CreatePickList(PickListType type, string name, string description)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A pick list needs a name.");
            return new PickList(type, name);
        }

        public void UpdatePickList(PickList pickList)
        {
            if (pickList == null) throw new ArgumentNullException(nameof(pickList));
            lock (framework.Store.Sync)
            {
                List<PickList> lists = framework.Store.PickLists;
                if (lists.Contains(pickList)) return;
                if (lists.Any(p => string.Equals(p.Name, pickList.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ActException("A pick list named \"" + pickList.Name + "\" already exists.");
                lists.Add(pickList);
            }
        }

        /// <summary>The pick list bound to a field, or null.</summary>
        public PickList GetPickList(MutableEntityFieldDescriptor field)
        {
            string name = field?.def.PickListName;
            return name == null ? null : All(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly List<PickLists.PickList> PickLists = new List<PickLists.PickList>
        {
            new PickLists.PickList(Act.Framework.PickLists.PickListType.NameParser, "Salutations"),
            new PickLists.PickList(Act.Framework.PickLists.PickListType.NameParser, "Suffixes")
        };
    }
}
