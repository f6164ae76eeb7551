/*
 * Picks a brush for a count of wrong settings: AbsGreen when the count is zero or less, and
 * AbsOrange when it is positive. A lazily created FrameworkElement is used both for the
 * design-mode test and for the resource lookup. In the designer the result is always AbsGreen.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using AntiBrowserSpy.Utils;

namespace AntiBrowserSpy.Converters
{
    [ValueConversion(typeof(int), typeof(Brush))]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class WrongSettingsToBrushConverter : IValueConverter
    {
        private FrameworkElement _Fe;

        private FrameworkElement Fe
        {
            // Created on first use and reused by later conversions.
            get { return _Fe ?? (_Fe = new FrameworkElement()); }
        }

        #region IValueConverter Members

        /// <summary>
        ///     Converts a int to Brush
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (DesignerProperties.GetIsInDesignMode(Fe))
                return Fe.FindResource("AbsGreen");

            // Unboxing throws if the value is null or not an int. Examples: 0 and -1 give green; 2
            // gives orange.
            if ((int)value <= 0)
            {
                return Fe.FindResource("AbsGreen");
            }
            // FindResource throws if the key cannot be resolved.
            return Fe.FindResource("AbsOrange");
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
