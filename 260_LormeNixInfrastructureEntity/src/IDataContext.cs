namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Represents a context for data access around a certain area of functionality.
  /// </summary>
  public interface IDataContext
  {
    /// <summary>
    /// Data access context; it is used as a dictionary key, so its equality decides when caches are
    /// shared.
    /// </summary>
    DataContextMode Mode { get; }
    string ConnectionString { get; }
  }
}
