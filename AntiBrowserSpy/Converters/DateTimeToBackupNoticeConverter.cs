/*
 * Builds a one-paragraph FlowDocument that tells when the last backup was made. DateTime.MinValue
 * stands for no backup and yields only the BackupSetting3 text in red. Any other value yields the
 * BackupSetting1 text, then the backup's short date, then the BackupSetting2 text, all bound to
 * C.L except the date.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using AntiBrowserSpyLibrary.Backup;

namespace AntiBrowserSpy.Converters
{
    [ValueConversion(typeof(DateTime), typeof(RichTextBox))]
    public class DateTimeToBackupNoticeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws when the bound value is null or not a DateTime.
            var lastBackup = (DateTime)value;
            var p1 = new Paragraph();
            var flowDocument = new FlowDocument();
            if (lastBackup != DateTime.MinValue)
            {
                var binding1 = new Binding("BackupSetting1")
                {
                    Source = C.L
                };
                var r1 = new Run();
                r1.SetBinding(Run.TextProperty, binding1);
                p1.Inlines.Add(r1);
                // When C.L.IsGerman() is true the date uses the de-DE short format
                // (day.month.year); otherwise it uses en-GB (day/month/year). The culture argument
                // is not used here.
                var ci = C.L.IsGerman() ? new CultureInfo("de-DE") : new CultureInfo("en-GB");
                var r2 = new Run(lastBackup.ToString("d", ci));
                // The date run is red when BackupManager.IsBackupTooOld reports the date as too
                // old and green otherwise; only this run is coloured.
                r2.Foreground =  BackupManager.IsBackupTooOld(lastBackup) ? (Brush)r2.FindResource("AbsRed") : (Brush)r2.FindResource("AbsGreen");
                p1.Inlines.Add(r2);
                var binding2 = new Binding("BackupSetting2")
                {
                    Source = C.L
                };
                var r3 = new Run();
                r3.SetBinding(Run.TextProperty, binding2);
                p1.Inlines.Add(r3);
            }
            else
            {
                var binding1 = new Binding("BackupSetting3")
                {
                    Source = C.L
                };
                var r1 = new Run();
                r1.Foreground = (Brush) r1.FindResource("AbsRed");
                r1.SetBinding(Run.TextProperty, binding1);
                p1.Inlines.Add(r1);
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
