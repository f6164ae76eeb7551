using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// The cleaning types of one browser with their stored checks, its count and its cleaning.
    /// </summary>
    public partial class BrowserCleaningPage
    {
        public BrowserCleaningPage(BrowserViewModel browserViewModel)
        {
            InitializeComponent();
            DataContext = browserViewModel;
        }
    }
}
