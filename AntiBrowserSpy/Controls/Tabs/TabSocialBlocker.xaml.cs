/*
 * Code-behind for the social blocker tab: at run time it binds to the shared view model singleton
 * and hands its loaded ScrollViewer to TabBrowserProtectionViewModel.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Tabs
{
	public partial class TabSocialBlocker
	{
		public TabSocialBlocker()
		{
			InitializeComponent();
			if (DesignerProperties.GetIsInDesignMode(this))
				return;
			DataContext = AntiBrowserSpyViewModel.Instance;
		}

		private void ScrollViewerLoaded(object sender, RoutedEventArgs e)
		{
			AntiBrowserSpyViewModel.Instance.TabBrowserProtectionViewModel.ScrollViewer = sender as ScrollViewer;
		}
	}
}
