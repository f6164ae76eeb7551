/*
 * Converts a BrowserType into a newly built icon control drawn in light gray for both its normal
 * and its mouse-over colour, for use in one-way WPF bindings. Seven browser types have their own
 * icon class here. Any other type is passed to BaseIconHelper.GetBaseIcon with the same two
 * brushes. In the designer the converter returns null, and converting back throws.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using AntiBrowserSpy.Utils;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyResources.Controls.Icons;
using System.Windows.Media;

namespace AntiBrowserSpy.Converters
{
    [ValueConversion(typeof(BrowserType), typeof(System.Windows.Controls.UserControl))]
    public class BrowserTypeToGrayIconConverter : IValueConverter
    {
        /// <summary>
        /// Created on first use and only serves as the DependencyObject that
        /// DesignerProperties.GetIsInDesignMode needs, because a converter is not itself an
        /// element.
        /// </summary>
        private FrameworkElement _fe;
        private FrameworkElement Fe
        {
            get { return _fe ?? (_fe = new FrameworkElement()); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // In the designer no icon control is built, so the binding receives null instead of a
            // control.
            if (DesignerProperties.GetIsInDesignMode(Fe))
                return null;

            // Use this gray icons only for the social block
            switch ((BrowserType) value)
            {
                case BrowserType.Firefox:
                    return new Firefox()
                    {
                        Color = Brushes.LightGray,
                        MouseOverColor = Brushes.LightGray
                    };
                case BrowserType.Chrome:
                    return new Chrome()
                    {
                        Color = Brushes.LightGray,
                        MouseOverColor = Brushes.LightGray
                    };
                case BrowserType.IE:
                    return new IE()
                    {
                        Color = Brushes.LightGray,
                        MouseOverColor = Brushes.LightGray
                    };
                case BrowserType.Edge:
                    return new Edge()
                    {
                        Color = Brushes.LightGray,
                        MouseOverColor = Brushes.LightGray
                    };
                case BrowserType.Safari:
                    return new Safari()
                    {
                        Color = Brushes.LightGray,
                        MouseOverColor = Brushes.LightGray
                    };
                case BrowserType.Opera:
                    return new Opera()
                    {
                        Color = Brushes.LightGray,
                        MouseOverColor = Brushes.LightGray
                    };
                case BrowserType.Telekom:
                    return new Telekom()
                    {
                        Color = Brushes.LightGray,
                        MouseOverColor = Brushes.LightGray
                    };

                // The other Chromium-family browsers get the icon BaseIconHelper gives them.
                default:
                    // The enum value is passed on unchanged, and the helper decides which icon to
                    // build for it, using the same light gray for both brushes.
                    return BaseIconHelper.GetBaseIcon((BrowserType) value, Brushes.LightGray, Brushes.LightGray);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the type-to-icon direction is supported, so any two-way binding that writes
            // back will throw.
            throw new NotImplementedException();
        }
    }
}
