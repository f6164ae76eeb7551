/*
 * View model for PasswordDialog: dragging the header moves the window, and the proceed command
 * sets DialogResult to true, which ends a dialog shown with ShowDialog.
 */
using AntiBrowserSpy.Dialogs;
using AntiBrowserSpyLibrary.Utils;
using System.Windows;
using System.Windows.Input;

namespace AntiBrowserSpy.ViewModel
{
    public class PasswordDialogViewModel : ViewModelBase<Window>
    {

        public ICommand ProceedButton { get; set; }

        public PasswordDialogViewModel(Window window) : base(window)
        {
            InitWindowDragging();
            ProceedButton = new RelayCommand(Proceed);
        }

        /// <summary>
        /// Casts Model to PasswordDialog, so the window passed to the constructor must be one.
        /// </summary>
        private void InitWindowDragging()
        {
            ((PasswordDialog)Model).Header.MouseLeftButtonDown += (d, e) =>
            {
                Model.DragMove();
            };
        }

        private void Proceed(object obj)
        {
            Model.DialogResult = true;
        }
    }
}
