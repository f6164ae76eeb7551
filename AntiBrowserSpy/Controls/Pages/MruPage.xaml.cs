using System.ComponentModel;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
    /// <summary>
    /// Windows' traces (jump lists, recent documents, address bar history) and their cleaning.
    /// </summary>
    public partial class MruPage
    {
        public MruPage()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            DataContext = AntiBrowserSpyViewModel.Instance.TabCleanViewModel;
        }
    }
}
