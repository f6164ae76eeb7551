/*
 * Identifies the program's tabs, with Unknown as the zero default value.
 */
namespace AntiBrowserSpy.Utils
{
  public enum Tabs
  {
    Unknown,
    Start,
    AntiSpy,
    BrowserMask,
    Clean,
    Backup,
    Tasks,
    BrowserProtection
  }
}
