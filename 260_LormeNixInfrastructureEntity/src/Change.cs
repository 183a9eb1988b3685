using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Flag values are 1, 2, 4 and 8, so they can be combined. Deleted is 8 and Updated is 4 even
  /// though they are listed out of order.
  /// </summary>
  [Flags]
  public enum Change
  {
    /// <summary>
    /// The object represents a new entity in this entity tree.
    /// </summary>
    New = 1,

    /// <summary>
    /// The object does not represent a change in this entity tree.
    /// </summary>
    NoChange = 2,

    /// <summary>
    /// The object was deleted in this entity tree.
    /// </summary>
    Deleted = 8,

    /// <summary>
    /// The object was updated in this entity tree.
    /// </summary>
    Updated = 4
  }
}
