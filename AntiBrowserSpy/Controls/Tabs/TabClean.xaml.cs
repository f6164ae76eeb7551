/*
 * Builds the cleaning tab strip in code after the XAML loads. It adds a selected cleanup-status
 * tab and a system tab holding MruPage, then one tab per installed browser. Each browser header
 * binds its title and tooltip to the browser's Name, its label to CleaningCount and its active
 * flag to IsActive. The most recently built instance is kept statically, and ShowCleaningCount
 * lets other code set a header's label and active flag by tab position.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using AntiBrowserSpy.Controls.Pages;
using AntiBrowserSpy.Utils;
using AntiBrowserSpy.ViewModel;
using AntiBrowserSpyResources.Controls.Icons;

namespace AntiBrowserSpy.Controls.Tabs
{
   /// <summary>
   ///    Interaction logic for TabClean.xaml
   /// </summary>
   public partial class TabClean
   {
      /// <summary>
      /// Holds the most recently constructed control. It is assigned before the design-mode check,
      /// so it is set even inside the designer.
      /// </summary>
      public static TabClean Instance;

      public TabClean()
      {
         InitializeComponent();
         Instance = this;

         // In the designer no view model is attached and no tabs are added.
         if(DesignerProperties.GetIsInDesignMode(this))
            return;

         DataContext = AntiBrowserSpyViewModel.Instance;

         // Cleanup status becomes index 0 and the system tab index 1, so browser tabs start at
         // index 2.
         SetupStatusCleanupPage();
         SetupMruPage();

         // Browsers that are not installed get no tab, which shifts the indexes of those that
         // follow.
         foreach(var browserViewModel in AntiBrowserSpyViewModel.Instance.BrowserViewModels.Where(x => x.IsInstalled))
         {
            var tabHeader = new SubTabHeader();
            var subBind = new Binding("Name")
            {
               Source = browserViewModel
            };

            tabHeader.SetBinding(SubTabHeader.TitleProperty, subBind);
            tabHeader.SetBinding(ToolTipProperty, subBind);
            tabHeader.Icon = BaseIconHelper.GetBaseIcon(browserViewModel.BrowserType);

            var subLabelBinding = new Binding("CleaningCount")
            {
               Source = browserViewModel
            };

            tabHeader.SetBinding(SubTabHeader.LabelContentProperty, subLabelBinding);

            var isActiveBinding = new Binding("IsActive")
            {
               Source = browserViewModel
            };

            tabHeader.SetBinding(SubTabHeader.IsActiveProperty, isActiveBinding);

            var tab = new TabItem
            {
               Header = tabHeader,
               Content = new BrowserCleaningPage(browserViewModel)
            };

            TabControl.Items.Add(tab);
         }
         // Runs only after every browser tab exists.
         AntiBrowserSpyViewModel.Instance.TabCleanViewModel.UpdateGlobalCleaningCount();
      }

      /// <summary>
      /// pos counts the two fixed tabs too, so the first installed browser is pos 2. A pos past the
      /// end, or a header that is not a SubTabHeader, makes this a no-op. The count is written as
      /// decimal text, so 3 becomes "3".
      /// </summary>
      public void ShowCleaningCount(int pos, int count, bool isActive)
      {
         if(pos >= TabControl.Items.Count)
            return;

         var item = TabControl.Items[pos] as TabItem;
         if(item == null)
            return;

         var headerItem = item.Header as SubTabHeader;
         if(headerItem == null)
            return;

         headerItem.LabelContent = count.ToString();
         headerItem.IsActive = isActive;
      }

      public void SetupStatusCleanupPage()
      {
         var statusCleanupTabHeader = new SubTabHeader();
         var bind = new Binding("Bereinigungsstatus")
         {
            Source = LanguageStrings.Instance
         };

         statusCleanupTabHeader.SetBinding(SubTabHeader.TitleProperty, bind);
         statusCleanupTabHeader.SetBinding(ToolTipProperty, bind);
         statusCleanupTabHeader.Icon = new Clean
         {
            Color = Brushes.Black,
            MouseOverColor = Brushes.White
         };

         // IsSelected makes the cleanup status the tab shown first.
         var cleaningTab = new TabItem
         {
            Header = statusCleanupTabHeader,
            Content = new StatusCleanupPage(),
            IsSelected = true
         };

         TabControl.Items.Add(cleaningTab);
      }

      public void SetupMruPage()
      {
         var mruTabHeader = new SubTabHeader();
         var bind = new Binding("SystemTab")
         {
            Source = LanguageStrings.Instance
         };

         mruTabHeader.SetBinding(SubTabHeader.TitleProperty, bind);
         mruTabHeader.SetBinding(ToolTipProperty, bind);
         // The system tab reuses the Analytics icon.
         mruTabHeader.Icon = new Analytics
         {
            Color = Brushes.Black,
            MouseOverColor = Brushes.White
         };

         var mruTab = new TabItem
         {
            Header = mruTabHeader,
            Content = new MruPage()
         };

         TabControl.Items.Add(mruTab);
      }
   }

   
}
