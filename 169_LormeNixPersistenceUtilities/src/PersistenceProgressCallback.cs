namespace LormeNix.Persistence.Utilities
{
  /// <summary>
  /// A callback method to notify of progress updates during an open or save.
  /// </summary>
  /// <param name="percent">The percent complete.</param>
  /// <param name="message">The message.</param>
  public delegate void PersistenceProgressCallback(int percent, string message);
}
