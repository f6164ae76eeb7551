namespace AntiBrowserSpyLibrary.Backup.Model
{
    /// <summary>
    /// The description of a backup (version 2): the browser (or the whole file) it holds, the
    /// browser's version and when it was made.
    /// </summary>
    public class BrowserObjectV2
    {
        public string BrowserName { get; set; }

        public string BrowserVersion { get; set; }

        public string Created { get; set; }
    }
}
