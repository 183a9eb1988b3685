using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Describes the mode the database is in.
  /// </summary>
  [Flags]
  public enum DBMode : byte
  {
    /// <summary>
    /// No description.
    /// </summary>
    None = 0,

    /// <summary>
    /// Database is configured in Pro Mode.
    /// </summary>
    ProMode = 1
  }
}
