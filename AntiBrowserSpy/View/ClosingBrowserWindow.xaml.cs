/*
 * Code-behind for the window that warns about running browsers. The constructor publishes the
 * window as the static Instance that ClosingBrowserViewModel uses for all window access. It
 * requires a non-blank Year setting and, outside the designer, attaches a new
 * ClosingBrowserViewModel. Loading the window closes the splash screen, and closing it raises the
 * static OpenSplashScreen event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using AntiBrowserSpy.ViewModel;
using AbSettings;

namespace AntiBrowserSpy.View
{
    /// <summary>
    /// Interaktionslogik für ClosingBrowserWindow.xaml
    /// </summary>
    public partial class ClosingBrowserWindow
    {
        public static ClosingBrowserWindow Instance { get; set; }

        public bool CloseABS { get; set; }

        public delegate void OpenSplashScreenDelegate();

        public static event OpenSplashScreenDelegate OpenSplashScreen;

        public ClosingBrowserWindow()
        {
            InitializeComponent();

            // Instance must be assigned before the view model is created below, because the
            // ClosingBrowserViewModel constructor reaches Header through
            // ClosingBrowserWindow.Instance.
            Instance = this;

            Year.Text = Properties.Settings.Default.Year;

            // This check runs before the design-mode check, so a blank or whitespace Year also
            // stops construction in the designer.
            if (string.IsNullOrWhiteSpace(Year.Text))
                throw new Exception("Year must be defined");

            // Um Fehler bzw. Warnings bei bei der Anzeige im Designer zu vermeiden, wird frühzeitig der Konstruktor beendet
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // Trotzdem Fenster anzeigen.
                Visibility = Visibility.Visible;
                return;
            }

            DataContext = new ClosingBrowserViewModel();
        }

        public void InitialApplicationStartCheck()
        {
            ((ClosingBrowserViewModel)DataContext).InitialApplicationStartCheck();
        }

        private void ClosingBrowserWindow_OnClosing(object sender, CancelEventArgs e)
        {
            AbSettings.G.log("Start Splashscreen - OnClosing");

            // With no subscribers the close proceeds without opening a splash screen.
            if (OpenSplashScreen != null)
                OpenSplashScreen.Invoke();
        }

        private void ClosingBrowserWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            SplashScreenWindow.CloseForm();
        }
    }
}
