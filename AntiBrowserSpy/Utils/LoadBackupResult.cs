/*
 * Outcomes of loading a backup, with Unknown as the default zero value.
 */
namespace AntiBrowserSpy.Utils
{
  public enum LoadBackupResult
  {
    Unknown,
    Cancelled,
    Success,
    Error,
    BrowserNotInstalled
  }
}
