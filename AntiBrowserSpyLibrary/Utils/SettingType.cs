/*
 * Lists the settings the program handles; each name also forms language keys such as
 * "Setting.Telemetry.Title".
 */
namespace AntiBrowserSpyLibrary.Utils
{
    public enum SettingType
    {
        EnablePreferenceSync,
        DoNotTrack,
        SearchSuggestions,
        Telemetry,
        Silverlight,
        FlashPlayer,
        AutoStart,
        UserAgent
    }
}
