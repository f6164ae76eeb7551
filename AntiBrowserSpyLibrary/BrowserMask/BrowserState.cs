namespace AntiBrowserSpyLibrary.BrowserMask
{
    /// <summary>What the browser mask knows of a browser: nothing yet, running or closed.</summary>
    public enum BrowserState
    {
        None,
        Running,
        Closed
    }
}
