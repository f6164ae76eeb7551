/*
 * Builds the page from its XAML, then binds it to the shared view model instance, except inside
 * the designer.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AntiBrowserSpy.ViewModel;

namespace AntiBrowserSpy.Controls.Pages
{
  /// <summary>
  ///     Interaction logic for StatusBackupPage.xaml
  /// </summary>
  public partial class StatusBackupPage : UserControl
  {
    public StatusBackupPage()
    {
      InitializeComponent();

      // Returns early so the designer never touches the singleton.
      if (DesignerProperties.GetIsInDesignMode(this))
      {
        return;
      }

      DataContext = AntiBrowserSpyViewModel.Instance;
    }
  }
}
