using System;

namespace LormeNix.Foundation.Utilities
{
  /// <summary>
  /// Base Interface for any DataRequester
  /// </summary>
  public interface IDataRequester<T>
  {
    /// <summary>
    /// Function the requester calls to produce its data of type T.
    /// </summary>
    Func<T> CollectData { get; set; }
  }
}
