// Stand-in for the maker's AbSettingsKeeper library (not available): a key/value store in the
// registry under Software\<appName> of HKCU or HKLM.
using System;
using System.Globalization;
using AbSettingsKeeper.Managers;
using Microsoft.Win32;

namespace AbSettingsKeeper
{
    public class SettingsEntry
    {
        /// <summary>The stored text, null when the key is absent.</summary>
        public string Value { get; set; }

        /// <summary>The stored date, null when the key is absent or holds no date.</summary>
        public DateTime? DateValue
        {
            get
            {
                DateTime date;
                if (Value != null && DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                    return date;
                return null;
            }
        }
    }

    public class SettingsKeeper
    {
        private readonly RegistryKey _hive;
        private readonly string _path;

        public SettingsKeeper(ManagerType type, string appName, bool writable)
        {
            _hive = type == ManagerType.LocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
            _path = @"Software\" + appName;
        }

        public SettingsEntry GetEntry(string key)
        {
            using (var regKey = _hive.OpenSubKey(_path))
            {
                var value = regKey?.GetValue(key);
                return new SettingsEntry { Value = value?.ToString() };
            }
        }

        public bool GetValue(string key, bool defaultValue)
        {
            bool result;
            return bool.TryParse(GetEntry(key).Value, out result) ? result : defaultValue;
        }

        public void SetEntry(string key, object value)
        {
            string text = value is DateTime
                ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            using (var regKey = _hive.CreateSubKey(_path))
            {
                regKey.SetValue(key, text);
            }
        }
    }
}
