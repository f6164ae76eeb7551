using System;
using System.Windows.Input;
using AntiBrowserSpyLibrary.Utils;

namespace BrowserMask.ViewModel
{
    public enum NotificationType
    {
        BrowserOptimized
    }

    /// <summary>Base of the notifications: a small window that closes after Duration seconds.</summary>
    public abstract class NotificationViewModel : ViewModelBase
    {
        protected NotificationViewModel(NotificationType notificationType)
        {
            NotificationType = notificationType;
            CloseNotificationCommand = new RelayCommand(x => CloseRequested?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Raised by CloseNotificationCommand; the window showing this notification closes.</summary>
        public event EventHandler CloseRequested;

        public NotificationType NotificationType { get; private set; }

        /// <summary>Seconds the notification stays open.</summary>
        public int Duration { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public ICommand CloseNotificationCommand { get; private set; }
    }
}
