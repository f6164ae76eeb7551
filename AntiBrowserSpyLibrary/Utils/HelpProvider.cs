/*
 * Small environment checks: whether code runs in the WPF designer and whether Windows is at least
 * version 8.
 */
using System.ComponentModel;
using System.Windows;
using AbCommons;

namespace AntiBrowserSpyLibrary.Utils
{
    public static class HelpProvider
    {
        /// <summary>True while the code runs inside the XAML designer.</summary>
        public static bool IsDesign
        {
            // A new DependencyObject exists only to query design mode.
            get { return DesignerProperties.GetIsInDesignMode(new DependencyObject()); }
        }

        public static bool IsWindows8OrHigher()
        {
            return WindowsVersionInfo.Version >= WindowsVersion.Windows8;
        }
    }
}
