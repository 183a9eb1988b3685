namespace LormeNix.Settings
{
  /// <summary>
  /// Settings kept per user.
  /// </summary>
  public interface IUserSettings
  {
  }
}
