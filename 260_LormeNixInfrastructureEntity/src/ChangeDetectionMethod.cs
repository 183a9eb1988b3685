namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// This will only stop calling Entity.HasChanges when an entity is found to have changed state.
  /// </summary>
  public enum ChangeDetectionMethod
  {
    /// <summary>
    /// This will call BaseEntity.HasChanges() once per child EntityCollection.
    /// </summary>
    Shallow,
    /// <summary>
    /// This will traverse the entire object graph looking for changes.
    /// </summary>
    Deep,
    /// <summary>
    /// This will compare an entity's own values and those of the collections it holds directly.
    /// </summary>
    FlatData
  }
}
