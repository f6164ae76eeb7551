/*
 * Models when a scheduled task runs: each subclass reports its kind through Type, and XmlInclude
 * lets XmlSerializer handle the three subclasses wherever a TimeContainer is declared.
 */
using System.Xml.Serialization;

namespace AntiBrowserSpyLibrary.Scheduling
{
    public enum TimeContainerType
    {
        Startup,
        Daily,
        Weekly
    }

    /// <summary>When a scheduled task runs.</summary>
    [XmlInclude(typeof(StartupContainer))]
    [XmlInclude(typeof(DailyContainer))]
    [XmlInclude(typeof(WeeklyContainer))]
    public abstract class TimeContainer
    {
        public abstract TimeContainerType Type { get; }
    }
}
