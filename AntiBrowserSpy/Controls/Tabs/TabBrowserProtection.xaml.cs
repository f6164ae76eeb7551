using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Tabs
{
    /// <summary>
    /// The browser protection tab: the social block carousel, the tracking add-ons and the
    /// tutorials that guide through installing or removing a tracking add-on.
    /// </summary>
    public partial class TabBrowserProtection
    {
        public TabBrowserProtection()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            DataContext = AntiBrowserSpyViewModel.Instance.TabBrowserProtectionViewModel;
        }

        /// <summary>A tutorial starts at its first page each time it opens.</summary>
        private void TutorialShown(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((TabControl)sender).SelectedIndex = 0;
        }
    }
}
