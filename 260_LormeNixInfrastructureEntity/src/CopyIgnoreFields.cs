using System;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Flags to say which things will NOT be copied from one object or collection to another.
  /// </summary>
  [Flags]
  public enum CopyIgnoreFields : byte
  {
    /// <summary>
    /// Zero, so it means that everything is copied.
    /// </summary>
    None,

    /// <summary>
    /// Do not copy applicable <see cref="BaseEntity"/> dependents.  
    /// </summary>
    ChildEntities = 1 << 0,

    /// <summary>
    /// Do not copy applicable <see cref="IEntityCollection"/> dependents.
    /// </summary>
    EntityCollections = 1 << 1,

    /// <summary>
    /// Do not set the new members to have dirty flags.
    /// </summary>
    ChangeNotifications = 1 << 2,

    /// <summary>
    /// Will not copy any of the above.
    /// </summary>
    AllEntities =
      (1 << 8) // Bit 8 ensures that AllEntities always covers any new fields added
      - 1,     // One less than a power of 2 will set the bits from MSB-1 down to LSB.
    Id = 1 << 3,
    Notification = 1 << 4
  }
}
