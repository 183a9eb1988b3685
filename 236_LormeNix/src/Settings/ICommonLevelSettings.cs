namespace LormeNix.Settings
{
  /// <summary>
  /// Settings kept with a level of a job.
  /// </summary>
  public interface ICommonLevelSettings
  {
  }
}
