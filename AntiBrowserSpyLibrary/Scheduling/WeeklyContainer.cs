using System;
using System.Collections.Generic;

namespace AntiBrowserSpyLibrary.Scheduling
{
    /// <summary>The task runs every Interval weeks on the given days at Hour:Minute.</summary>
    public class WeeklyContainer : TimeContainer
    {
        public override TimeContainerType Type
        {
            get { return TimeContainerType.Weekly; }
        }

        public int Interval { get; set; }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public List<DayOfWeek> Days { get; set; }
    }
}
