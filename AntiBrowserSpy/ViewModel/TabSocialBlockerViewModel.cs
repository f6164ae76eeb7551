/*
 * Toggles the social-block add-on for one browser from the social blocker tab. ToggleAddon finds
 * the add-on for the given BrowserType in the parent's
 * TabBrowserProtectionViewModel.SocialBlockAddons and shows the progress bar. When IE is being
 * enabled, it first lets a blacklist dialog cancel the change, and it shows a restart notice if
 * the browser is running while it is enabled. It then runs the add-on's own toggle command. Errors
 * are logged and the progress bar is hidden.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using AbSettings;
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpy.View;
using AntiBrowserSpyLibrary.Manager;
using AntiBrowserSpyLibrary.SocialBlock;
using AntiBrowserSpyLibrary.Utils;
using RelayCommand = AntiBrowserSpyLibrary.Utils.RelayCommand;

namespace AntiBrowserSpy.ViewModel
{
    public class TabSocialBlockerViewModel : ViewModelBase<AntiBrowserSpyViewModel>
    {
        public ICommand ToggleAddonButton { get; set; }
        
        public bool ShowSocialBlockIE { get; set; }

        private ScrollViewer _scrollViewer;

        public ScrollViewer ScrollViewer
        {
            get { return _scrollViewer; }
            set
            {
                _scrollViewer = value;
                OnPropertyChanged("ScrollViewer");
            }
        }

        public TabSocialBlockerViewModel(AntiBrowserSpyViewModel antiBrowserSpyViewModel) : base(antiBrowserSpyViewModel)
        {
            // The IE social block is shown only below Windows 8.
            ShowSocialBlockIE = !HelpProvider.IsWindows8OrHigher();

            InitCommands();
        }

        private void InitCommands()
        {
            ToggleAddonButton = new RelayCommand(ToggleAddon);
        }

        /// <summary>
        /// Firefox and IE get a standard dialog with their own notice text. Chrome gets its own
        /// dialog, whose message depends on whether Chrome is running, plus an advice line. Any
        /// other type gets a standard dialog with an empty message.
        /// </summary>
        private static void ShowNoticePopup(BrowserType type)
        {
            string message = "";
            switch (type)
            {
                case BrowserType.Firefox:
                    message = AbSettings.G.Language.GetEntry("BrowserRestartNotice_Firefox");
                    break;
                case BrowserType.IE:
                    message = AbSettings.G.Language.GetEntry("BrowserRestartNotice_IE");
                    break;
            }

            if (type == BrowserType.Chrome)
            {
                var dialog = new SocialBlockChromeDialog();

                dialog.SetMessage(InstallManager.IsBrowserActive(BrowserType.Chrome)
                    ? AbSettings.G.Language.GetEntry("BrowserRestartNotice_Chrome")
                    : AbSettings.G.Language.GetEntry("BrowserRestartNotice_Chrome1"));

                dialog.SetAdviceMessage(AbSettings.G.Language.GetEntry("BrowserRestartNotice_Chrome2"));

                dialog.ShowDialog();
                return;
            }

            var standardDialog = new StandardDialog();

            standardDialog.SetMessage(message);

            standardDialog.ShowDialog();
        }

        private void ToggleAddon(object obj)
        {
            try
            {
                // The command parameter must be a BrowserType; any other value makes the cast
                // throw, and the catch below logs it.
                var browserType = (BrowserType) obj;
                var doCompleteSocialBlock = true;

                // SocialBlockAddon holen
                var socialBlockAddon = Model.TabBrowserProtectionViewModel.SocialBlockAddons.FirstOrDefault(x => x.BrowserType == browserType);

                // An unknown type returns before the progress bar is shown, so nothing needs to be
                // reset.
                if (socialBlockAddon == null)
                    return;

                MainWindow.Handle.ToggleProgressBar(true);

                // SocialBlock Active-Status merken
                var oldActiveStatus = socialBlockAddon.CurrentValue;

                // Blacklist prüfen bei einem Internet Explorer
                if (!oldActiveStatus && browserType == BrowserType.IE)
                {
                    // The blacklist is consulted only when IE's block is being turned on, not when
                    // it is turned off.
                    var brokenEntries = socialBlockAddon.BlacklistProgramFound();

                    if (brokenEntries != null && brokenEntries.Count > 0)
                    {
                        var dialog = new SocialBlockBlacklistDialog();

                        dialog.SetList(brokenEntries);

                        var result = dialog.ShowDialog();

                        // A null dialog result keeps the toggle going, and false cancels it. For
                        // example, if the user cancels the dialog, doCompleteSocialBlock becomes
                        // false and only the progress bar is reset.
                        if (result != null)
                            doCompleteSocialBlock = (bool) result;
                    }
                }

                // SocialBlock umschalten
                if (doCompleteSocialBlock)
                {
                    // Hinweis bei aktiven Browser-Prozess anzeigen
                    if (!oldActiveStatus && InstallManager.IsBrowserActive(browserType))
                    {
                        // The progress bar is hidden while the modal notice is open and shown
                        // again afterwards for the toggle itself.
                        MainWindow.Handle.ToggleProgressBar(false);
                        ShowNoticePopup(browserType);
                        MainWindow.Handle.ToggleProgressBar(true);
                    }

                    // If CanExecute is false, nothing is toggled, but the progress bar is still
                    // hidden below.
                    if (socialBlockAddon.ToggleCurrentValueCommand.CanExecute(null))
                        socialBlockAddon.ToggleCurrentValueCommand.Execute(null);
                }

                MainWindow.Handle.ToggleProgressBar(false);
            }
            catch (Exception ex)
            {
                // Any failure, including an invalid parameter, is logged, and the progress bar is
                // hidden so it does not stay visible.
                AbSettings.G.log("Error while toggle social block addon.");
                AbSettings.G.log(ex);
                MainWindow.Handle.ToggleProgressBar(false);
            }
        }
    }

}
