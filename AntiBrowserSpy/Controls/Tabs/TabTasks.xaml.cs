using System.ComponentModel;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Tabs
{
    /// <summary>
    /// The Tasks tab: the scheduled cleanup and the scheduled backup, each page with its own view
    /// model.
    /// </summary>
    public partial class TabTasks
    {
        public TabTasks()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            DataContext = AntiBrowserSpyViewModel.Instance.TabTasksViewModel;
        }
    }
}
