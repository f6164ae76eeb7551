using System;
using System.Globalization;
using System.Windows.Data;
using AbSettings;

namespace BrowserMask.Helper
{
    /// <summary>
    /// Shows the text of a language key: the converter parameter (a key prefix, may be empty)
    /// followed by the bound value, e.g. a setting's Title or "Agent.State." + a BrowserState.
    /// </summary>
    public class LanguageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return G.Language.GetEntry(parameter + System.Convert.ToString(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
