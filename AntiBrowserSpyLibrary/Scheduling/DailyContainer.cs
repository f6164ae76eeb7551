namespace AntiBrowserSpyLibrary.Scheduling
{
    /// <summary>The task runs every Interval days at Hour:Minute; an interval of 1 means every workday.</summary>
    public class DailyContainer : TimeContainer
    {
        public override TimeContainerType Type
        {
            get { return TimeContainerType.Daily; }
        }

        public int Interval { get; set; }

        public int Hour { get; set; }

        public int Minute { get; set; }
    }
}
