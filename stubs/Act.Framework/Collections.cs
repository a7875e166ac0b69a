// Stand-in for the CRM's SDK (Act.Shared.Collections): the sort order of record lists.
namespace Act.Shared.Collections
{
    /// <summary>A sort order; none is ever built here, so record lists keep their stored order.</summary>
    public partial class SortCriteria
    {
    }
}
