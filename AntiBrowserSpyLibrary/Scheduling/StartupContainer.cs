namespace AntiBrowserSpyLibrary.Scheduling
{
    /// <summary>The task runs when the user logs on.</summary>
    public class StartupContainer : TimeContainer
    {
        public override TimeContainerType Type
        {
            get { return TimeContainerType.Startup; }
        }
    }
}
