/*
 * Reads ACT activity priorities from the activity manager and indexes them either by priority GUID
 * or by Id, with the ActivityPriority object as the value.
 */
using System.Collections;

using Act.Framework;
using Act.Framework.Activities;

namespace EVLEVAN.DataBoss.ACT
{
    class ActivityPriorities
    {
        // GetPriorities
        internal static Hashtable GetActivityPrioritiesGUID(ActFramework ACTFM)
        {
            ActivityManager actManager = ACTFM.Activities;
            // Each call fetches the priority list again with the same false argument, so the two
            // tables come from separate reads.
            ActivityPriority[] actPriorities = actManager.GetActivityPriorities(false);

            Hashtable prioritiesByGuid = new Hashtable();
            foreach (ActivityPriority actPriority in actPriorities)
            {
                if (prioritiesByGuid.ContainsKey(actPriority.ActivityPriorityGuid) == false)
                    prioritiesByGuid.Add(actPriority.ActivityPriorityGuid, actPriority);
            }

            return prioritiesByGuid;
        }

        /// <summary>
        /// Uses the same loop as the GUID version but keys on Id; on a duplicate Id, the first
        /// priority returned wins.
        /// </summary>
        internal static Hashtable GetActivityPrioritiesTYPEID(ActFramework ACTFM)
        {
            ActivityManager actManager = ACTFM.Activities;
            ActivityPriority[] actPriorities = actManager.GetActivityPriorities(false);

            Hashtable prioritiesById = new Hashtable();
            foreach (ActivityPriority actPriority in actPriorities)
            {
                if (prioritiesById.ContainsKey(actPriority.Id) == false)
                    prioritiesById.Add(actPriority.Id, actPriority);
            }

            return prioritiesById;
        }

    }
}
