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
    OrderedManyToManyRelation
  }
}
