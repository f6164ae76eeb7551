using System.Windows.Media;
using AntiBrowserSpy.View;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Dialogs
{
    /// <summary>
    /// Asks for the password of a backup file; OK (DialogResult true) through the view model,
    /// Cancel gives false. The header drags the window.
    /// </summary>
    public partial class PasswordDialog
    {
        public PasswordDialog()
        {
            Owner = MainWindow.Handle;
            InitializeComponent();
            DataContext = new PasswordDialogViewModel(this);
        }

        /// <summary>Replaces the two lines above the password box.</summary>
        public void ChangeTitle(string title1, string title2)
        {
            Title1.Text = title1;
            Title2.Text = title2;
        }

        /// <summary>Marks the form red (after a wrong password) or clears the mark.</summary>
        public void SetFormBackgroundRed(bool red)
        {
            Form.Background = red ? (Brush)FindResource("AbsRed") : null;
        }
    }
}
