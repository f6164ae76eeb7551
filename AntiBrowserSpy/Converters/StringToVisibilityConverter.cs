using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace AntiBrowserSpy.Converters
{
    /// <summary>
    /// Shows an element only when its bound string has visible text, for example to show a message
    /// only when there is one.
    /// </summary>
    [ValueConversion(typeof (string), typeof (Visibility))]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class StringToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Created on first use and never placed in a visual tree; it exists only to query designer
        /// mode.
        /// </summary>
        private FrameworkElement _Fe;

        private FrameworkElement Fe
        {
            get { return _Fe ?? (_Fe = new FrameworkElement()); }
        }

        #region IValueConverter Members

        /// <summary>
        ///     Converts a string to Visibility
        ///     If the string is null, empty or whitespace it returns Visibility.Collapsed
        ///     else it returns Visibility.Visible
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // In the designer every element bound through this converter is shown, so layouts can
            // be edited without data.
            if (DesignerProperties.GetIsInDesignMode(Fe))
                return Visibility.Visible;

            try
            {
                // Null, "" and "   " collapse. A value that is not a string fails the cast and
                // falls through to the catch, which also collapses.
                return string.IsNullOrWhiteSpace((string) value) ? Visibility.Collapsed : Visibility.Visible;
            }
            catch (Exception ex)
            {
                //Just for debugging
                AbSettings.G.log(ex);
                return Visibility.Collapsed;
            }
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
