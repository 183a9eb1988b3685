namespace LormeNix.Foundation.Utilities.Factory
{
  /// <summary>
  /// Simple factory pattern interface.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface IFactory<out T>
  {
    /// <summary>
    /// Creates an instance constructed by evaluating the name.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    T Create(string name);

    /// <summary>
    /// Indicates whether current factory can create an instance using
    /// the given name.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    bool Supports(string name);
  }
}
