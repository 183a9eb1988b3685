namespace LormeNix.Settings
{
  /// <summary>
  /// Settings kept with a job.
  /// </summary>
  public interface ICommonJobSettings
  {
  }
}
