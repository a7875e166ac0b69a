/*
 * Builds lookup tables of ACT users and teams from the framework's user and team managers, each
 * keyed a different way (logon, ID, display name or team name) with the full User or Team object
 * as the value. Every method reads the current list and builds a new table on each call. When two
 * entries share a key, the first one in array order is kept.
 */
using System;
using System.Collections;

using Act.Framework;
using Act.Framework.Users;
using Act.Framework.Teams;

namespace EVLEVAN.DataBoss.ACT
{
    class ACTUsersTeams
    {

        /// <summary>
        /// Logons are lowercased with the current culture, so keys match regardless of case. For
        /// example, logons "Admin" and "ADMIN" both become "admin" and only the earlier user is
        /// stored. Lookups must lowercase their key the same way.
        /// </summary>
        internal static Hashtable GetACTUsersWithLogon(ActFramework ACTFM)
        {
            UserManager userManager = ACTFM.Users;
            User[] users = userManager.Users;

            Hashtable ACTUsers = new Hashtable();

            for (int x = 0; x < users.Length; x++)
            {
                User user = users[x];

                if (ACTUsers.ContainsKey(user.UserLogOn.ToLower()) == false)
                    ACTUsers.Add(user.UserLogOn.ToLower(), user);
            }

            return ACTUsers;
        }

        internal static Hashtable GetACTUsersWithGUID(ActFramework ACTFM)
        {
            UserManager userManager = ACTFM.Users;
            User[] users = userManager.Users;

            Hashtable ACTUsers = new Hashtable();

            for (int x = 0; x < users.Length; x++)
            {
                User user = users[x];

                if (ACTUsers.ContainsKey(user.ID) == false)
                    ACTUsers.Add(user.ID, user);
            }

            return ACTUsers;
        }
        /// <summary>
        /// Display names are used as given, so keys here are case-sensitive, and two users with the
        /// same name collapse to the first.
        /// </summary>
        internal static Hashtable GetACTUsersWithFullname(ActFramework ACTFM)
        {
           UserManager userManager = ACTFM.Users;
            User[] users = userManager.Users;

            Hashtable ACTUsers = new Hashtable();

            for (int x = 0; x < users.Length; x++)
            {
                User user = users[x];

                if (ACTUsers.ContainsKey(user.DisplayName) == false)
                    ACTUsers.Add(user.DisplayName, user);
            }

            return ACTUsers;
        }


        internal static Hashtable GetACTTeamsWithGUID(ActFramework ACTFM)
        {
            Hashtable teams = new Hashtable();

            // Any exception while reading teams is swallowed, so callers get an empty or partly
            // filled table instead of an error. The user methods above have no such guard.
            try
            {
                TeamManager teamManager = ACTFM.Teams;
                Team[] ACTTeams = teamManager.Teams;

                for (int x = 0; x < ACTTeams.Length; x++)
                {
                    Team team = ACTTeams[x];
                    if (teams.ContainsKey(team.ID) == false)
                        teams.Add(team.ID, team);
                }
            }
            catch { }

            return teams;
        }

        internal static Hashtable GetACTTeamsWithName(ActFramework ACTFM)
        {
            Hashtable teams = new Hashtable();

            try
            {
                TeamManager teamManager = ACTFM.Teams;
                Team[] ACTTeams = teamManager.Teams;

                for (int x = 0; x < ACTTeams.Length; x++)
                {
                    Team team = ACTTeams[x];
                    if (teams.ContainsKey(team.Name) == false)
                        teams.Add(team.Name, team);
                }
            }
            catch { }

            return teams;
        }
    }
}
