// Stand-in for the CRM's SDK (Act.Framework): contacts, companies, groups, opportunities and
// products, each a record with its list, manager and field descriptor over the generic base.
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Shared.Collections;

namespace Act.Framework.Contacts
{
    public partial class Contact : MutableEntity
    {
        public string FullName
        {
            get => GetText("Contact");
            set => Set("Contact", value);
        }

        public string Company
        {
            get => GetText("Company");
            set => Set("Company", value);
        }
    }

    public partial class ContactList : EntityList<Contact>
    {
        internal ContactList(IEnumerable<Contact> items) : base(items) { }
    }

    public partial class ContactFieldDescriptor : MutableEntityFieldDescriptor
    {
        internal ContactFieldDescriptor(FieldDef def) : base(def) { }
    }

    public partial class ContactManager : MutableEntityManager<Contact>
    {
        internal ContactManager(ActFramework framework) : base(framework, "Contact") { }

        internal override MutableEntityFieldDescriptor MakeDescriptor(FieldDef def) => new ContactFieldDescriptor(def);

        public Contact CreateContact() => CreateEntity<Contact>();
        public ContactFieldDescriptor[] GetContactFieldDescriptors() => MutableEntityFieldDescriptor.Wrap(Table, d => new ContactFieldDescriptor(d));
        public ContactFieldDescriptor GetContactFieldDescriptor(string name, FieldNameType nameType) => (ContactFieldDescriptor)GetMutableEntityFieldDescriptor(name, nameType);
        /// <summary>
        /// This stub never uses the sort argument, here, in the two overloads below or in the other
        /// managers' ByID methods, so lists come back unordered by it, unlike Act!, which orders
        /// the returned list by the given criteria.
        /// </summary>
        public ContactList GetContacts(SortCriteria[] sort) => new ContactList(FetchAll<Contact>());
        public ContactList GetContacts(SortCriteria[] sort, IFilterCriteria[] filters) => new ContactList(Select<Contact>(filters));
        public ContactList GetContactsByID(SortCriteria[] sort, Guid[] ids) => new ContactList(FetchByID<Contact>(ids));
    }
}

namespace Act.Framework.Companies
{
    public partial class Company : MutableEntity
    {
        public string Name
        {
            get => GetText("Company");
            set => Set("Company", value);
        }
    }

    public partial class CompanyList : EntityList<Company>
    {
        internal CompanyList(IEnumerable<Company> items) : base(items) { }
    }

    public partial class CompanyFieldDescriptor : MutableEntityFieldDescriptor
    {
        internal CompanyFieldDescriptor(FieldDef def) : base(def) { }
    }

    public partial class CompanyManager : MutableEntityManager<Company>
    {
        internal CompanyManager(ActFramework framework) : base(framework, "Company") { }

        internal override MutableEntityFieldDescriptor MakeDescriptor(FieldDef def) => new CompanyFieldDescriptor(def);

        public Company CreateCompany() => CreateEntity<Company>();
        public CompanyFieldDescriptor[] GetCompanyFieldDescriptors() => MutableEntityFieldDescriptor.Wrap(Table, d => new CompanyFieldDescriptor(d));
        public CompanyFieldDescriptor GetCompanyFieldDescriptor(string name, FieldNameType nameType) => (CompanyFieldDescriptor)GetMutableEntityFieldDescriptor(name, nameType);
        public CompanyList GetCompaniesByID(SortCriteria[] sort, Guid[] ids) => new CompanyList(FetchByID<Company>(ids));
    }
}

namespace Act.Framework.Groups
{
    public partial class Group : MutableEntity
    {
        public string Name
        {
            get => GetText("Group");
            set => Set("Group", value);
        }
    }

    public partial class GroupList : EntityList<Group>
    {
        internal GroupList(IEnumerable<Group> items) : base(items) { }
    }

    public partial class GroupFieldDescriptor : MutableEntityFieldDescriptor
    {
        internal GroupFieldDescriptor(FieldDef def) : base(def) { }
    }

    public partial class GroupManager : MutableEntityManager<Group>
    {
        internal GroupManager(ActFramework framework) : base(framework, "Group") { }

        internal override MutableEntityFieldDescriptor MakeDescriptor(FieldDef def) => new GroupFieldDescriptor(def);

        public Group CreateGroup() => CreateEntity<Group>();
        public GroupFieldDescriptor[] GetGroupFieldDescriptors() => MutableEntityFieldDescriptor.Wrap(Table, d => new GroupFieldDescriptor(d));
        public GroupFieldDescriptor GetGroupFieldDescriptor(string name, FieldNameType nameType) => (GroupFieldDescriptor)GetMutableEntityFieldDescriptor(name, nameType);
        public GroupList GetGroupsByID(SortCriteria[] sort, Guid[] ids) => new GroupList(FetchByID<Group>(ids));
    }
}

namespace Act.Framework.Opportunities
{
    public enum OpportunityStatus
    {
        Open,
        ClosedWon,
        ClosedLost,
        Inactive
    }

    public partial class Opportunity : MutableEntity
    {
        public string Name
        {
            get => GetText("Opportunity Name");
            set => Set("Opportunity Name", value);
        }

        public OpportunityStatus Status
        {
            get => Get("Status") is OpportunityStatus s ? s : OpportunityStatus.Open;
            set => Set("Status", value);
        }
    }

    public partial class OpportunityList : EntityList<Opportunity>
    {
        internal OpportunityList(IEnumerable<Opportunity> items) : base(items) { }
    }

    public partial class OpportunityFieldDescriptor : MutableEntityFieldDescriptor
    {
        internal OpportunityFieldDescriptor(FieldDef def) : base(def) { }
    }

    public partial class OpportunityManager : MutableEntityManager<Opportunity>
    {
        internal OpportunityManager(ActFramework framework) : base(framework, "Opportunity") { }

        internal override MutableEntityFieldDescriptor MakeDescriptor(FieldDef def) => new OpportunityFieldDescriptor(def);

        public Opportunity CreateOpportunity() => CreateEntity<Opportunity>();
        public OpportunityFieldDescriptor GetOpportunityFieldDescriptor(string name, FieldNameType nameType) => (OpportunityFieldDescriptor)GetMutableEntityFieldDescriptor(name, nameType);
        public OpportunityList GetOpportunitiesByID(SortCriteria[] sort, Guid[] ids) => new OpportunityList(FetchByID<Opportunity>(ids));
    }

    /// <summary>The product list (records of type Product) and the product lines of opportunities.</summary>
    public partial class ProductManager
    {
        private readonly ActFramework framework;
        private CustomEntityManager<OpportunityProduct> products;
        private CustomSubEntityManager<OpportunityProduct> opportunityProducts;

        internal ProductManager(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>The manager of the product list.</summary>
        public object GetManager() => products ?? (products = new CustomEntityManager<OpportunityProduct>(framework, "Product"));

        public CustomSubEntityManager<OpportunityProduct> OpportunityProductManager =>
            opportunityProducts ?? (opportunityProducts = new CustomSubEntityManager<OpportunityProduct>(framework, "OpportunityProduct"));
    }

    /// <summary>A product, or a product line of an opportunity.</summary>
    public partial class OpportunityProduct : CustomSubEntity
    {
        public OpportunityProduct(CustomSubEntityInitializationState state) : base(state) { }
    }
}
