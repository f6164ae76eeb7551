namespace AntiBrowserSpyLibrary.Utils
{
    /// <summary>
    /// The browsers the program knows. Edge is the legacy Edge; Others and Profiles mark backups
    /// that belong to no single browser.
    /// </summary>
    public enum BrowserType
    {
        Firefox,
        Chrome,
        IE,
        Edge,
        EdgeChromium,
        Opera,
        Safari,
        Telekom,
        Chromium,
        ChromeBeta,
        ChromeDev,
        ChromeCanary,
        Others,
        Profiles
    }
}
