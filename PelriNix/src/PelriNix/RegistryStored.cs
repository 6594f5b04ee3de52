/*
 * Keeps one writable per-user registry key under Software\company\application, opened or created
 * once in the constructor. Typed getters and setters and an untyped indexer all share that key.
 * Booleans are stored as text so that GetBoolean can parse them back.
 */
using System;
using Microsoft.Win32;

namespace PelriNix
{
    public class RegistryStored
    {
        RegistryKey key;

        public RegistryStored(string company, string application)
        {
            try
            {
                // Opening for writing comes first; if the key does not exist yet, OpenSubKey
                // returns null, so the key is created instead.
                key = Registry.CurrentUser.OpenSubKey(@"Software\" + company + @"\" + application, true);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(@"Software\" + company + @"\" + application);
                }
            }
            catch
            {
                key = Registry.CurrentUser.CreateSubKey(@"Software\" + company + @"\" + application);
            }
        }

        public string GetString(string name, string defaultValue)
        {
            return (string)key.GetValue(name, defaultValue);
        }

        public int GetInteger(string name, int defaultValue)
        {
            return (int)key.GetValue(name, defaultValue);
        }

        /// <summary>
        /// The default goes through ToString, so false becomes "False", which Boolean.Parse turns
        /// back into false. A stored value is read as the text that SetBoolean wrote.
        /// </summary>
        public bool GetBoolean(string name, bool defaultValue)
        {
            return Boolean.Parse((string)key.GetValue(name, defaultValue.ToString()));
        }

        public void SetString(string name, string val)
        {
            key.SetValue(name, val);
        }

        public void SetInteger(string name, int val)
        {
            key.SetValue(name, val);
        }

        public void SetBoolean(string name, bool val)
        {
            key.SetValue(name, val.ToString());
        }

        public object this[string name]
        {
            get
            {
                return key.GetValue(name);
            }
            set
            {
                key.SetValue(name, value);
            }
        }
	}
}
