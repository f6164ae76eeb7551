using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace AntiBrowserSpyLibrary.Setting.Browser
{
    /// <summary>
    /// Reads and writes user_pref lines in a Firefox-family profile's prefs.js; other lines stay
    /// untouched.
    /// </summary>
    public static class FirefoxPrefs
    {
        private static string GetFile(string profileFolder)
        {
            return Path.Combine(profileFolder, "prefs.js");
        }

        private static Regex LinePattern(string name)
        {
            return new Regex("^\\s*user_pref\\(\"" + Regex.Escape(name) + "\",\\s*(.*)\\);\\s*$");
        }

        /// <summary>The value as written in the file (strings keep their quotes), or null.</summary>
        public static string Read(string profileFolder, string name)
        {
            string file = GetFile(profileFolder);
            if (!File.Exists(file))
                return null;
            var pattern = LinePattern(name);
            return File.ReadLines(file).Select(x => pattern.Match(x)).Where(x => x.Success)
                .Select(x => x.Groups[1].Value).LastOrDefault();
        }

        /// <summary>Writes the pref with the given literal value; null removes it.</summary>
        public static void Write(string profileFolder, string name, string value)
        {
            string file = GetFile(profileFolder);
            var pattern = LinePattern(name);
            var lines = File.Exists(file) ? File.ReadAllLines(file).Where(x => !pattern.IsMatch(x)).ToList() : new List<string>();
            if (value != null)
                lines.Add("user_pref(\"" + name + "\", " + value + ");");
            File.WriteAllLines(file, lines);
        }
    }
}
