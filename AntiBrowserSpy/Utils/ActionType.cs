/*
 * Names three kinds of action: cleaning, setting and backup.
 */
namespace AntiBrowserSpy.Utils
{
  public enum ActionType
  {
    Cleaning,
    Setting,
    Backup
  }
}
