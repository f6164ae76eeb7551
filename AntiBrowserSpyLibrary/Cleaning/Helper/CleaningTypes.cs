namespace AntiBrowserSpyLibrary.Cleaning.Helper
{
    /// <summary>
    /// What can be cleaned in a browser. BrowserGlobal marks a system option; ProtectedStorage is
    /// offered for no browser (its data shares a file with other data).
    /// </summary>
    public enum BrowserCleaningType
    {
        BrowserGlobal,
        Cache,
        Cookies,
        History,
        SessionCookies,
        LocalStorage,
        IDB,
        DatabaseStorage,
        ProtectedStorage
    }

    /// <summary>What can be cleaned in Windows' own traces.</summary>
    public enum SystemCleaningType
    {
        JumpLists,
        RecentDocuments,
        LocationBarHistory
    }
}
