using System;
using System.Linq;
using AntiBrowserSpyLibrary.Scheduling;

namespace AntiBrowserSpy.Controls
{
    /// <summary>
    /// When a scheduled task runs: at logon, daily (every workday or every n days) or weekly (every
    /// n weeks on the checked days), at the hour and minute shown.
    /// </summary>
    public partial class TimeInterval
    {
        public TimeInterval()
        {
            InitializeComponent();
        }

        public StartupContainer StartupContainer
        {
            get { return new StartupContainer(); }
        }

        public DailyContainer DailyContainer
        {
            get
            {
                var container = new DailyContainer();
                FillContainer(container);
                return container;
            }
        }

        public WeeklyContainer WeeklyContainer
        {
            get
            {
                var container = new WeeklyContainer();
                FillContainer(container);
                return container;
            }
        }

        /// <summary>Copies the values the controls show into a daily or weekly container.</summary>
        public void FillContainer(TimeContainer container)
        {
            var daily = container as DailyContainer;
            if (daily != null)
            {
                daily.Interval = RadioButtonDailyEveryWorkday.IsChecked == true ? 1 : DailyInterval.CurrentValue;
                daily.Hour = DailyHours.CurrentValue;
                daily.Minute = DailyMin.CurrentValue;
            }
            var weekly = container as WeeklyContainer;
            if (weekly != null)
            {
                weekly.Interval = WeeklyInterval.CurrentValue;
                weekly.Hour = WeeklyHours.CurrentValue;
                weekly.Minute = WeeklyMin.CurrentValue;
                // The day boxes are named after the DayOfWeek values.
                weekly.Days = new[] { Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday }
                    .Where(x => x.IsChecked == true)
                    .Select(x => (DayOfWeek)Enum.Parse(typeof(DayOfWeek), x.Name))
                    .ToList();
            }
        }
    }
}
