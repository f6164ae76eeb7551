/*
 * Backs a tab that lists social-block and tracking add-ons per browser and drives the dialogs and
 * step-by-step tutorials for changing them. The constructor copies both add-on lists from
 * AddonManager, subscribes to each add-on's change notifications and keeps the two "one active"
 * flags equal to whether any add-on in the list is on. Toggling a social-block add-on may show a
 * blacklist or restart dialog before running the add-on's own toggle command. Toggling a tracking
 * add-on does not change it here; it opens an install or removal tutorial instead. The tutorial
 * flags and TutorialBrowserType are shared state read by the paging, URL and page-count methods,
 * so a tutorial must be started before those commands are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpy.View;
using AntiBrowserSpyLibrary.Browser;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.SocialBlock;
using AntiBrowserSpyLibrary.SocialBlock.SocialBlockBlacklist;
using AntiBrowserSpyLibrary.Tracking;
using AntiBrowserSpyLibrary.Utils;
using AbCommons;
using AbSettings;

namespace AntiBrowserSpy.ViewModel
{
    public class TabBrowserProtectionViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        #region public properties

        /// <summary>
        /// All command properties are assigned once in InitCommands during construction; these
        /// auto-property setters raise no change notification, so replacing a command later would
        /// not reach existing bindings.
        /// </summary>
        public ICommand ToggleSocialBlockAddonCommand { get; set; }
        public ICommand ToggleTrackingAddonCommand { get; set; }
        public ICommand ToggleSocialBlockInfosCommand { get; set; }
        public ICommand ToggleTrackingInfosCommand { get; set; }
        public ICommand CloseTutorialCommand { get; set; }
        public ICommand PreviousTabItemCommand { get; set; }
        public ICommand NextTabItemCommand { get; set; }
        /// <summary>
        /// Opens the install page for TutorialBrowserType and then moves the tutorial one page on;
        /// enabled only when CanOpenUrl allows it.
        /// </summary>
        public ICommand OpenUrlCommand { get; set; }
        public ICommand OpenRemovelUrlCommand { get; set; }

        /// <summary>
        /// Browser for witch tutorial should be displayed.
        /// </summary>
        public BrowserType TutorialBrowserType { get; set; }
        /// <summary>
        /// Set once in the constructor to the negation of HelpProvider.IsWindows8OrHigher() and
        /// read by InitSocialBlockAddons to decide whether the IE entry stays in the list; it
        /// raises no change notification.
        /// </summary>
        public bool ShowSocialBlockIE { get; set; }

        /// <summary>
        /// Together with ShowFirefoxTutorial, this flag also selects which page-count table
        /// GetTutorialPageCount uses; while neither is set, the removal counts apply.
        /// </summary>
        public bool ShowTutorial
        {
            get { return _showTutorial; }
            set
            {
                _showTutorial = value;
                OnPropertyChanged("ShowTutorial");
            }
        }

        /// <summary>
        /// Used instead of ShowTutorial for both Firefox and Telekom, as chosen in StartTutorial.
        /// </summary>
        public bool ShowFirefoxTutorial
        {
            get { return _showFirefoxTutorial; }
            set
            {
                _showFirefoxTutorial = value;
                OnPropertyChanged("ShowFirefoxTutorial");
            }
        }

        public bool ShowSocialBlockInfos
        {
            get { return _showSocialBlockInfos; }
            set
            {
                _showSocialBlockInfos = value;
                OnPropertyChanged("ShowSocialBlockInfos");
            }
        }

        public bool ShowTrackingInfos
        {
            get { return _showTrackingInfos; }
            set
            {
                _showTrackingInfos = value;
                OnPropertyChanged("ShowTrackingInfos");
            }
        }

        public bool ShowRemovalTutorial
        {
            get { return _showRemovalTutorial; }
            set
            {
                _showRemovalTutorial = value;
                OnPropertyChanged("ShowRemovalTutorial");
            }
        }

        /// <summary>
        /// Used instead of ShowRemovalTutorial when the removal tutorial is for Opera.
        /// </summary>
        public bool ShowOperaRemovalTutorial
        {
            get { return _showOperaRemovalTutorial; }
            set
            {
                _showOperaRemovalTutorial = value;
                OnPropertyChanged("ShowOperaRemovalTutorial");
            }
        }

        public ScrollViewer ScrollViewer
        {
            get { return _scrollViewer; }
            set
            {
                _scrollViewer = value;
                OnPropertyChanged("ScrollViewer");
            }
        }

        /// <summary>
        /// Kept equal to whether any entry of SocialBlockAddons has CurrentValue true; it is
        /// recomputed at construction, on each CurrentValue change and after each toggle.
        /// </summary>
        public bool OneSocialBlockAddonActive
        {
            get
            {
                return _oneSocialBlockAddonActive;
            }
            set
            {
                _oneSocialBlockAddonActive = value;
                OnPropertyChanged("OneSocialBlockAddonActive");
            }
        }

        public bool OneTrackingAddonActive
        {
            get
            {
                return _oneTrackingAddonActive;
            }
            set
            {
                _oneTrackingAddonActive = value;
                OnPropertyChanged("OneTrackingAddonActive");
            }
        }

        /// <summary>
        /// A new collection built from AddonManager.SocialBlockAddons, so removing the IE entry
        /// here leaves that source list untouched.
        /// </summary>
        public ObservableCollection<SocialBlockBase> SocialBlockAddons
        {
            get { return _socialBlockAddons; }
            set
            {
                _socialBlockAddons = value;
                OnPropertyChanged("SocialBlockAddons");
            }
        }

        public ObservableCollection<TrackingBase> TrackingAddons
        {
            get { return _trackingAddons; }
            set
            {
                _trackingAddons = value;
                OnPropertyChanged("TrackingAddons");
            }
        }

        #endregion

        /// <summary>
        /// Browser specific page count of tutorial. 
        /// Browser type must be in this dictionary to show tutorial on restart.
        /// The TutorialBrowserType property must be set before tutorial is shown.
        /// </summary>
        private readonly Dictionary<BrowserType, int> TutorialPageCount = new Dictionary<BrowserType, int>
        {
            {BrowserType.Chromium, 4},
            {BrowserType.Chrome, 4},
            {BrowserType.Firefox, 3},
            {BrowserType.Opera, 4},
            {BrowserType.Telekom, 3}
        };
        
        /// <summary>
        /// Browser specific page count of removal tutorial.
        /// Browser type must be in this dictionary to show removal tutorial on restart.
        /// </summary>
        private readonly Dictionary<BrowserType, int> RemovalTutorialPageCount = new Dictionary<BrowserType, int>
        {
            {BrowserType.Chromium, 1},
            {BrowserType.Chrome, 1},
            {BrowserType.Firefox, 1},
            {BrowserType.Opera, 3},
            {BrowserType.Telekom, 1}
        };

        #region private fields
        private ObservableCollection<SocialBlockBase> _socialBlockAddons;
        private ObservableCollection<TrackingBase> _trackingAddons;
        private bool _oneSocialBlockAddonActive;
        private bool _oneTrackingAddonActive;
        private ScrollViewer _scrollViewer;
        private bool _showRemovalTutorial;
        private bool _showOperaRemovalTutorial;
        private bool _showTutorial;
        private bool _showFirefoxTutorial;
        private bool _showSocialBlockInfos;
        private bool _showTrackingInfos;
        #endregion

        #region constructor

        /// <summary>
        /// Order matters: ShowSocialBlockIE must be set before InitSocialBlockAddons reads it, and
        /// the commands exist before any add-on list is filled.
        /// </summary>
        public TabBrowserProtectionViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel) : base(antiBrowserSpyViewModel)
        {
            ShowSocialBlockIE = !HelpProvider.IsWindows8OrHigher();
            InitCommands();
            InitSocialBlockAddons();
            InitTrackingAddons();
        }

        #endregion
        #region private methods
        private void InitCommands()
        {
            ToggleSocialBlockAddonCommand = new RelayCommand(ToggleSocialBlockAddon);
            ToggleTrackingAddonCommand = new RelayCommand(ToggleTrackingAddon);
            // Closing clears all four tutorial flags, whichever one is open; TutorialBrowserType
            // keeps its last value.
            CloseTutorialCommand = new RelayCommand(x =>
                {
                    ShowFirefoxTutorial = false;
                    ShowTutorial = false;
                    ShowRemovalTutorial = false;
                    ShowOperaRemovalTutorial = false;
                });
            // Both paging commands expect the tutorial's TabControl as their parameter; any other
            // parameter makes them unavailable.
            PreviousTabItemCommand = new RelayCommand(PreviousTabItem, CanPreviousTabItem);
            NextTabItemCommand = new RelayCommand(NextTabItem, CanNextTabItem);
            OpenUrlCommand = new RelayCommand(OpenUrl, CanOpenUrl);
            OpenRemovelUrlCommand = new RelayCommand(OpenRemovelUrl);
            ToggleSocialBlockInfosCommand = new RelayCommand(ToggleSocialBlockInfos);
            ToggleTrackingInfosCommand = new RelayCommand(ToggleTrackingInfos);
        }

        private void InitSocialBlockAddons()
        {
            SocialBlockAddons = new ObservableCollection<SocialBlockBase>(AddonManager.SocialBlockAddons);
            if (!ShowSocialBlockIE)
            {
                // FirstOrDefault gives null when no IE add-on exists; Remove(null) then finds
                // nothing and returns false, leaving the list unchanged.
                SocialBlockAddons.Remove(SocialBlockAddons.FirstOrDefault(x => x.BrowserType == BrowserType.IE));
            }
            foreach (SocialBlockBase addon in SocialBlockAddons)
            {
                // Each handler recomputes the flag over the whole list rather than from the single
                // add-on that changed, so several add-ons switching state keep the flag
                // consistent.
                addon.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName.Equals("CurrentValue"))
                        {
                            OneSocialBlockAddonActive = SocialBlockAddons.Any(x => x.CurrentValue);
                        }
                    };
            }
            // Sets the starting value, because the handlers only react to later changes.
            OneSocialBlockAddonActive = SocialBlockAddons.Any(x => x.CurrentValue);
        }

        private void InitTrackingAddons()
        {
            TrackingAddons = new ObservableCollection<TrackingBase>(AddonManager.TrackingAddons);
            foreach (TrackingBase trackingAddon in TrackingAddons)
            {
                trackingAddon.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName.Equals("CurrentValue"))
                    {
                        OneTrackingAddonActive = TrackingAddons.Any(x => x.CurrentValue);
                    }
                };
            }
            // Starting value for the tracking flag, as for the social-block flag above.
            OneTrackingAddonActive = TrackingAddons.Any(x => x.CurrentValue);
        }

        private static void ShowNoticePopup(BrowserType type)
        {
            var message = "";
            // Only Firefox, IE and Telekom get a message here; any other type that is not Chrome
            // or Chromium, such as Opera, reaches the standard dialog with the message left at its
            // initial value.
            switch (type)
            {
                case BrowserType.Firefox:
                    message = AbSettings.G.Language.GetEntry("BrowserRestartNotice_Firefox");
                    break;
                case BrowserType.IE:
                    message = AbSettings.G.Language.GetEntry("BrowserRestartNotice_IE");
                    break;
                case BrowserType.Telekom:
                    message = AbSettings.G.Language.GetEntry("BrowserRestartNotice_Telekom");
                    break;
            }
            // Chrome and Chromium both get the Chrome dialog; its wording depends on whether that
            // browser is running.
            if (type == BrowserType.Chrome || type == BrowserType.Chromium)
            {
                var dlg = new SocialBlockChromeDialog();
                // The "Chrome1" entry is used when InstallManager reports the browser as not
                // active, and the plain "Chrome" entry when it is active.
                dlg.SetMessage(!InstallManager.IsBrowserActive(type)? AbSettings.G.Language.GetEntry("BrowserRestartNotice_Chrome1") : AbSettings.G.Language.GetEntry("BrowserRestartNotice_Chrome"));
                dlg.SetAdviceMessage(AbSettings.G.Language.GetEntry("BrowserRestartNotice_Chrome2"));
                dlg.ShowDialog();
                return;
            }
            var dlgStandard = new StandardDialog();
            dlgStandard.SetMessage(message);
            dlgStandard.ShowDialog();
        }

        /// <summary>
        /// Telekom shares the Firefox tutorial view. TutorialBrowserType is an auto-property that
        /// raises nothing on its own, which is why its change is announced explicitly at the end.
        /// </summary>
        private void StartTutorial(BrowserType browserType)
        {
            TutorialBrowserType = browserType;
            if (browserType == BrowserType.Firefox || browserType == BrowserType.Telekom)
            {
                ShowFirefoxTutorial = true;
            }
            else
            {
                ShowTutorial = true;
            }
            OnPropertyChanged("TutorialBrowserType");
        }

        /// <summary>
        /// Opera gets its own removal view; every other type uses the common removal tutorial, with
        /// the same explicit notification for TutorialBrowserType.
        /// </summary>
        private void StartRemovalTutorial(BrowserType browserType)
        {
            TutorialBrowserType = browserType;
            if (browserType == BrowserType.Opera)
            {
                ShowOperaRemovalTutorial = true;
            }
            else
            {
                ShowRemovalTutorial = true;
            }
            OnPropertyChanged("TutorialBrowserType");
        }

        #endregion
        #region commands

        private bool CanPreviousTabItem(object obj)
        {
            var control = obj as TabControl;
            // Page 0 is the first tab, so going back is disabled there; a parameter that is not a
            // TabControl also disables it.
            return control != null && control.SelectedIndex > 0;
        }

        private void PreviousTabItem(object obj)
        {
            var control = obj as TabControl;
            if(control != null) control.SelectedIndex--;
        }

        private bool CanNextTabItem(object obj)
        {
            var control = obj as TabControl;
            // Example: for a Firefox install tutorial the count is 3, so pages 0 and 1 can advance
            // (1+1<3 and 2+1<3) but page 2 cannot (3<3 fails). For a type missing from the table
            // the count is 0, so advancing is never allowed.
            return control != null && control.SelectedIndex + 1 < GetTutorialPageCount(TutorialBrowserType);
        }

        private void NextTabItem(object obj)
        {
            var control = obj as TabControl;
            if (control != null) control.SelectedIndex++;
        }

        private void ToggleSocialBlockAddon(object obj)
        {
            try
            {
                // The cast sits inside the try, so a parameter that is not a BrowserType is logged
                // by the catch block instead of escaping.
                var type = (BrowserType)obj;

                var screenActionAllowed = true;

                var addon = SocialBlockAddons.FirstOrDefault(x => x.BrowserType == type);

                //return if addon doesn't exist
                if (addon == null) return;

                // From here on, every path hides the progress bar again, the catch block included;
                // the early return above happens before it is shown.
                MainWindow.Handle.ToggleProgressBar(true);

                var before = addon.CurrentValue;
                //before was off, and now user wants to enable it
                if (before == false && type == BrowserType.IE)
                {
                    //search for blacklist programs like FBvideodownload, FBphotodownload, ...
                    var list = addon.BlacklistProgramFound();
                    // The blacklist check runs only when IE is being enabled; a null or empty list
                    // skips the dialog.
                    if (list != null && list.Count > 0)
                    {
                        //show dialog
                        var dlg = new SocialBlockBlacklistDialog();
                        dlg.SetList(list);
                        var result = dlg.ShowDialog();//user can decide, if he wants to install social block anyway or not
                        // A null dialog result leaves screenActionAllowed true, so only an
                        // explicit false cancels the change.
                        if (result != null)
                        {
                            screenActionAllowed = (bool)result;
                        }
                    }
                }

                //if install screen action is allowed (user has not canceled it)
                if (screenActionAllowed)
                {
                    //show notice popup
                    if (before == false && InstallManager.IsBrowserActive(type))
                    {
                        // The notice appears only when enabling a browser that InstallManager
                        // reports as active; the progress bar is hidden while this modal dialog is
                        // open and shown again before the toggle runs.
                        MainWindow.Handle.ToggleProgressBar(false);
                        ShowNoticePopup(type);
                        MainWindow.Handle.ToggleProgressBar(true);
                    }
                    // The add-on's own command performs the change; if it cannot execute, the
                    // state stays as it was and the flag below reflects that.
                    if (addon.ToggleCurrentValueCommand.CanExecute(null)) addon.ToggleCurrentValueCommand.Execute(null);
                }

                // Recomputed here as well as in the PropertyChanged handler, so the flag is
                // current even if the add-on raises no CurrentValue notification.
                OneSocialBlockAddonActive = SocialBlockAddons.Any(x => x.CurrentValue);

                MainWindow.Handle.ToggleProgressBar(false);
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Error while toggling SocialBlock addon.");
                AbSettings.G.log(ex);
                // Hides the progress bar so a failure does not leave it showing; the flag is not
                // recomputed on this path.
                MainWindow.Handle.ToggleProgressBar(false);
            }
        }

        private void ToggleTrackingAddon(object obj)
        {
            // There is no try block here, so a parameter that is not a BrowserType makes this cast
            // throw to the caller.
            var type = (BrowserType)obj;
            var addon = TrackingAddons.FirstOrDefault(x => x.BrowserType == type);

            //return if addon doesn't exist
            if (addon == null) return;

            // CurrentValue is not changed here: an active add-on opens the removal tutorial and an
            // inactive one opens the install tutorial.
            if (addon.CurrentValue)
            {
                StartRemovalTutorial(type);
            }
            else
            {
                StartTutorial(type);
            }
        }

        private bool CanOpenUrl(object obj)
        {
            // The Others type is always allowed. Any other type needs the browser to be not
            // active, or its user-agent setting to be not applied, which matches OpenUrl clearing
            // that setting before it launches.
            if (TutorialBrowserType == BrowserType.Others) return true;
            return (!InstallManager.IsBrowserActive(TutorialBrowserType)) || (!SettingManager.CheckUserAgentSetting(TutorialBrowserType));
        }

        private void OpenUrl(object obj)
        {
            var url = Tracking.GetTrackingUrlForBrowserType(TutorialBrowserType, false);

            //Remove UserAgent if applied.
            if (SettingManager.CheckUserAgentSetting(TutorialBrowserType))
            {
                SettingManager.SetUserAgentSetting(TutorialBrowserType, false);
            }

            var executable = StaticBrowserProperties.GetBrowserExecutable(TutorialBrowserType);
            // The URL is wrapped in double quotes so it reaches the browser as one argument even
            // if it has spaces. Disposing the Process object releases its handle but does not
            // close the browser that was started.
            using (var p = new Process() { StartInfo = { UseShellExecute = true, FileName = executable, Arguments = "\"" + url + "\"" } })
            {
                p.Start();
            }
            // Passes the same parameter on, so when it is the tutorial TabControl the tutorial
            // moves one page forward, subject to CanNextTabItem.
            if (NextTabItemCommand.CanExecute(obj)) NextTabItemCommand.Execute(obj);
        }

        private void OpenRemovelUrl(object obj)
        {
            // Unlike OpenUrl, this leaves the user-agent setting alone and does not change the
            // tutorial page.
            string url = Tracking.GetRemovalUrlForBrowserType(TutorialBrowserType);

            string executable = StaticBrowserProperties.GetBrowserExecutable(TutorialBrowserType);
            using (var p = new Process() { StartInfo = { UseShellExecute = true, FileName = executable, Arguments = "\"" + url + "\"" } })
            {
                p.Start();
            }
        }

        private void ToggleSocialBlockInfos(object obj)
        {
            // Each call flips the panel, so two calls return it to its previous state.
            ShowSocialBlockInfos = !ShowSocialBlockInfos;
        }

        private void ToggleTrackingInfos(object obj)
        {
            ShowTrackingInfos = !ShowTrackingInfos;
        }

        private int GetTutorialPageCount(BrowserType browserType)
        {
            // The table is chosen by which tutorial flags are set, not by the browser; with no
            // install tutorial open, the removal table is used.
            if (ShowFirefoxTutorial || ShowTutorial)
            {
                // For a missing key, FirstOrDefault on a dictionary yields a default KeyValuePair,
                // so the result is 0 rather than an exception. Example: Opera gives 4 here and 3
                // from the removal table.
                return TutorialPageCount.FirstOrDefault(x => x.Key == browserType).Value;
            }
            return RemovalTutorialPageCount.FirstOrDefault(x => x.Key == browserType).Value;
        }

        #endregion
    }
}
