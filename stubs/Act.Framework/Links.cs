// Stand-in for the CRM's SDK (Act.Framework): links between records (contacts with companies and
// groups, opportunities with contacts, companies and groups, parent companies and groups,
// dynamic membership criteria), record owners and access lists.
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.Users;

namespace Act.Framework.MutableEntities
{
    public abstract partial class MutableEntity
    {
        /// <summary>The user who manages the record.</summary>
        public User RecordOwner
        {
            get => Get("__Owner") is Guid id ? manager?.framework.Users.GetUser(id) : null;
            set => Set("__Owner", value?.ID);
        }

        public void SetCreateUser(Guid userId) => Set("__CreateUser", userId);

        internal Guid[] Links(string key) => (Get(key) as Guid[]) ?? new Guid[0];

        internal void SetLinks(string key, IEnumerable<Guid> ids) => Set(key, ids.Distinct().ToArray());

        internal void AddLinks(string key, IEnumerable<Guid> ids) => SetLinks(key, Links(key).Concat(ids ?? new Guid[0]));

        internal void RemoveLinks(string key, IEnumerable<Guid> ids)
        {
            HashSet<Guid> gone = new HashSet<Guid>(ids ?? new Guid[0]);
            SetLinks(key, Links(key).Where(g => !gone.Contains(g)));
        }
    }

    public abstract partial class MutableEntityManager
    {
        /// <summary>Gives a record of limited access its access list.</summary>
        public void SetAccessors(MutableEntity entity, Accessor[] accessors)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            entity.Set("__Accessors", (accessors ?? new Accessor[0]).Select(a => a.ID).ToArray());
        }
    }

    public partial class Accessor
    {
        internal Guid ID => entityInstanceIdentifier ?? Guid.Empty;
    }
}

namespace Act.Framework.ComponentModel
{
    public partial interface ISupportDataExchangeEntity
    {
        void SetCreateUser(Guid userId);
    }
}

namespace Act.Framework.Contacts
{
    /// <summary>The parts of a contact's name.</summary>
    public partial class ContactNameParts
    {
        private readonly Contact contact;

        internal ContactNameParts(Contact contact)
        {
            this.contact = contact;
        }

        /// <summary>Sets the full name and its first, middle and last parts.</summary>
        public void SetName(string fullName, string first, string middle, string last)
        {
            contact.Set("Contact", fullName);
            contact.Set("First Name", first);
            contact.Set("Middle Name", middle);
            contact.Set("Last Name", last);
        }
    }

    public partial class Contact
    {
        public ContactNameParts Name => new ContactNameParts(this);

        /// <summary>Links the contact to a company (and takes its name).</summary>
        public void SetCompanyLink(Company company)
        {
            if (company == null) throw new ArgumentNullException(nameof(company));
            Set("__CompanyLink", company.ID);
            Set("Company", company.Name);
        }

        public Guid CompanyID => Get("__CompanyLink") is Guid g ? g : Guid.Empty;
    }

    public partial class ContactManager
    {
        /// <summary>A new contact that belongs to a primary contact (its company and address).</summary>
        public Contact CreateSecondaryContact(Contact primary)
        {
            if (primary == null) throw new ArgumentNullException(nameof(primary));
            if (primary.IsNew) throw new ActException("The primary contact must be saved first.");
            Contact c = CreateContact();
            c.Set("__ContactType", ContactType.Secondary);
            c.Set("__Primary", primary.ID);
            c.Set("Company", primary.Company);
            return c;
        }

        /// <summary>The contacts of a company: linked by SetCompanyLink, static members, or matching its criteria.</summary>
        public ContactList GetContactsOfCompany(Company company) =>
            new ContactList(FetchAll<Contact>().Where(c => c.CompanyID == company.ID || company.Links("__Contacts").Contains(c.ID)
                || (company.Criteria != null && Criteria.Evaluate(company.Criteria, c, framework))));

        /// <summary>The contacts of a group: static members or matching its criteria.</summary>
        public ContactList GetContactsOfGroup(Group group) =>
            new ContactList(FetchAll<Contact>().Where(c => group.Links("__Contacts").Contains(c.ID)
                || (group.Criteria != null && Criteria.Evaluate(group.Criteria, c, framework))));
    }
}

namespace Act.Framework.Companies
{
    public partial class Company
    {
        /// <summary>Makes these contacts the company's static members.</summary>
        public void SetStaticContacts(ContactList contacts) => SetLinks("__Contacts", contacts?.ToArray().Select(c => c.ID) ?? new Guid[0]);

        /// <summary>The query that adds members dynamically.</summary>
        public void SetCriteria(Criteria[] criteria) => Set("__Criteria", criteria);

        public Criteria[] Criteria => Get("__Criteria") as Criteria[];

        public Company ParentCompany
        {
            get => Get("__Parent") is Guid id ? manager?.framework.Companies.GetCompaniesByID(null, new[] { id }).ToArray().FirstOrDefault() : null;
            set
            {
                if (value != null && value.ID == ID) throw new ActException("A company cannot be its own parent.");
                Set("__Parent", value?.ID);
            }
        }
    }
}

namespace Act.Framework.Groups
{
    public partial class Group
    {
        /// <summary>Makes these contacts the group's static members.</summary>
        public void SetStaticContacts(ContactList contacts) => SetLinks("__Contacts", contacts?.ToArray().Select(c => c.ID) ?? new Guid[0]);

        /// <summary>The query that adds members dynamically.</summary>
        public void SetCriteria(Criteria[] criteria) => Set("__Criteria", criteria);

        public Criteria[] Criteria => Get("__Criteria") as Criteria[];

        public Group ParentGroup
        {
            get => Get("__Parent") is Guid id ? manager?.framework.Groups.GetGroupsByID(null, new[] { id }).ToArray().FirstOrDefault() : null;
            set
            {
                if (value != null && value.ID == ID) throw new ActException("A group cannot be its own parent.");
                Set("__Parent", value?.ID);
            }
        }
    }
}

namespace Act.Framework.Opportunities
{
    public partial class Opportunity
    {
        public DateTime OpenDate { get => Date("Open Date"); set => Set("Open Date", value); }
        public DateTime EstimatedCloseDate { get => Date("Estimated Close Date"); set => Set("Estimated Close Date", value); }
        public DateTime ActualCloseDate { get => Date("Actual Close Date"); set => Set("Actual Close Date", value); }

        private DateTime Date(string field) => Get(field) is DateTime d ? d : DateTime.MinValue;

        /// <summary>The sum of the opportunity's product lines (Total, or Price times Quantity).</summary>
        public decimal ProductTotal
        {
            get
            {
                ProductManager products = manager?.framework.Products;
                if (products == null) return Get("Product Total") is decimal d ? d : 0m;
                return products.OpportunityProductManager.FetchAll<OpportunityProduct>().Where(p => p.ParentID == ID)
                    .Sum(p => p.Get("Total") is decimal t ? t : (p.Get("Price") is decimal pr ? pr : 0m) * (p.Get("Quantity") is decimal q ? q : 1m));
            }
        }

        public Guid[] ContactIDs => Links("__Contacts");
        public Guid[] CompanyIDs => Links("__Companies");
        public Guid[] GroupIDs => Links("__Groups");

        /// <summary>Adds and removes linked contacts (stored at once).</summary>
        public void UpdateContacts(Guid[] add, Guid[] remove) => UpdateLinks("__Contacts", add, remove, framework => framework.Contacts);
        public void UpdateCompanies(Guid[] add, Guid[] remove) => UpdateLinks("__Companies", add, remove, framework => framework.Companies);
        public void UpdateGroups(Guid[] add, Guid[] remove) => UpdateLinks("__Groups", add, remove, framework => framework.Groups);

        private void UpdateLinks(string key, Guid[] add, Guid[] remove, Func<ActFramework, MutableEntityManager> which)
        {
            if (IsNew) throw new ActException("The opportunity must be saved first.");
            MutableEntityManager m = which(manager.framework);
            foreach (Guid id in add ?? new Guid[0])
                if (!m.Table.Rows.ContainsKey(id)) throw new ActException("No " + m.tableName.ToLowerInvariant() + " with the ID " + id + ".");
            AddLinks(key, add);
            RemoveLinks(key, remove);
            Update();
        }
    }
}
