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
            // Passing false to GetActivityPriorities is kept the same in both lookups so the two
            // tables cover the same set of priorities.
            ActivityPriority[] actPriorities = actManager.GetActivityPriorities(false);

            Hashtable actPriortiesIDDN = new Hashtable();
            foreach (ActivityPriority actPriority in actPriorities)
            {
                if (actPriortiesIDDN.ContainsKey(actPriority.ActivityPriorityGuid) == false)
                    actPriortiesIDDN.Add(actPriority.ActivityPriorityGuid, actPriority);
            }

            return actPriortiesIDDN;
        }

        /// <summary>
        /// Same table as above but keyed by priority Id. A duplicate Id keeps the first entry.
        /// </summary>
        internal static Hashtable GetActivityPrioritiesTYPEID(ActFramework ACTFM)
        {
            ActivityManager actManager = ACTFM.Activities;
            ActivityPriority[] actPriorities = actManager.GetActivityPriorities(false);

            Hashtable actPriortiesIDDN = new Hashtable();
            foreach (ActivityPriority actPriority in actPriorities)
            {
                if (actPriortiesIDDN.ContainsKey(actPriority.Id) == false)
                    actPriortiesIDDN.Add(actPriority.Id, actPriority);
            }

            return actPriortiesIDDN;
        }

    }
}
