/*
 * Maps an integer, or any value whose text parses as one, to Visibility or ScrollBarVisibility,
 * showing content only for a positive count, the mirror of IntToInverseVisibilityConverter. When
 * the target type is ScrollBarVisibility, a positive count gives Auto and any other count gives
 * Hidden. For other targets, a positive count gives Visible and any other count gives Collapsed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AntiBrowserSpy.Converters
{
    [ValueConversion(typeof(int), typeof(Visibility))]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class IntToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        ///     Converts an Integer to Visibility
        ///     If integer greater than 0 it returns Visibility.Visible 
        ///     else it returns Visibility.Collapsed
        /// </summary>
        /// <param name="value">Integer</param>
        /// <param name="targetType">Visibility or ScrollBarVisibility</param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Design mode is checked on the main window only once one exists; in the designer, and
            // when that check throws, the element is shown.
            if (Application.Current.MainWindow != null)
            {
                try
                {
                    if (DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
                        return Visibility.Visible;
                }
                catch (Exception)
                {
                    return Visibility.Visible;
                }
            }

            // Null and empty text count as visible, unlike zero, which collapses.
            if (value == null)
                return Visibility.Visible;
            var text = value.ToString();
            if (String.IsNullOrEmpty(text))
                return Visibility.Visible;
            // Int32.Parse uses the current culture and throws on text that is not a whole number
            // or is out of range.
            var i = Int32.Parse(text);

            if (targetType == typeof(ScrollBarVisibility))
                return i > 0 ? ScrollBarVisibility.Auto : ScrollBarVisibility.Hidden;

            // Examples: 5 gives Visible; 0 and -1 give Collapsed.
            return i > 0 ? Visibility.Visible : Visibility.Collapsed;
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
