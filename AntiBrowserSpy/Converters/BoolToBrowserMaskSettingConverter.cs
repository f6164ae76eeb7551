/*
 * Builds a one-paragraph FlowDocument that describes a browser mask status from a bool. The first
 * run shows the BrowserMaskStatus1 text from C.L. The second run shows BrowserMaskStatus2 when the
 * value is true and BrowserMaskStatus3 when it is false. The converter parameter picks the
 * colouring: "statussummary" makes every run white, while any other parameter leaves the first run
 * uncoloured and paints the second green or red from the AbsGreen and AbsRed resources.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace AntiBrowserSpy.Converters
{
    [ValueConversion(typeof(bool), typeof(FlowDocument))]
    public class BoolToBrowserMaskSettingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws when the bound value is null or not a bool.
            var boolean = (bool) value;
            var param = (string) parameter;
            // The match ignores case, so "StatusSummary" selects summary mode; a null parameter
            // means normal mode.
            var isSummary = param != null && param.ToLower().Equals("statussummary");
            var flowDocument = new FlowDocument();
            var p1 = new Paragraph();
            // The text comes through a binding on C.L rather than a copied string, so the run can
            // follow changes that source reports.
            var binding0 = new Binding("BrowserMaskStatus1")
            {
                Source = C.L
            };
            var r1 = new Run();
            r1.SetBinding(Run.TextProperty, binding0);
            if (isSummary)
            {
                r1.Foreground = Brushes.White;
            }
            p1.Inlines.Add(r1);
            if (boolean)
            {
                var binding1 = new Binding("BrowserMaskStatus2")
                {
                    Source = C.L
                };
                var r2 = new Run();
                r2.SetBinding(Run.TextProperty, binding1);
                if (isSummary)
                {
                    r2.Foreground = Brushes.White;
                }
                else
                {
                    // FindResource throws if the AbsGreen key cannot be resolved, and the same
                    // holds for AbsRed in the false branch.
                    r2.Foreground = (Brush) r2.FindResource("AbsGreen");
                }
                p1.Inlines.Add(r2);
            }
            else
            {
                var binding1 = new Binding("BrowserMaskStatus3")
                {
                    Source = C.L
                };
                var r2 = new Run();
                r2.SetBinding(Run.TextProperty, binding1);
                if (isSummary)
                {
                    r2.Foreground = Brushes.White;
                }
                else
                {
                    r2.Foreground = (Brush) r2.FindResource("AbsRed");
                }
                p1.Inlines.Add(r2);
            }
            flowDocument.Blocks.Add(p1);
            return flowDocument;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
