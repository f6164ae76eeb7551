using System.ComponentModel;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// Whether Google Analytics is blocked, with a switch.
    /// </summary>
    public partial class GooglePage
    {
        public GooglePage()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            DataContext = AntiBrowserSpyViewModel.Instance.TabAntiSpionageViewModel;
        }
    }
}
