using System;

namespace LormeNix.Persistence.Utilities
{
  /// <summary>
  /// This is to specify write mode while exporting truss design to the database.
  /// </summary>
  [Flags]
  public enum WriteModes : byte
  {
    /// <summary>
    /// Default value if no flags present.
    /// </summary>
    Invalid = 0,

    /// <summary>
    /// This bit flag specifies whether to write new truss design to database or not.
    /// </summary>
    Insert = 1,

    /// <summary>
    /// This bit flag specifies whether to modify existing truss design to database or not.
    /// </summary>
    Update = 2,

    /// <summary>
    /// This flag basically sets both existing values i.e. 'Insert' and 'Update'
    /// </summary>
    InsertOrUpdate = 3
  }
}
