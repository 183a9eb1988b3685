namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// None is zero, so it is the default for an uninitialized field.
  /// </summary>
  public enum EntityRelationType
  {
    None = 0,
    Child,
    ManyToManyRelation,
    OrderedManyToManyRelation,
    // A field referring to its parent entity (the manager BCs, part 263), and the changes of a
    // many-to-many relation whose update information the controllers (part 254) look up.
    Parent,
    ManyToManyNodeAdded,
    ManyToManyNodeDeleted
  }
}
