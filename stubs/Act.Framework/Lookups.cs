// Stand-in for the CRM's SDK (Act.Framework.Lookups): lookup criteria (column, operator, values,
// brackets, logical joins) evaluated against the records of the in-memory database.
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Shared.Collections;

namespace Act.Framework.Lookups
{
    /// <summary>How a criterion joins the next one; End closes the list. Values match the codes "1" and "2".</summary>
    public enum LogicalOperator
    {
        End = 0,
        And = 1,
        Or = 2
    }

    /// <summary>Comparison operators; the values are the codes a saved query uses.</summary>
    public enum OperatorEnum
    {
        EqualTo = 0,
        NotEqualTo = 1,
        LessThan = 2,
        LessThanEqualTo = 3,
        GreaterThan = 4,
        GreaterThanEqualTo = 5,
        Contains = 6,
        NotContains = 7,
        StartsWith = 8,
        NotStartsWith = 9,
        EndsWith = 10,
        NotEndsWith = 11,
        Like = 12,
        NotLike = 13,
        BeginsWith = 14,
        NotBeginsWith = 15,
        OpenLPRBracket = 16,
        CloseLPRBracket = 17,
        OpenRPRBracket = 18,
        CloseRPRBracket = 19,
        AND2 = 100,
        OR2 = 101
    }

    /// <summary>Special values a criterion can compare with.</summary>
    public enum ValueEnum
    {
        Empty = 0,
        NotEmpty = 1,
        Today = 2,
        CurrentUser = 3,
        MyRecords = 4,
        Any = 100
    }

    /// <summary>A field that lookups can test.</summary>
    public partial class CriteriaColumn
    {
        internal CriteriaColumn(MutableEntityFieldDescriptor descriptor)
        {
            FieldDescriptor = descriptor;
        }

        public MutableEntityFieldDescriptor FieldDescriptor { get; }
        public override string ToString() => FieldDescriptor.TableName + "." + FieldDescriptor.ColumnName;
    }

    /// <summary>One line of a lookup: brackets, column, operator, values and the join to the next line.</summary>
    public partial class Criteria
    {
        public Criteria(LogicalOperator logicalOperator, byte leftParen, byte rightParen, CriteriaColumn column, OperatorEnum op, object value)
            : this(logicalOperator, leftParen, rightParen, column, op, value, null) { }

        public Criteria(LogicalOperator logicalOperator, byte leftParen, byte rightParen, CriteriaColumn column, OperatorEnum op, object value, object value2)
        {
            LogicalOperator = logicalOperator;
            LeftParen = leftParen;
            RightParen = rightParen;
            CriteriaColumn = column;
            Operator = op;
            Value = value;
        }

        public LogicalOperator LogicalOperator { get; set; }
        public byte LeftParen { get; set; }
        public byte RightParen { get; set; }
        public CriteriaColumn CriteriaColumn { get; set; }
        public OperatorEnum Operator { get; set; }
        public object Value { get; set; }

        /// <summary>Tests this line alone against a record.</summary>
        internal bool Test(MutableEntity entity, ActFramework framework)
        {
            object v = CriteriaColumn?.FieldDescriptor.GetValue(entity);
            string text = ValueCompare.Text(v);
            object value = Value;
            if (value is ValueEnum special)
            {
                switch (special)
                {
                    case ValueEnum.Empty: return Negated(text.Trim().Length == 0);
                    case ValueEnum.NotEmpty: return Negated(text.Trim().Length > 0);
                    case ValueEnum.Today: value = DateTime.Today; break;
                    case ValueEnum.CurrentUser: value = framework?.CurrentUser?.DisplayName; break;
                    case ValueEnum.MyRecords: return Negated(entity.Get("__Owner") is Guid g && framework?.CurrentUser != null && g == framework.CurrentUser.ID);
                    default: return true;
                }
            }
            string other = ValueCompare.Text(value);
            if (v is DateTime d && value is DateTime day && Operator == OperatorEnum.EqualTo)
                return d.Date == day.Date;
            switch (Operator)
            {
                case OperatorEnum.EqualTo: return ValueCompare.Compare(v, value) == 0;
                case OperatorEnum.NotEqualTo: return ValueCompare.Compare(v, value) != 0;
                case OperatorEnum.LessThan: return ValueCompare.Compare(v, value) < 0;
                case OperatorEnum.LessThanEqualTo: return ValueCompare.Compare(v, value) <= 0;
                case OperatorEnum.GreaterThan: return ValueCompare.Compare(v, value) > 0;
                case OperatorEnum.GreaterThanEqualTo: return ValueCompare.Compare(v, value) >= 0;
                case OperatorEnum.Contains: return text.IndexOf(other, StringComparison.OrdinalIgnoreCase) >= 0;
                case OperatorEnum.NotContains: return text.IndexOf(other, StringComparison.OrdinalIgnoreCase) < 0;
                case OperatorEnum.StartsWith:
                case OperatorEnum.BeginsWith: return text.StartsWith(other, StringComparison.OrdinalIgnoreCase);
                case OperatorEnum.NotStartsWith:
                case OperatorEnum.NotBeginsWith: return !text.StartsWith(other, StringComparison.OrdinalIgnoreCase);
                case OperatorEnum.EndsWith: return text.EndsWith(other, StringComparison.OrdinalIgnoreCase);
                case OperatorEnum.NotEndsWith: return !text.EndsWith(other, StringComparison.OrdinalIgnoreCase);
                case OperatorEnum.Like: return Like(text, other);
                case OperatorEnum.NotLike: return !Like(text, other);
                default: return true;
            }

            bool Negated(bool b) => Operator == OperatorEnum.NotEqualTo ? !b : b;
        }

        /// <summary>SQL LIKE: % any run, _ one character.</summary>
        private static bool Like(string text, string pattern)
        {
            string regex = "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
            return System.Text.RegularExpressions.Regex.IsMatch(text, regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        }

        /// <summary>Evaluates a list of criteria with their brackets; AND binds tighter than OR.</summary>
        internal static bool Evaluate(Criteria[] criteria, MutableEntity entity, ActFramework framework)
        {
            if (criteria == null || criteria.Length == 0) return true;
            List<object> tokens = new List<object>();
            for (int i = 0; i < criteria.Length; i++)
            {
                Criteria c = criteria[i];
                if (c == null) continue;
                for (int p = 0; p < c.LeftParen; p++) tokens.Add("(");
                tokens.Add(c.Test(entity, framework));
                for (int p = 0; p < c.RightParen; p++) tokens.Add(")");
                if (i < criteria.Length - 1 && c.LogicalOperator != LogicalOperator.End)
                    tokens.Add(c.LogicalOperator);
                else if (i < criteria.Length - 1)
                    tokens.Add(LogicalOperator.And);
            }
            int pos = 0;
            return Or(tokens, ref pos);
        }

        private static bool Or(List<object> t, ref int pos)
        {
            bool result = And(t, ref pos);
            while (pos < t.Count && t[pos] is LogicalOperator op && op == LogicalOperator.Or)
            {
                pos++;
                bool right = And(t, ref pos);
                result = result || right;
            }
            return result;
        }

        private static bool And(List<object> t, ref int pos)
        {
            bool result = Primary(t, ref pos);
            while (pos < t.Count && t[pos] is LogicalOperator op && op == LogicalOperator.And)
            {
                pos++;
                bool right = Primary(t, ref pos);
                result = result && right;
            }
            return result;
        }

        private static bool Primary(List<object> t, ref int pos)
        {
            if (pos >= t.Count) return true;
            if ("(".Equals(t[pos]))
            {
                pos++;
                bool inner = Or(t, ref pos);
                if (pos < t.Count && ")".Equals(t[pos])) pos++;
                return inner;
            }
            object token = t[pos++];
            return token is bool b && b;
        }
    }

    /// <summary>The result of a lookup over one record type.</summary>
    public abstract partial class Lookup<T> where T : MutableEntity
    {
        internal readonly List<T> matches;

        internal Lookup(IEnumerable<T> matches)
        {
            this.matches = matches.ToList();
        }
    }

    public partial class ContactLookup : Lookup<Contact>
    {
        internal ContactLookup(IEnumerable<Contact> m) : base(m) { }
        /// <summary>
        /// The sort criteria are ignored here and in the other Get methods of these lookups, so
        /// results come unsorted, while the SDK orders a lookup's records by the given criteria.
        /// </summary>
        public ContactList GetContacts(SortCriteria[] sort) => new ContactList(matches);
    }

    public partial class CompanyLookup : Lookup<Company>
    {
        internal CompanyLookup(IEnumerable<Company> m) : base(m) { }
        public CompanyList GetCompanies(SortCriteria[] sort) => new CompanyList(matches);
    }

    public partial class GroupLookup : Lookup<Group>
    {
        internal GroupLookup(IEnumerable<Group> m) : base(m) { }
        public GroupList GetGroups(SortCriteria[] sort) => new GroupList(matches);
    }

    public partial class OpportunityLookup : Lookup<Opportunity>
    {
        internal OpportunityLookup(IEnumerable<Opportunity> m) : base(m) { }
        public OpportunityList GetOpportunities(SortCriteria[] sort) => new OpportunityList(matches);
    }

    /// <summary>Builds criteria columns and runs lookups.</summary>
    public partial class LookupManager
    {
        private readonly ActFramework framework;

        internal LookupManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public CriteriaColumn GetCriteriaColumn(MutableEntityFieldDescriptor descriptor)
        {
            if (descriptor == null) throw new ArgumentNullException(nameof(descriptor));
            return new CriteriaColumn(descriptor);
        }

        /// <summary>The column named "TABLE.COLUMN" (or a field's alias when byAlias is false and no column matches).</summary>
        public CriteriaColumn GetCriteriaColumn(string name, bool isTableColumnName)
        {
            foreach (ActTable table in framework.Store.Tables.Values.ToArray())
                foreach (FieldDef def in table.Fields.ToArray())
                    if (string.Equals(def.TableName + "." + def.ColumnName, name, StringComparison.OrdinalIgnoreCase)
                        || (!isTableColumnName && string.Equals(def.Alias, name, StringComparison.OrdinalIgnoreCase)))
                        return new CriteriaColumn(new MutableEntityFieldDescriptor(def));
            throw new InvalidFieldException("No criteria column named \"" + name + "\".");
        }

        private IEnumerable<T> Run<T>(MutableEntityManager manager, Criteria[] criteria) where T : MutableEntity =>
            manager.FetchAll<T>().Where(e => Criteria.Evaluate(criteria, e, framework));

        /// <summary>
        /// includePrivate and includeUsers are ignored, so every contact the criteria match is
        /// returned, while the SDK leaves private contacts and user contacts out when these are
        /// false.
        /// </summary>
        public ContactLookup LookupContactsReplace(Criteria[] criteria, bool includePrivate, bool includeUsers) =>
            new ContactLookup(Run<Contacts.Contact>(framework.Contacts, criteria));

        public CompanyLookup LookupCompaniesReplace(Criteria[] criteria) => new CompanyLookup(Run<Company>(framework.Companies, criteria));
        public GroupLookup LookupGroupsReplace(Criteria[] criteria) => new GroupLookup(Run<Group>(framework.Groups, criteria));
        public OpportunityLookup LookupOpportunitiesReplace(Criteria[] criteria) => new OpportunityLookup(Run<Opportunity>(framework.Opportunities, criteria));
    }
}
