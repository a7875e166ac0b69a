/*
 * Reads and writes string settings in the Windows registry, under AppInfo.RegPath in
 * HKEY_CURRENT_USER or under a given path in either hive. Readers turn failures, including a
 * missing value, into the supplied default. Writers swallow every exception, so a failed write
 * leaves no trace. The single-path GetRegistry creates the HKCU key when it is absent, and
 * SetRegistry(valueName, value) needs that key to exist, so at least one such read must come
 * before the first write.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;


namespace EVLEVAN.DataBoss
    {
    class Registry
        {
        #region "HKCU"
        
        internal static string GetRegistry(string valueName, string defValue)
            {
            // Opened writable, so a key the user may only read makes OpenSubKey throw a
            // SecurityException here, outside the try.
            Microsoft.Win32.RegistryKey relativeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);
            // On first run the key does not exist yet, so it is created here, where SetRegistry
            // writes.
            if (relativeKey == null)
                {
                relativeKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath);
                }
            try
                {
                // A missing value makes GetValue return null and ToString throw, and the catch
                // turns that into defValue.
                return relativeKey.GetValue(valueName).ToString();
                }
            catch (Exception exc)
                {
                return defValue;
                }
            }

        /// <summary>
        /// Unlike the overload above, a missing key is not created and yields "" rather than
        /// defValue. A missing value still yields defValue, and the key is again opened writable,
        /// outside the try.
        /// </summary>
        internal static string GetRegistry(string regPath, string valueName, string defValue)
            {
            string returnStr = "";
            Microsoft.Win32.RegistryKey relativeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath, true);
            if (relativeKey == null)
                {
                return "";
                }
            try
                {
                returnStr = relativeKey.GetValue(valueName).ToString();
                }
            catch (Exception exc)
                {
                returnStr = defValue;
                }
            return returnStr;
            }

        #endregion
        #region "HKLM"
        
        internal static string GetRegistryHKLM(string valueName, string defValue)
            {
            Microsoft.Win32.RegistryKey relativeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AppInfo.RegPath, false);
            if (relativeKey == null)
                {
                // Opening SOFTWARE in HKLM for writing needs administrator rights; without them
                // the call throws before any key is created, and defValue is returned.
                try
                    {
                    relativeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                    }
                catch (System.Security.SecurityException)
                    {
                    return defValue;
                    }
                // Builds two levels under SOFTWARE, the fixed subkey named here and then
                // AppInfo.RegPathShort, so the created key is not necessarily the AppInfo.RegPath
                // opened above.
                relativeKey = relativeKey.CreateSubKey("Act! Data Management");
                relativeKey = relativeKey.CreateSubKey(AppInfo.RegPathShort);
                }
            try
                {
                // A newly created key has no values, so on first run ToString throws on null, the
                // user sees an error box and defValue comes back.
                return relativeKey.GetValue(valueName).ToString();
                }
            catch (Exception exc)
                {
                System.Windows.Forms.MessageBox.Show(exc.Message, AppInfo.ShortAppName + " Exception", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return defValue;
                }
            }

        /// <summary>
        /// Tests for null instead of relying on an exception. A missing key or value returns
        /// defaultValue with no message, and nothing is created in HKLM.
        /// </summary>
        internal static string GetRegistryHKLM(string keyRoot, string keyName, string defaultValue)
            {
            string returnStr;
            Microsoft.Win32.RegistryKey relativeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyRoot, false);
            if (relativeKey == null)
                {
                return defaultValue;
                }

            try
                {
                object oValue = relativeKey.GetValue(keyName);
                if (oValue == null)
                    returnStr = defaultValue;
                else
                    returnStr = oValue.ToString();
                }
            catch
                {
                //return default value
                returnStr = defaultValue;
                }

            return returnStr;
            }

        internal static void SetRegistry(string valueName, string value)
            {
            // If the key does not exist, OpenSubKey returns null and SetValue throws inside the
            // try, so nothing is written. A null value throws the same way, and every value is
            // stored as a string.
            Microsoft.Win32.RegistryKey relativeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);
            try
                {
                relativeKey.SetValue(valueName, value.ToString());
                }
            catch (Exception exc)
                {

                }

            }


        internal static void SetRegistry(string regPath, string valueName, string value)
            {
            // Same as the overload above, but for an explicit path, which this method never
            // creates.
            Microsoft.Win32.RegistryKey relativeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath, true);
            try
                {
                relativeKey.SetValue(valueName, value.ToString());
                }
            catch (Exception exc)
                {

                }
            }

        /// <summary>
        /// Returns null, not an empty array, when keyRoot is absent, so callers test for null
        /// before iterating. The key is opened read-only.
        /// </summary>
        internal static string[] GetSubKeysHKLM(string keyRoot)
            {
            Microsoft.Win32.RegistryKey relativeKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyRoot, false);
            if (relativeKey == null)
                return null;

            return relativeKey.GetSubKeyNames();
            }
        #endregion
        }
    }
