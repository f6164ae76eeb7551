using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using AbSettings;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpyLibrary.BrowserCheck
{
    /// <summary>
    /// Re-reads the settings of the given installed browsers on a timer and reports a browser once
    /// whenever one of its settings left its preferred value.
    /// </summary>
    public class BrowserCheck
    {
        private const int Interval = 1000;
        private readonly List<BrowserType> _browsers;
        private readonly Dictionary<string, bool> _preferred = new Dictionary<string, bool>();
        private readonly Timer _timer;
        private bool _started;

        public event Action<BrowserEntity> ActionRequired;

        public BrowserCheck(List<BrowserType> browsers)
        {
            _browsers = browsers;
            _timer = new Timer(Interval) { AutoReset = false };
            _timer.Elapsed += (s, e) => Check();
        }

        /// <summary>Reads the current settings as the starting point, then checks on the timer.</summary>
        public void Start()
        {
            lock (_preferred)
            {
                _preferred.Clear();
                _started = true;
            }
            Check();
        }

        public void Stop()
        {
            lock (_preferred)
            {
                _started = false;
                _timer.Stop();
            }
        }

        private void Check()
        {
            lock (_preferred)
            {
                if (!_started)
                    return;
                try
                {
                    foreach (var browser in _browsers.Select(EntityManager.Instance.GetBrowserByType).Where(x => x.IsInstalled))
                    {
                        bool changed = false;
                        foreach (var setting in browser.Profiles.SelectMany(x => x.Settings))
                        {
                            // A setting counts per profile; one seen for the first time only sets the start.
                            string key = setting.Profile.Folder + "|" + setting.SettingType;
                            bool wasPreferred;
                            changed |= _preferred.TryGetValue(key, out wasPreferred) && wasPreferred && !setting.IsSetToPreferredValue;
                            _preferred[key] = setting.IsSetToPreferredValue;
                        }
                        if (changed)
                            ActionRequired?.Invoke(browser);
                    }
                }
                catch (Exception ex)
                {
                    G.log(ex);
                }
                _timer.Start();
            }
        }
    }
}
