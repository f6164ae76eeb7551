/*
 * Turns a count of failed browser settings into a one-paragraph FlowDocument whose texts are bound
 * to C.L. Zero gives a green AllBrowserSettings1 run followed by AllBrowserSettings2. One or more
 * gives the number and a singular or plural label, both in red, followed by an uncoloured trailing
 * text. A negative count shows only BrowserSettingsFail in red. Each call builds a fresh document.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace AntiBrowserSpy.Converters
{
    [ValueConversion(typeof(int), typeof(FlowDocument))]
    public class IntToBrowserSettingsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if the value is null or not an int.
            var number = (int)value;
            var flowDocument = new FlowDocument();
            var p1 = new Paragraph();
            if (number == 0)
            {
                // All browser settings were done successfully
                var binding1 = new Binding("AllBrowserSettings1")
                {
                    Source = C.L
                };
                var r1 = new Run();
                r1.SetBinding(Run.TextProperty, binding1);
                r1.Foreground = (Brush) r1.FindResource("AbsGreen");
                p1.Inlines.Add(r1);
                var binding2 = new Binding("AllBrowserSettings2")
                {
                    Source = C.L
                };
                var r2 = new Run();
                r2.SetBinding(Run.TextProperty, binding2);
                p1.Inlines.Add(r2);
            }
            else if (number == 1)
            {
                // One browser setting failed
                var r1 = new Run(number.ToString(CultureInfo.InvariantCulture));
                // The count, printed with invariant formatting so it reads as plain digits under
                // any culture, is red, as is the label after it.
                r1.Foreground = (Brush) r1.FindResource("AbsRed");
                p1.Inlines.Add(r1);
                // This branch uses the singular label keys; the branch for counts above one
                // differs only in using the plural keys BrowserSettings1 and BrowserSettings2.
                var binding1 = new Binding("BrowserSetting1")
                {
                    Source = C.L
                };
                var r2 = new Run();
                r2.SetBinding(Run.TextProperty, binding1);
                r2.Foreground = (Brush) r1.FindResource("AbsRed");
                p1.Inlines.Add(r2);
                var binding2 = new Binding("BrowserSetting2")
                {
                    Source = C.L
                };
                // The trailing text keeps the default foreground.
                var r3 = new Run();
                r3.SetBinding(Run.TextProperty, binding2);
                p1.Inlines.Add(r3);
            }
            else if (number > 1)
            {
                // Multiple browser settings failed
                var r1 = new Run(number.ToString(CultureInfo.InvariantCulture));
                r1.Foreground = (Brush) r1.FindResource("AbsRed");
                p1.Inlines.Add(r1);
                // Example: a count of 3 renders as a red "3", the red BrowserSettings1 text, then
                // the uncoloured BrowserSettings2 text.
                var binding1 = new Binding("BrowserSettings1")
                {
                    Source = C.L
                };
                var r2 = new Run();
                r2.SetBinding(Run.TextProperty, binding1);
                r2.Foreground = (Brush) r1.FindResource("AbsRed");
                p1.Inlines.Add(r2);
                var binding2 = new Binding("BrowserSettings2")
                {
                    Source = C.L
                };
                var r3 = new Run();
                r3.SetBinding(Run.TextProperty, binding2);
                p1.Inlines.Add(r3);
            }
            else
            {
                // No settings available
                var r1 = new Run();
                // Reached only for negative counts; for example, -1 shows just the red
                // BrowserSettingsFail text, without the number.
                var binding1 = new Binding("BrowserSettingsFail")
                {
                    Source = C.L
                };
                r1.SetBinding(Run.TextProperty, binding1);
                r1.Foreground = (Brush)r1.FindResource("AbsRed");
                p1.Inlines.Add(r1);
            }
            // Every branch adds its runs to the same paragraph, so the document always holds
            // exactly one block.
            flowDocument.Blocks.Add(p1);
            return flowDocument;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
