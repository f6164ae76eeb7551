/*
 * Code-behind for a settings tab that fills its description panel whenever any setting raises the
 * static long-description event, translating the title and text through the language lookup, and
 * that attaches a suggestion view model outside the designer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using AbSettings;
using AntiBrowserSpyLibrary.Setting;

namespace AntiBrowserSpy.Controls.Tabs
{
    /// <summary>
    /// Interaction logic for TabSecurity.xaml
    /// </summary>
    public partial class TabSecurity
    {
        public TabSecurity()
        {
            InitializeComponent();
            // The subscription is made before the design-mode check, so it also happens in the
            // designer.
            SettingBase.ShowLongDescriptionEvent += ShowLongDescriptionEvent;

            // In the designer the constructor stops here and leaves DataContext unset.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            DataContext = new ViewModel.SuggestionViewModel();
        }

        private void ShowLongDescriptionEvent(string title, string description, BitmapImage icon, bool defaultValue)
        {
            // A null icon shows the notice and hides the default-setting grid; a non-null icon
            // does the reverse, so exactly one of the two is visible.
            Notice.Visibility = icon != null ? Visibility.Collapsed : Visibility.Visible;
            SettingIcon.Source = icon;
            SettingTitle.Text = G.Language.GetEntry(title);
            LongDescription.Text = G.Language.GetEntry(description);
            DefaultSettingGrid.Visibility = icon != null ? Visibility.Visible : Visibility.Collapsed;
            DefaultSettingToggleButton.PreferredValue = defaultValue;
            DefaultSettingToggleButton.Status = defaultValue;
        }
    }
}
