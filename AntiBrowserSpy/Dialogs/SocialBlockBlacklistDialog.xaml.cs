using System.Collections.Generic;
using System.Windows;
using AntiBrowserSpy.View;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Lists the installed programs the social block is known to break: true turns it on anyway,
    /// false (Cancel) leaves it off.
    /// </summary>
    public partial class SocialBlockBlacklistDialog
    {
        public SocialBlockBlacklistDialog()
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
        }

        public void SetList(List<string> programs)
        {
            ProgramList.ItemsSource = programs;
        }

        private void AnywayClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
