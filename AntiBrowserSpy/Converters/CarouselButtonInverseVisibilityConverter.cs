using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace AntiBrowserSpy.Converters
{
    /// <summary>
    /// Hides the button while the panel is open or while there are items.
    /// </summary>
    [ValueConversion(typeof(object[]), typeof(Visibility))]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class CarouselButtonInverseVisibilityConverter : IMultiValueConverter
    {
        private FrameworkElement _Fe;

        private FrameworkElement Fe
        {
            get { return _Fe ?? (_Fe = new FrameworkElement()); }
        }

        #region IMultiValueConverter Members

        /// <summary>
        ///     Converts 'isOpened' and 'count' to Visibility
        ///     If 'isOpened' is true or count is greater than 0 it returns Visibility.Collapsed
        /// </summary>
        /// <param name="values">'isOpened' and 'count'</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Always visible in the designer so the button can be laid out.
            if (DesignerProperties.GetIsInDesignMode(Fe))
                return Visibility.Visible;

            try
            {
                // An unset first value counts as opened, so the button stays hidden until that
                // binding resolves.
                var isOpened = values[0] == DependencyProperty.UnsetValue || (bool) values[0];

                // An unset count defaults to 1, which also hides the button. For example, closed
                // with a count of 0 gives Visible, and closed with a count of 2 gives Collapsed.
                var count = values[1] == DependencyProperty.UnsetValue ? 1 : (int) values[1];

                if (isOpened)
                    return Visibility.Collapsed;

                return count <= 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                //Just for debugging
                AbSettings.G.log(ex);
                // Fewer than two values or a wrong type end here, and the button is hidden.
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        ///     Never used
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
