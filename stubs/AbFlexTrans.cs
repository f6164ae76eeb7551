// Stand-in for the maker's AbFlexTrans translation library (not available): languages loaded from
// plain key=value files in the Languages folder next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AbFlexTrans
{
    public class LanguageInfo
    {
        private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();

        /// <summary>The file name without extension, for example "en" or "de".</summary>
        public string Code { get; private set; }

        public string Name { get; private set; }

        public LanguageInfo(string file)
        {
            Code = Path.GetFileNameWithoutExtension(file);
            foreach (var line in File.ReadAllLines(file))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    _entries[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
            }
            Name = GetEntry("LanguageName");
        }

        /// <summary>The text for the key, or the key itself when the file lacks it.</summary>
        public string GetEntry(string key)
        {
            string text;
            return key != null && _entries.TryGetValue(key, out text) ? text : key;
        }

        public string GetEntry(string key, params object[] args)
        {
            return string.Format(GetEntry(key), args);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class FlexTrans
    {
        private List<LanguageInfo> _allLanguages;

        public IEnumerable<LanguageInfo> AllLanguages
        {
            get
            {
                if (_allLanguages == null)
                {
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");
                    _allLanguages = Directory.Exists(folder)
                        ? Directory.GetFiles(folder, "*.lang").OrderBy(x => x).Select(x => new LanguageInfo(x)).ToList()
                        : new List<LanguageInfo>();
                }
                return _allLanguages;
            }
        }
    }
}
