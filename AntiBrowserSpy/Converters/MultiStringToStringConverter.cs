/*
 * Joins the bound values into one display string, with each non-null value preceded by a single
 * space.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AntiBrowserSpy.Converters
{
[ValueConversion(typeof(string[]), typeof(string))]
public class MultiStringToStringConverter : IMultiValueConverter
{
    // expect array of string { "Id", "Title" }
    public object Convert(object[] values, Type targetType,
      object parameter, CultureInfo culture)
    {
        var ret = "";
        try
        {
            if (values == null || values.Length == 0) return ret;
            // Each element is cast to string, so a non-string element such as an unset value
            // throws; the catch logs it and returns an empty string.
            foreach (string value in values)
            {
                if (value != null)
                {
                    // Example: {"Id", null, "Title"} becomes " Id Title", with the leading space
                    // kept.
                    ret = ret + " " + value;
                }
            }
            return ret;
        }
        catch (Exception ex)
        {
            //Just for debugging
            AbSettings.G.log(ex);
            return "";
        }
    }
    public object[] ConvertBack(object value, Type[] targetTypes,
      object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
}
}
