namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Indicates that there <see cref="EntityCache"/> objects to run standardized management algorithms on.
  /// </summary>
  public interface IEntityCacheProvider
  {
    /// <summary>
    /// Cache that the shared management code runs against.
    /// </summary>
    EntityCache Cache { get; }
  }
}
