using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using AntiBrowserSpyLibrary.Entities;
using AntiBrowserSpyLibrary.Setting;
using BrowserMask.View;

namespace BrowserMask.ViewModel
{
    /// <summary>
    /// Shows the notifications at the bottom right of the screen. Callable from any thread: the
    /// view model and its window are made on the UI thread before the call returns.
    /// </summary>
    public class NotificationManager
    {
        /// <summary>Asks whether the changed settings of these browsers shall be restored.</summary>
        public void ShowNotification(List<BrowserEntity> browsers)
        {
            Show(() => new SettingsChangedNotificationWindow(), () => new SettingsChangedNotificationViewModel(browsers));
        }

        /// <summary>Tells which settings were restored.</summary>
        public void ShowNotification(IEnumerable<BrowserSetting> settings)
        {
            Show(() => new SettingsOptimizedNotificationWindow(), () => new SettingsOptimizedNotificationViewModel(settings));
        }

        private static void Show(Func<Window> createWindow, Func<NotificationViewModel> createViewModel)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var viewModel = createViewModel();
                var window = createWindow();
                window.DataContext = viewModel;
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(viewModel.Duration) };
                EventHandler close = (s, e) => window.Close();
                timer.Tick += close;
                viewModel.CloseRequested += close;
                window.Closed += (s, e) =>
                {
                    timer.Stop();
                    viewModel.CloseRequested -= close;
                };
                window.Show();
                window.Left = SystemParameters.WorkArea.Right - window.ActualWidth - 8;
                window.Top = SystemParameters.WorkArea.Bottom - window.ActualHeight - 8;
                timer.Start();
            }));
        }
    }
}
