using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// The settings of one browser, merged across its profiles.
    /// </summary>
    public partial class BrowserSettingPage
    {
        public BrowserSettingPage(BrowserViewModel browserViewModel)
        {
            InitializeComponent();
            DataContext = browserViewModel;
        }
    }
}
