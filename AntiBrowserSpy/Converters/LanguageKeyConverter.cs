using System;
using System.Globalization;
using System.Windows.Data;
using AbSettings;

namespace AntiBrowserSpy.Converters
{
    /// <summary>
    /// Shows the text of a language key held by the data, for example a setting's Title; the
    /// parameter is a prefix put before the value ("Cleaning." for a cleaning type).
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class LanguageKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return G.Language.GetEntry(parameter as string + value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
