// Stand-in for the CRM's SDK (Act.Framework.Preferences): database-wide preferences.
using System;
using System.Collections.Generic;

namespace Act.Framework.Preferences
{
    public partial class UserPreferencesDB
    {
        private readonly ActFramework framework;

        internal UserPreferencesDB(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>Stores a global preference; true when it was stored.</summary>
        public bool SetUpdateGlobalPreferences(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) return false;
            lock (framework.Store.Sync) framework.Store.PreferenceValues[name] = value;
            return true;
        }

        /// <summary>A preference's value, or null.</summary>
        public object GetDBPreference(string name)
        {
            lock (framework.Store.Sync)
                return name != null && framework.Store.PreferenceValues.TryGetValue(name, out string v) ? v : null;
        }
    }

    public partial class PreferencesManager
    {
        private readonly ActFramework framework;

        internal PreferencesManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public UserPreferencesDB UserPreferencesDB => new UserPreferencesDB(framework);
    }
}

namespace Act.Framework
{
    internal sealed partial class ActStore
    {
        internal readonly Dictionary<string, string> PreferenceValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
