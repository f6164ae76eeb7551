using System.ComponentModel;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// The AntiSpy status: wrong settings, browser mask and last backup, and "optimize all".
    /// </summary>
    public partial class StatusConfigPage
    {
        public StatusConfigPage()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            DataContext = AntiBrowserSpyViewModel.Instance.StatusConfigPageViewModel;
        }
    }
}
