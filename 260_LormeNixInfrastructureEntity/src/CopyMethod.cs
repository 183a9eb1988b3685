namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Shallow copies direct children only; Deep copies the whole graph.
  /// </summary>
  public enum CopyMethod
  {
    /// <summary>
    /// This will copy all direct children.
    /// </summary>
    Shallow,
    /// <summary>
    /// This will traverse the entire object graph copying everything farther down.
    /// </summary>
    Deep,
    /// <summary>
    /// Nothing is copied.
    /// </summary>
    Disabled,
    CopyOfSource,
    DeepCopy
  }
}
