namespace AntiBrowserSpy.View
{
    /// <summary>
    /// The start-up splash screen; at most one is shown at a time.
    /// </summary>
    public partial class SplashScreenWindow
    {
        private static SplashScreenWindow _instance;

        public SplashScreenWindow()
        {
            InitializeComponent();
        }

        public static void ShowForm()
        {
            if (_instance != null)
                return;
            _instance = new SplashScreenWindow();
            _instance.Show();
        }

        /// <summary>Closes the splash screen if one is shown.</summary>
        public static void CloseForm()
        {
            if (_instance == null)
                return;
            _instance.Close();
            _instance = null;
        }
    }
}
