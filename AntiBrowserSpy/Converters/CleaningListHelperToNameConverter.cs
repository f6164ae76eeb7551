using System;
using System.Globalization;
using System.Windows.Data;
using AbSettings;
using AntiBrowserSpyLibrary.Cleaning.Helper;

namespace AntiBrowserSpy.Converters
{
    /// <summary>
    /// The text of a cleaning option: language key "Cleaning." + its browser cleaning type, or + its
    /// system cleaning type for a system option (BrowserGlobal).
    /// </summary>
    [ValueConversion(typeof(CleaningListHelper), typeof(string))]
    public class CleaningListHelperToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var helper = (CleaningListHelper)value;
            return G.Language.GetEntry("Cleaning." + (helper.BrowserCleaningType == BrowserCleaningType.BrowserGlobal
                ? helper.SystemCleaningType.ToString()
                : helper.BrowserCleaningType.ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
