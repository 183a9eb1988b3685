namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// The four-argument copy the projects controller (part 182) calls on a cached entity to refresh
  /// its clone: the copy runs in a new <see cref="CopyToEntityContext"/> over the given cache.
  /// </summary>
  public static class BaseEntityCopyExtensions
  {
    /// <summary>
    /// Copies <paramref name="source"/> onto <paramref name="target"/>; <see cref="CopyMethod.DeepCopy"/>
    /// is taken as <see cref="CopyMethod.Deep"/>, the method the copy context walks the graph for.
    /// Gives true where anything on the target changed.
    /// </summary>
    public static bool CopyTo(this BaseEntity source, BaseEntity target, CopyMethod method, CopyIgnoreFields ignoreFields, EntityCache cache)
    {
      var copyMethod = method == CopyMethod.DeepCopy ? CopyMethod.Deep : method;
      return source.CopyTo(new CopyToEntityContext(cache, copyMethod, ignoreFields), target);
    }
  }
}
