namespace LormeNix.Settings
{
  /// <summary>
  /// Settings of the program as a whole (kept per user, not in a job); the viewer application hides them.
  /// </summary>
  public interface ICommonProgramSettings
  {
  }
}
