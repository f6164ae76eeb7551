/*
 * Turns a count of cleanup settings that are not fine into a one-paragraph FlowDocument in the
 * manner of IntToBrowserSettingsConverter, but with a leading text before the number. Zero gives
 * AllCleanupSettings1, a green AllCleanupSettings2, then AllCleanupSettings3. A positive count
 * gives a leading label, then the count and a label in red, then a trailing text. A negative count
 * gives only CleanupSettingsFail in red. All texts are bound to properties of C.L.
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
    public class IntToCleaningOptionsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws when the value is null or not an int.
            var number = (int)value;
            var flowDocument = new FlowDocument();
            var p1 = new Paragraph();
            if (number == 0)
            {
                // All cleanup settings are fine
                var binding1 = new Binding("AllCleanupSettings1")
                {
                    Source = C.L
                };
                var r1 = new Run();
                r1.SetBinding(Run.TextProperty, binding1);
                p1.Inlines.Add(r1);
                var binding2 = new Binding("AllCleanupSettings2")
                {
                    Source = C.L
                };
                var r2 = new Run();
                // Only the middle run of the three is green; the first and last keep the default
                // foreground.
                r2.Foreground = (Brush) r1.FindResource("AbsGreen"); 
                r2.SetBinding(Run.TextProperty, binding2);
                p1.Inlines.Add(r2);
                var binding3 = new Binding("AllCleanupSettings3")
                {
                    Source = C.L
                };
                var r3 = new Run();
                r3.SetBinding(Run.TextProperty, binding3);
                p1.Inlines.Add(r3);
            }
            else if (number == 1)
            {
                // One cleanup setting is not fine
                var binding1 = new Binding("CleanupSetting0")
                {
                    Source = C.L
                };
                // The run order forms the sentence: CleanupSetting0, then the count, then
                // CleanupSetting1, then CleanupSetting2.
                var r1 = new Run();
                r1.SetBinding(Run.TextProperty, binding1);
                p1.Inlines.Add(r1);
                // Invariant formatting prints the count as plain digits under any culture.
                var r2 = new Run(number.ToString(CultureInfo.InvariantCulture));
                r2.Foreground = (Brush) r2.FindResource("AbsRed");
                p1.Inlines.Add(r2);
                var binding2 = new Binding("CleanupSetting1")
                {
                    Source = C.L
                };
                var r3 = new Run();
                r3.SetBinding(Run.TextProperty, binding2);
                // The count and the CleanupSetting1 label are both red, while the leading and
                // trailing texts stay uncoloured.
                r3.Foreground = (Brush) r2.FindResource("AbsRed");
                p1.Inlines.Add(r3);
                var binding3 = new Binding("CleanupSetting2")
                {
                    Source = C.L
                };
                var r4 = new Run();
                r4.SetBinding(Run.TextProperty, binding3);
                p1.Inlines.Add(r4);
            }
            else if (number > 1)
            {
                // Multiple cleanup settings are not fine
                var binding1 = new Binding("CleanupSettings0")
                {
                    Source = C.L
                };
                // Example: a count of 4 gives the CleanupSettings0 text, a red "4", the red
                // CleanupSettings1 text, then CleanupSettings2.
                var r1 = new Run();
                r1.SetBinding(Run.TextProperty, binding1);
                p1.Inlines.Add(r1);
                var r2 = new Run(number.ToString(CultureInfo.InvariantCulture));
                r2.Foreground = (Brush) r2.FindResource("AbsRed");
                p1.Inlines.Add(r2);
                var binding2 = new Binding("CleanupSettings1")
                {
                    Source = C.L
                };
                var r3 = new Run();
                r3.SetBinding(Run.TextProperty, binding2);
                r3.Foreground = (Brush) r2.FindResource("AbsRed");
                p1.Inlines.Add(r3);
                var binding3 = new Binding("CleanupSettings2")
                {
                    Source = C.L
                };
                var r4 = new Run();
                r4.SetBinding(Run.TextProperty, binding3);
                p1.Inlines.Add(r4);
            }
            else
            {
                // No settings available
                var r1 = new Run();
                // Reached only for negative counts; for example, -1 shows the CleanupSettingsFail
                // text alone in red, without the number.
                var binding1 = new Binding("CleanupSettingsFail")
                {
                    Source = C.L
                };
                r1.SetBinding(Run.TextProperty, binding1);
                // FindResource throws if AbsRed cannot be resolved, so the brush keys must exist
                // in resources the run can reach.
                r1.Foreground = (Brush)r1.FindResource("AbsRed"); 
                p1.Inlines.Add(r1);
            }
            // Every branch fills the same paragraph, so the returned document always holds exactly
            // one block.
            flowDocument.Blocks.Add(p1);
            return flowDocument;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
