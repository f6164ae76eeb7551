/*
 * Builds the anti-spying tab strip in code after the XAML loads. It adds a selected status tab, an
 * analytics tab and a common-security tab, then one tab per installed browser. Each tab gets a
 * SubTabHeader whose title and tooltip are bound to a localized string or to the browser's name.
 * Browser headers also bind their label to WrongSettingsCount and their active flag to IsActive.
 * The most recently built instance is exposed statically, and ShowPreferredSettingsCount lets
 * other code set a header's label and active flag by tab position.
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
   public partial class TabAntiSpionage
   {
      /// <summary>
      /// Holds the most recently constructed control. It is assigned before the design-mode check,
      /// so it is set even inside the designer.
      /// </summary>
      public static TabAntiSpionage Instance;

      public TabAntiSpionage()
      {
         InitializeComponent();

         Instance = this;

         // In the designer no view model is attached and no tabs are added, so only the XAML
         // content appears.
         if(DesignerProperties.GetIsInDesignMode(this))
            return;

         DataContext = AntiBrowserSpyViewModel.Instance;

         // The order of these calls fixes the tab positions: status is index 0, analytics index 1
         // and security index 2, so browser tabs start at index 3.
         SetupStatus();
         SetupAnalytics();
         SetupSecurity();

         // Browsers that are not installed get no tab, so a browser's index depends on how many
         // installed browsers come before it.
         foreach(var browserViewModel in
                   AntiBrowserSpyViewModel.Instance.BrowserViewModels.Where(x => x.IsInstalled))
         {
            var tabHeader = new SubTabHeader();
            // One binding object serves both the title and the tooltip, so both follow the
            // browser's Name.
            var subBind = new Binding("Name")
            {
               Source = browserViewModel
            };

            tabHeader.SetBinding(SubTabHeader.TitleProperty, subBind);
            tabHeader.SetBinding(ToolTipProperty, subBind);
            tabHeader.Icon = BaseIconHelper.GetBaseIcon(browserViewModel.BrowserType);

            var subLabelBinding = new Binding("WrongSettingsCount")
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
               Content = new BrowserSettingPage(browserViewModel)
            };

            TabControl.Items.Add(tab);
         }

         // Runs last, once every browser tab has been added.
         AntiBrowserSpyViewModel.Instance.TabAntiSpionageViewModel.UpdateGlobalSettingsCount();
      }


      /// <summary>
      /// pos indexes all tabs, including the three fixed ones, so the first installed browser is
      /// pos 3. A pos past the end, or a tab whose header is not a SubTabHeader, leaves everything
      /// unchanged.
      /// </summary>
      public void ShowPreferredSettingsCount(int pos, int count, bool isActive)
      {
         if(pos >= TabControl.Items.Count)
            return;

         var item = TabControl.Items[pos] as TabItem;
         if(item == null)
            return;

         var headerItem = item.Header as SubTabHeader;
         if(headerItem == null)
            return;

         // The count is shown as its decimal text, so 4 becomes "4".
         headerItem.LabelContent = count.ToString();
         headerItem.IsActive = isActive;
      }

      public void SetupStatus()
      {
         var statusTabHeader = new SubTabHeader();
         var bind = new Binding("Sicherheitsstatus")
         {
            Source = LanguageStrings.Instance
         };

         statusTabHeader.SetBinding(SubTabHeader.TitleProperty, bind);
         statusTabHeader.SetBinding(ToolTipProperty, bind);
         statusTabHeader.Icon = new SystemIcon
         {
            Color = Brushes.Black,
            MouseOverColor = Brushes.White
         };

         // IsSelected makes the status tab the one shown first.
         var statusTab = new TabItem
         {
            Header = statusTabHeader,
            Content = new StatusConfigPage(),
            IsSelected = true
         };

         TabControl.Items.Add(statusTab);
      }

      public void SetupAnalytics()
      {
         var analyticsTabHeader = new SubTabHeader();
         var bind = new Binding("GoogleAnalytics")
         {
            Source = LanguageStrings.Instance
         };

         analyticsTabHeader.SetBinding(SubTabHeader.TitleProperty, bind);
         analyticsTabHeader.SetBinding(ToolTipProperty, bind);
         analyticsTabHeader.Icon = new Analytics
         {
            Color = Brushes.Black,
            MouseOverColor = Brushes.White
         };

         var analyticsTab = new TabItem
         {
            Header = analyticsTabHeader,
            Content = new GooglePage()
         };

         // Visibility is copied once here rather than bound, so the tab keeps whatever
         // ShowGoogleAnalytics held at construction.
         analyticsTab.Visibility = AntiBrowserSpyViewModel.Instance.TabAntiSpionageViewModel.ShowGoogleAnalytics;
         TabControl.Items.Add(analyticsTab);
      }

      public void SetupSecurity()
      {
         var securityTabHeader = new SubTabHeader();
         var bind = new Binding("CommonSecurity")
         {
            Source = LanguageStrings.Instance
         };

         securityTabHeader.SetBinding(SubTabHeader.TitleProperty, bind);
         securityTabHeader.SetBinding(ToolTipProperty, bind);
         securityTabHeader.Icon = new CommonSecurity
         {
            Color = Brushes.Black,
            MouseOverColor = Brushes.White
         };

         var securityTab = new TabItem
         {
            Header = securityTabHeader,
            Content = new SecurityPage()
         };

         TabControl.Items.Add(securityTab);
      }
   }
}
