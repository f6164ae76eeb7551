/*
 * Maps a BrowserType value to an icon element from BaseIconHelper.GetBaseIcon, drawn with a grey
 * brush taken from the AbsGray resource. A lazily created FrameworkElement serves both to test for
 * design mode and to look up that resource. In the designer, and for a null value, the result is
 * null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using AntiBrowserSpy.Utils;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Converters
{
    [ValueConversion(typeof(BrowserType), typeof(System.Windows.Controls.UserControl))]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class BrowserTypeToIconConverter : IValueConverter
    {
        private FrameworkElement _Fe;

        private FrameworkElement Fe
        {
            // Created on first use and reused by later conversions.
            get { return _Fe ?? (_Fe = new FrameworkElement()); }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (DesignerProperties.GetIsInDesignMode(Fe))
                return null;

            // TryFindResource returns null instead of throwing, and a resource that is not a
            // SolidColorBrush also fails the as-cast, so both cases fall back to LightGray.
            var grey = Fe.TryFindResource("AbsGray") as SolidColorBrush ?? Brushes.LightGray;

            // The same grey is passed as both brush arguments.
            if (value != null)
                return BaseIconHelper.GetBaseIcon((BrowserType)value, grey, grey);
            return null;
        }

        /// <summary>
        ///     Never used
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
