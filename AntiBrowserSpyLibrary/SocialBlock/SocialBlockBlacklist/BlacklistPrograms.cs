namespace AntiBrowserSpyLibrary.SocialBlock.SocialBlockBlacklist
{
    /// <summary>
    /// Programs that download from the social networks through Internet Explorer and stop working
    /// under its social block (matched as part of an installed program's name).
    /// </summary>
    public static class BlacklistPrograms
    {
        public static readonly string[] Names =
        {
            "FBVideoDownload",
            "FBPhotoDownload",
            "Facebook Video Downloader",
            "Facebook Photo Downloader"
        };
    }
}
