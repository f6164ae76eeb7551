/*
 * Maps an integer, or any value whose text parses as one, to Visibility or ScrollBarVisibility,
 * showing content only while the count is zero or less. When the target type is
 * ScrollBarVisibility, a positive count hides the scroll bar and any other count gives Auto. For
 * other targets, a positive count gives Collapsed and any other count gives Visible.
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
    public class IntToInverseVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        ///     Converts an Integer to Visibility
        ///     If integer less than 1 it returns Visibility.Visible 
        ///     else it returns Visibility.Collapsed
        /// </summary>
        /// <param name="value">Integer</param>
        /// <param name="targetType">Visibility or ScrollBarVisibility</param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Design mode is checked on the main window only once one exists; an exception during
            // that check is treated like design mode.
            if (Application.Current.MainWindow != null)
            {
                try
                {
                    if (DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
                        return Visibility.Collapsed;
                }
                catch (Exception)
                {
                    return Visibility.Collapsed;
                }
            }

            // Null and empty text give Collapsed without reaching the parse.
            if (value == null)
                return Visibility.Collapsed;
            var text = value.ToString();
            if (String.IsNullOrEmpty(text))
                return Visibility.Collapsed;
            // Int32.Parse uses the current culture and throws on text that is not a whole number
            // or is out of range.
            var i = Int32.Parse(text);

            if (targetType == typeof (ScrollBarVisibility))
                return i > 0 ? ScrollBarVisibility.Hidden : ScrollBarVisibility.Auto;

            // Examples: 0 and -2 give Visible; 3 gives Collapsed.
            return i > 0 ? Visibility.Collapsed : Visibility.Visible;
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
