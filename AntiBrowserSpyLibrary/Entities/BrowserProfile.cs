using System.Collections.Generic;
using System.Linq;
using AntiBrowserSpyLibrary.Setting;
using AntiBrowserSpyLibrary.Setting.Browser;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.Entities
{
    /// <summary>One profile of a browser: its folder and its privacy settings.</summary>
    public class BrowserProfile
    {
        public BrowserProfile(BrowserType browserType, string name, string folder)
        {
            BrowserType = browserType;
            Name = name;
            Folder = folder;
        }

        public BrowserType BrowserType { get; private set; }

        public string Name { get; private set; }

        public string Folder { get; private set; }

        /// <summary>The catalogue's settings, read from the browser's files on every access.</summary>
        public List<BrowserSetting> Settings
        {
            get
            {
                return SettingDefinition.GetCatalogue(BrowserType)
                    .Select(x => new BrowserSetting(this, x.Type, x.PreferredValue)).ToList();
            }
        }
    }
}
