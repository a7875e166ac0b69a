// Stand-in for the CRM's SDK (Act.Shared.Collections): the sort order of record lists.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Act.Framework;
using Act.Framework.MutableEntities;

namespace Act.Shared.Collections
{
    /// <summary>Sorts a list by one field.</summary>
    public partial class SortCriteria
    {
        public PropertyDescriptor Property { get; }
        public ListSortDirection Direction { get; }

        public SortCriteria(PropertyDescriptor property, ListSortDirection direction)
        {
            Property = property;
            Direction = direction;
        }

        internal static IEnumerable<T> Apply<T>(IEnumerable<T> rows, SortCriteria[] sort) where T : MutableEntity
        {
            if (sort == null || sort.Length == 0 || sort.All(s => s == null)) return rows;
            IOrderedEnumerable<T> ordered = null;
            foreach (SortCriteria s in sort.Where(s => s != null))
            {
                Comparer<object> cmp = Comparer<object>.Create(ValueCompare.Compare);
                Func<T, object> key = e => s.Property.GetValue(e);
                if (ordered == null)
                    ordered = s.Direction == ListSortDirection.Ascending ? rows.OrderBy(key, cmp) : rows.OrderByDescending(key, cmp);
                else
                    ordered = s.Direction == ListSortDirection.Ascending ? ordered.ThenBy(key, cmp) : ordered.ThenByDescending(key, cmp);
            }
            return ordered;
        }
    }
}
