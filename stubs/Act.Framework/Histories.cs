// Stand-in for the CRM's SDK (Act.Framework.Histories, .Notes): history and note records linked to
// contacts, companies, groups and opportunities, with their history and note types.
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.MutableEntities;
using Act.Framework.Notes;
using Act.Framework.Opportunities;
using Act.Framework.SupplementalFiles;

namespace Act.Framework.MutableEntities
{
    /// <summary>A record linked to contacts, companies, groups and opportunities (histories and notes).</summary>
    public abstract partial class LinkedEntity : MutableEntity
    {
        public bool IsPrivate { get => Get("IsPrivate") is bool b && b; set => Set("IsPrivate", value); }
        public string Details { get => GetText("Details"); set => Set("Details", value); }
        public Attachment Attachment { get => (Attachment)Get("Attachment"); set => Set("Attachment", value); }
        public Guid CreateUserID { get => Get("CreateUserID") is Guid g ? g : Guid.Empty; set => Set("CreateUserID", value); }
        public Guid ManageUserID { get => Get("ManageUserID") is Guid g ? g : Guid.Empty; set => Set("ManageUserID", value); }

        public ContactList ContactList
        {
            get => manager == null ? null : manager.framework.Contacts.GetContactsByID(null, Ids("Contacts"));
            set => Set("Contacts", value?.ToArray().Select(e => e.ID).ToArray());
        }

        public CompanyList CompanyList
        {
            get => manager == null ? null : manager.framework.Companies.GetCompaniesByID(null, Ids("Companies"));
            set => Set("Companies", value?.ToArray().Select(e => e.ID).ToArray());
        }

        public GroupList GroupList
        {
            get => manager == null ? null : manager.framework.Groups.GetGroupsByID(null, Ids("Groups"));
            set => Set("Groups", value?.ToArray().Select(e => e.ID).ToArray());
        }

        public OpportunityList OpportunityList
        {
            get => manager == null ? null : manager.framework.Opportunities.GetOpportunitiesByID(null, Ids("Opportunities"));
            set => Set("Opportunities", value?.ToArray().Select(e => e.ID).ToArray());
        }

        internal Guid[] Ids(string key) => (Get(key) as Guid[]) ?? new Guid[0];

        /// <summary>Whether the record is linked to the given record.</summary>
        internal bool LinksTo(Guid id) =>
            Ids("Contacts").Contains(id) || Ids("Companies").Contains(id) || Ids("Groups").Contains(id) || Ids("Opportunities").Contains(id);

        /// <summary>A linked record must be linked to at least one contact, company, group or opportunity.</summary>
        public override void Update()
        {
            if (Ids("Contacts").Length + Ids("Companies").Length + Ids("Groups").Length + Ids("Opportunities").Length == 0)
                throw new ActException("A " + GetType().Name.ToLowerInvariant() + " must be linked to at least one contact, company, group or opportunity.");
            base.Update();
        }
    }
}

namespace Act.Framework.Histories
{
    /// <summary>What clearing an activity records as history.</summary>
    public enum HistoryClearType
    {
        None,
        Association,
        PhoneNumbersOnly,
        ToSetType
    }

    public partial class HistoryType
    {
        internal HistoryType(int id, string name, string description)
        {
            HistoryTypeId = id;
            Name = name;
            Description = description;
        }

        public Guid HistoryTypeGuid { get; } = Guid.NewGuid();
        public int HistoryTypeId { get; }
        public string Name { get; }
        public string Description { get; }
    }

    public partial class History : LinkedEntity
    {
        public string Regarding { get => GetText("Regarding"); set => Set("Regarding", value); }
        public HistoryType HistoryType { get => (HistoryType)Get("HistoryType"); set => Set("HistoryType", value); }
        public DateTime StartTime { get => Get("StartTime") is DateTime d ? d : DateTime.MinValue; set => Set("StartTime", value); }
        public DateTime EndTime { get => Get("EndTime") is DateTime d ? d : StartTime; set => Set("EndTime", value); }
    }

    public partial class HistoryList : EntityList<History>
    {
        internal HistoryList(IEnumerable<History> items) : base(items) { }
    }

    public partial class HistoryManager : MutableEntityManager<History>
    {
        internal HistoryManager(ActFramework framework) : base(framework, "History") { }

        public History CreateHistory() => CreateEntity<History>();

        public HistoryType[] GetHistoryTypes()
        {
            lock (framework.Store.Sync) return framework.Store.HistoryTypes.ToArray();
        }

        public HistoryType GetHistoryType(string name) => GetHistoryTypes().FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>The histories linked to a record.</summary>
        public HistoryList GetHistories(Guid linkedId) => new HistoryList(FetchAll<History>().Where(h => h.LinksTo(linkedId)));

        internal HistoryType AddHistoryType(string name, string description)
        {
            lock (framework.Store.Sync)
            {
                HistoryType existing = framework.Store.HistoryTypes.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
                if (existing != null) return existing;
                HistoryType type = new HistoryType(framework.Store.HistoryTypes.Max(t => t.HistoryTypeId) + 1, name, description);
                framework.Store.HistoryTypes.Add(type);
                return type;
            }
        }
    }
}

namespace Act.Framework.Notes
{
    public partial class NoteType
    {
        internal NoteType(int id)
        {
            NoteTypeId = id;
        }

        public int NoteTypeId { get; }
        public bool IsActive { get; internal set; } = true;
    }

    public partial class Note : LinkedEntity
    {
        public string NoteText { get => GetText("NoteText"); set => Set("NoteText", value); }
        public DateTime DisplayDate { get => Get("DisplayDate") is DateTime d ? d : Created; set => Set("DisplayDate", value); }
    }

    public partial class NoteList : EntityList<Note>
    {
        internal NoteList(IEnumerable<Note> items) : base(items) { }
    }

    public partial class NoteManager : MutableEntityManager<Note>
    {
        internal NoteManager(ActFramework framework) : base(framework, "Note") { }

        public Note CreateNote() => CreateEntity<Note>();

        public NoteType[] GetNoteTypes(bool includeInactive)
        {
            lock (framework.Store.Sync) return framework.Store.NoteTypes.Where(t => includeInactive || t.IsActive).ToArray();
        }

        /// <summary>The notes linked to a record.</summary>
        public NoteList GetNotes(Guid linkedId) => new NoteList(FetchAll<Note>().Where(n => n.LinksTo(linkedId)));
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly List<HistoryType> HistoryTypes = new List<HistoryType>
        {
            new HistoryType(0, "Call Completed", "Call Completed"),
            new HistoryType(1, "Meeting Held", "Meeting Held"),
            new HistoryType(2, "To-do Done", "To-do Done"),
            new HistoryType(3, "E-mail Sent", "E-mail Sent"),
            new HistoryType(4, "Field Changed", "Field Changed"),
            new HistoryType(5, "Error", "Error")
        };

        internal readonly List<NoteType> NoteTypes = new List<NoteType>
        {
            new NoteType(0),
            new NoteType(1),
            new NoteType(2)
        };
    }
}
