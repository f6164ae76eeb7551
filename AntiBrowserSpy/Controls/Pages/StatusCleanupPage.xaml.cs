using System.ComponentModel;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// The pending cleaning of all browsers and "clean all".
    /// </summary>
    public partial class StatusCleanupPage
    {
        public StatusCleanupPage()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            DataContext = AntiBrowserSpyViewModel.Instance.StatusCleanupPageViewModel;
        }
    }
}
