using System.ComponentModel;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// The global settings beside the description panel.
    /// </summary>
    public partial class SecurityPage
    {
        public SecurityPage()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            DataContext = new SecurityPageViewModel();
        }
    }
}
