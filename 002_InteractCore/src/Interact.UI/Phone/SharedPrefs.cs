/*
 * Keeps a process-wide string-to-string preference map that is stored as one JSON string inside
 * the shared configuration object. The single instance loads the map from that configuration when
 * it is constructed. Reads go through GetString, and GetBool and GetInt parse its result or fall
 * back to a default when the key is absent. Set and SetSetting update the map, and they
 * reserialize the whole map into the configuration only when the key is new or its value has
 * changed.
 */
using Fensatix.Interact.Data;
using Fensatix.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Fensatix.Interact.Phone
{
    public class SharedPrefs
    {
        /// <summary>
        /// Static initialization runs the protected constructor once, so the map is loaded from
        /// configuration before any caller can read it.
        /// </summary>
        public static readonly SharedPrefs Instance = new SharedPrefs();
        public const string SOFTPHONE_START_QUEUE_COUNT = "SoftphoneStartQueueCount";

        /// <summary>
        /// Captured at construction; its shared-prefs data holds the serialized map.
        /// </summary>
        private Configuration mData = Configuration.Instance;

        /// <summary>
        /// Starts empty and stays empty if the stored string is missing or cannot be parsed.
        /// </summary>
        private Dictionary<string, string> mSettingsMap = new Dictionary<string, string>();

        public string GetString(string key)
        {
            try
            {
                string result = null;
                // A missing key leaves result null, while a null key makes TryGetValue throw
                // ArgumentNullException, which the catch logs before returning null.
                bool ret = this.mSettingsMap.TryGetValue(key, out result);
                return result;
            }
            catch (Exception exc)
            {
                Trace.Instance.TraceWarning("Unable to get pref value for key:  " + key + ".  Exception:");
                Trace.Instance.TraceWarning("Exception:  " + exc.Message);
                Trace.Instance.TraceWarning("Stack:  " + exc.StackTrace);
                if (exc.InnerException != null)
                {
                    Trace.Instance.TraceWarning("InnerException:  " + exc.InnerException.Message );
                    Trace.Instance.TraceWarning("InnerStack:  " + exc.InnerException.StackTrace);
                }
                return null;
            }
        }

        /// <summary>
        /// Only an absent key yields def; a stored string that is not a boolean literal makes
        /// bool.Parse throw to the caller.
        /// </summary>
        public bool GetBool(string key, bool def)
        {
            string str = GetString(key);
            if (str != null)
                return bool.Parse(str);
            else
                return def;
        }

        /// <summary>
        /// A non-numeric or out-of-range stored string makes int.Parse throw instead of returning
        /// def.
        /// </summary>
        public int GetInt(string key, int def)
        {
            string str = GetString(key);
            if (str != null)
                return int.Parse(str);
            else
                return def;
        }

        protected SharedPrefs()
        {
            LoadSettings();
        }

        public void Set(string key, string value)
        {
            SetSetting(key, value);
        }

        public void SetSetting(string key, string value)
        {
            try
            {
                // Writing "3" over an existing "3" skips the save; String.Equals also treats two
                // nulls as equal.
                if (!this.mSettingsMap.ContainsKey(key))
                {
                    this.mSettingsMap.Add(key, value);
                    this.SaveSettings();
                }
                else if ( !String.Equals(this.mSettingsMap[key], value))
                {
                    this.mSettingsMap[key] = value;
                    this.SaveSettings();
                }
            }
            catch (Exception exc)
            {
                Trace.Instance.TraceWarning("Exception:  " + exc.Message);
                Trace.Instance.TraceWarning("Stack:  " + exc.StackTrace);
                if (exc.InnerException != null)
                {
                    Trace.Instance.TraceWarning("InnerException:  " + exc.InnerException.Message);
                    Trace.Instance.TraceWarning("InnerStack:  " + exc.InnerException.StackTrace);
                }
            }
        }

        /// <summary>
        /// Serializes the whole map each time, e.g. {"SoftphoneStartQueueCount":"3"}, replacing the
        /// previous string in the configuration before it is saved.
        /// </summary>
        public void SaveSettings()
        {
            String preferencesAsString = JsonConvert.SerializeObject(this.mSettingsMap);
            Trace.Instance.TraceWarning("SAVING PREFERENCES!!  :  " + preferencesAsString + "\n");
            this.mData.mSharedPrefsData.SharedPrefsDataString = preferencesAsString;
            this.mData.Save();
        }

        private void LoadSettings()
        {
            try
            {
                // Either object being absent yields a null string, and deserializing null throws,
                // so the catch keeps the empty map.
                String readPreferencesString = this.mData?.mSharedPrefsData?.SharedPrefsDataString;
                Dictionary<string, string> readPreferences = JsonConvert.DeserializeObject<Dictionary<string, string>>(readPreferencesString);

                // The JSON text "null" deserializes to null, so this check keeps the empty map
                // instead.
                if (readPreferences != null)
                {
                    this.mSettingsMap = readPreferences;
                }
            }
            catch ( Exception exe )
            {
                Trace.Instance.TraceWarning("Unable to read preferences from configuration file.  Error:  " + exe.Message);
            }
        }
    }
}
