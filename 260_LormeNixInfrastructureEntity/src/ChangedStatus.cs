namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Loaded and Unloaded record reasons for a change, not modifications.
  /// </summary>
  public enum ChangedStatus
  {
    /// <summary>
    /// No change on property
    /// </summary>
    Ignore,
    Modified,
    Added,
    Removed,
    /// <summary>
    /// For change reason (loading does not modify an object),
    /// </summary>
    Loaded,
    Unloaded,
    /// <summary>
    /// The status is not known, as for an entity with no change of its own: its children are not
    /// reported as added or removed with it.
    /// </summary>
    Unknown,
    /// <summary>
    /// The id mapper (part 263): an entity replaced under its id by another instance, and an
    /// entity added to a many-to-many relation rather than created.
    /// </summary>
    Replaced,
    RelationAdded,
    // The unchanged state the admin screens (part 135) name (appended).
    Unchanged,
    Delete,
    Deleted,
    New,
    Parent
  }
}
