/*
 * Names the operation a DatabaseCommandBase passes to its file path dialog.
 */
namespace LormeNix.DataManager
{
  public enum DatabaseCommandMode
  {
    Backup = 0,
    Restore = 1,
    Copy = 2,
    LiteBackup = 3,
  }
}
