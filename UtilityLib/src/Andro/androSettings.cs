/*
 * Stores typed key-value settings in one private SharedPreferences file named "global", so every
 * instance on the same app sees the same values. Each setter opens an editor, writes one key and
 * commits before returning; the getters fall back to fixed defaults for keys that are absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Android.Content;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class androSettings : ISettings
    {
        private readonly ISharedPreferences _sp;
        public readonly Android.Content.Context owner;

        public androSettings(Android.Content.Context owner)
        {
            this.owner = owner;
            _sp = owner.GetSharedPreferences("global", FileCreationMode.Private);
        }
        public void RemoveSetting(string text)
        {
            // Checking first skips opening an editor when the key is absent.
            if (Contains(text))
            {
                ISharedPreferencesEditor spe = _sp.Edit();
                spe.Remove(text);
                spe.Commit();
            }
        }
        public bool Contains(string text)
        {
            return _sp.Contains(text);
        }

        public void SetSettingStr(string text, string value)
        {
            ISharedPreferencesEditor spe = _sp.Edit();
            spe.PutString(text, value);
            // Commit writes synchronously, so the value can be read back at once.
            spe.Commit();
        }
        public void SetSettingInt(string text, int value)
        {
            ISharedPreferencesEditor spe = _sp.Edit();
            spe.PutInt(text, value);
            spe.Commit();
        }
        public void SetSettingFloat(string text, float value)
        {
            ISharedPreferencesEditor spe = _sp.Edit();
            spe.PutFloat(text, value);
            spe.Commit();
        }
        public void SetSettingBool(string text, bool value)
        {
            ISharedPreferencesEditor spe = _sp.Edit();
            spe.PutBoolean(text, value);
            spe.Commit();
        }
        /// <summary>
        /// The date is stored as text in the current culture's format and parsed back with the
        /// current culture by GetSettingDateTime, so both calls must run under the same culture.
        /// </summary>
        public void SetSettingDateTime(string text, DateTime value)
        {
            ISharedPreferencesEditor spe = _sp.Edit();
            spe.PutString(text, Convert.ToString(value));
            spe.Commit();
        }
        /// <summary>
        /// The defaults are "" here, -1 for int and float, and false for bool, so a stored -1 or
        /// false looks the same as a missing key; use Contains to tell them apart.
        /// </summary>
        public string GetSettingStr(string text)
        {
            return _sp.GetString(text, "");
        }
        public int GetSettingInt(string text)
        {
            return _sp.GetInt(text, -1);
        }
        public float GetSettingFloat(string text)
        {
            return _sp.GetFloat(text, -1);
        }
        public bool GetSettingBool(string text)
        {
            return _sp.GetBoolean(text, false);
        }
        public DateTime GetSettingDateTime(string text)
        {
            if (_sp.Contains(text))
            {
                return Convert.ToDateTime(_sp.GetString(text, ""));
            }
            // A missing key reads as DateTime.MinValue.
            return DateTime.MinValue;
        }

    }
}
