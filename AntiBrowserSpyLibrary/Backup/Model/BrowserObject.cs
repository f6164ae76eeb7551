namespace AntiBrowserSpyLibrary.Backup.Model
{
    /// <summary>
    /// The description of a backup in the format of older files (version 1); only read, never
    /// written. The member names are the ones stored in those files.
    /// </summary>
    public class BrowserObject
    {
        public string browsername { get; set; }

        public string browserVersion { get; set; }

        public string createdDate { get; set; }
    }
}
