/*
 * A general-purpose popup whose title and text callers set after construction through ChangeTitle
 * and ChangeMessage. While it is open, the main window shows its popup overlay.
 */
using System.ComponentModel;
using AntiBrowserSpy.View;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Interaction logic for SettingDescriptionDialog.xaml
    /// </summary>
    public partial class SettingDescriptionDialog
    {
        public SettingDescriptionDialog()
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
        }

       public void ChangeMessage(string msg)
        {
            TextContent.Text = msg;
        }

       public void ChangeTitle(string title)
       {
           Title.Text = title;
       }

       private void Window_Closing(object sender, CancelEventArgs e)
       {
           // Removes the overlay that Window_Loaded turned on and hands focus back to the main
           // window.
           MainWindow.Handle.TogglePopupOverlay(false);
           MainWindow.Handle.Activate();
       }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow.Handle.TogglePopupOverlay(true);
        }
    }
}
