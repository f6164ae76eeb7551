// Stand-in for the maker's AbSettings library (not available): the program's shared state,
// settings store, language and log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AbFlexTrans;
using AbProcessManager;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;

namespace AbSettings
{
    /// <summary>Facts about the running program, filled by each App at startup.</summary>
    public class AppInfo
    {
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string Year { get; set; }
    }

    public static class G
    {
        private const string LanguageKey = "Language";
        private static LanguageInfo _language;

        public static event EventHandler CurrentLanguageChanged;

        public static readonly SettingsKeeper Sk = new SettingsKeeper(ManagerType.CurrentUser, "AntiBrowserSpy", true);

        public static readonly AppInfo S = new AppInfo { AppName = "AntiBrowserSpy" };

        public static readonly FlexTrans AbFlexTrans = new FlexTrans();

        public static readonly Queue<string> LogHistory = new Queue<string>();

        /// <summary>
        /// The user's language, else English. Setting it stores the choice and raises
        /// CurrentLanguageChanged.
        /// </summary>
        public static LanguageInfo Language
        {
            get
            {
                if (_language == null)
                {
                    string code = Sk.GetEntry(LanguageKey).Value ?? "en";
                    _language = AbFlexTrans.AllLanguages.FirstOrDefault(x => x.Code == code)
                                ?? AbFlexTrans.AllLanguages.FirstOrDefault();
                }
                return _language;
            }
            set
            {
                _language = value;
                Sk.SetEntry(LanguageKey, value.Code);
                CurrentLanguageChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static bool AutomaticUpdatesEnabled
        {
            get { return Sk.GetValue("AutomaticUpdatesEnabled", true); }
            set { Sk.SetEntry("AutomaticUpdatesEnabled", value); }
        }

        /// <summary>The program's data folder, created on demand, ending with a separator.</summary>
        public static string GetLocalAppDataPath()
        {
            string folder = Path.Combine(EnvironmentHelper.CurrentAppDataPath, "Abelssoft", S.AppName);
            Directory.CreateDirectory(folder);
            return folder + Path.DirectorySeparatorChar;
        }

        public static void log(string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message;
            lock (LogHistory)
            {
                LogHistory.Enqueue(line);
                File.AppendAllText(GetLocalAppDataPath() + S.AppName + ".log", line + Environment.NewLine);
            }
        }

        public static void log(Exception ex)
        {
            log(ex.ToString());
        }
    }
}
