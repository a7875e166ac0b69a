// Stand-in for the CRM's SDK (Act.Framework.Users, .Teams, .Roles): the users of a database (each
// with its own contact record), their roles and teams.
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.Contacts;
using Act.Framework.Roles;
using Act.Framework.Teams;
using Act.Framework.Users;

namespace Act.Framework.Roles
{
    /// <summary>A security role; its ToString is its name (e.g. "Administrator").</summary>
    public partial class Role
    {
        /// <summary>
        /// Keeps a fixed set of five roles, and keeps the database's users and teams in lists on
        /// the shared store under its Sync lock. CreateUser saves a new contact, marks it as a user
        /// contact and refuses a logon that is already taken, ignoring case. When a database has no
        /// users, LogOnUser makes the first logon an active Administrator. On an unknown name, a
        /// wrong password or an inactive user, it logs the framework off and then throws
        /// InvalidLogonException. CreateTeam refuses a name that is already used, ignoring case,
        /// and adds each non-null user's ID once.
        /// </summary>
        internal Role(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public partial class RoleManager
    {
        internal RoleManager() { }

        internal static readonly Role Administrator = new Role(new Guid("00000000-0000-0000-0000-00000000000a"), "Administrator");
        internal static readonly Role Manager = new Role(new Guid("00000000-0000-0000-0000-00000000000b"), "Manager");
        internal static readonly Role Standard = new Role(new Guid("00000000-0000-0000-0000-00000000000c"), "Standard");
        internal static readonly Role Restricted = new Role(new Guid("00000000-0000-0000-0000-00000000000d"), "Restricted");
        internal static readonly Role Browse = new Role(new Guid("00000000-0000-0000-0000-00000000000e"), "Browse");

        public Role[] Roles => new[] { Administrator, Manager, Standard, Restricted, Browse };
        public Role Role_Standard => Standard;

        /// <summary>The role with that ID, or null.</summary>
        public Role GetRole(Guid id) => Roles.FirstOrDefault(r => r.ID == id);
    }
}

namespace Act.Framework.Users
{
    public enum Status
    {
        Active
    }

    /// <summary>A user who can log on; its contact record holds the user's name.</summary>
    public partial class User
    {
        internal User(string logOn, string password, Role role, Status status)
        {
            UserLogOn = logOn;
            Password = password;
            Role = role;
            Status = status;
        }

        public Guid ID { get; } = Guid.NewGuid();
        public string UserLogOn { get; }
        internal string Password;
        public Role Role { get; internal set; }
        public Status Status { get; internal set; }

        public string DisplayName { get; internal set; }
    }

    public partial class UserManager
    {
        private readonly ActFramework framework;

        internal UserManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public User[] Users
        {
            get { lock (framework.Store.Sync) return framework.Store.Users.ToArray(); }
        }

        public User GetUser(Guid id) => Users.FirstOrDefault(u => u.ID == id);

        public User GetUser(string logOn) => Users.FirstOrDefault(u => string.Equals(u.UserLogOn, logOn, StringComparison.OrdinalIgnoreCase));

        /// <summary>Creates a user for an existing contact record (which becomes a user contact).</summary>
        public User CreateUser(string logOn, string password, Role role, Contact contact, Status status, bool canSync, bool enableLogOn)
        {
            if (string.IsNullOrEmpty(logOn)) throw new ArgumentException("A user needs a logon name.");
            if (contact == null) throw new ArgumentNullException(nameof(contact));
            if (role == null) throw new ArgumentNullException(nameof(role));
            if (GetUser(logOn) != null) throw new ActException("A user with the logon \"" + logOn + "\" already exists.");
            if (contact.IsNew) contact.Update();
            contact.Set("__ContactType", ContactType.User);
            contact.Update();
            User user = new User(logOn, password ?? "", role, status)
            {
                DisplayName = contact.FullName.Length > 0 ? contact.FullName : logOn
            };
            lock (framework.Store.Sync) framework.Store.Users.Add(user);
            return user;
        }

        /// <summary>Logs a user on: the first user of a new database is created as its administrator.</summary>
        internal User LogOnUser(string logOn, string password)
        {
            ActStore store = framework.Store;
            lock (store.Sync)
            {
                if (store.Users.Count == 0)
                {
                    Contact contact = framework.Contacts.CreateContact();
                    contact.FullName = logOn;
                    contact.Set("__ContactType", ContactType.User);
                    contact.Update();
                    store.Users.Add(new User(logOn, password, RoleManager.Administrator, Status.Active) { DisplayName = logOn });
                }
                User user = store.Users.FirstOrDefault(u => string.Equals(u.UserLogOn, logOn, StringComparison.OrdinalIgnoreCase));
                if (user == null || user.Password != password || user.Status != Status.Active)
                {
                    framework.LogOff();
                    throw new InvalidLogonException("The user name or password is not valid for this database.");
                }
                return user;
            }
        }
    }
}

namespace Act.Framework.Teams
{
    public partial class Team
    {
        internal Team(string name)
        {
            Name = name;
        }

        public Guid ID { get; } = Guid.NewGuid();
        public string Name { get; set; }
        internal readonly List<Guid> members = new List<Guid>();
        public Guid[] MemberIDs => members.ToArray();
    }

    public partial class TeamManager
    {
        private readonly ActFramework framework;

        internal TeamManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public Team[] Teams
        {
            get { lock (framework.Store.Sync) return framework.Store.TeamList.ToArray(); }
        }

        public Team CreateTeam(string name, string description, User[] users)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A team needs a name.");
            lock (framework.Store.Sync)
            {
                if (framework.Store.TeamList.Any(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new ActException("A team named \"" + name + "\" already exists.");
                Team team = new Team(name);
                foreach (User u in users ?? new User[0])
                    if (u != null && !team.members.Contains(u.ID)) team.members.Add(u.ID);
                framework.Store.TeamList.Add(team);
                return team;
            }
        }
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly List<User> Users = new List<User>();
        internal readonly List<Team> TeamList = new List<Team>();
    }
}

namespace Act.Framework.Contacts
{
    public enum ContactType
    {
        Contact,
        User,
        Secondary
    }

    public partial class Contact
    {
        public ContactType ContactType => Get("__ContactType") is ContactType t ? t : ContactType.Contact;
    }
}
