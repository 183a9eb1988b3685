using System.Collections.Generic;

namespace LormeNix.Bearings
{
  /// <summary>
  /// The bearings of a truss; BearingCollection implements it.
  /// </summary>
  public interface IBearingCollection : IEnumerable<IBearing>
  {
    IBearing this[int index] { get; }
    /// <summary>Removes the bearing; false when it is not in the collection.</summary>
    bool Remove(IBearing bearing);
  }
}
