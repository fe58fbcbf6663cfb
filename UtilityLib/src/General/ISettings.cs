/*
 * String-keyed settings store with a setter and getter for each of string, int, float, bool and
 * DateTime values.
 */
using System;

namespace UtilityLib.General
{
    public interface ISettings
    {
        /// <summary>
        /// Contains checks a key and RemoveSetting deletes it, whatever the value type.
        /// </summary>
        void RemoveSetting(string text);
        bool Contains(string text);
        void SetSettingStr(string text, string value);
        void SetSettingInt(string text, int value);
        void SetSettingFloat(string text, float value);
        void SetSettingBool(string text, bool value);
        void SetSettingDateTime(string text, DateTime value);
        string GetSettingStr(string text);
        int GetSettingInt(string text);
        float GetSettingFloat(string text);
        bool GetSettingBool(string text);
        DateTime GetSettingDateTime(string text);
    }
}
