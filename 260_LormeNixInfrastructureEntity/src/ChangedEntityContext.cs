/*
 * Extends the change-detection context with the entity cache to compare against, a flag for which
 * side of the comparison is the modified one, and the cached parent and parent status of the
 * current step. Comparisons are handed to ChangedEntityHelper, and CreateFlippedContext lets the
 * same walk continue from the opposite side.
 */
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
  public class ChangedEntityContext : ChangeDetectionContext
  {
    /// <summary>
    /// Change detection through this context is always shallow.
    /// </summary>
    public ChangedEntityContext(IReadOnlyEntityCache cache, bool isModified)
      : base(ChangeDetectionMethod.Shallow)
    {
      _cache = cache;
      _isModified = isModified;
    }

    /// <summary>
    /// A context whose own side is the modified one, compared against the cache.
    /// </summary>
    public ChangedEntityContext(IReadOnlyEntityCache cache)
      : this(cache, true)
    {
    }

    /// <summary>
    /// The changes that bring original up to modified; either may be null (an insert, a delete).
    /// </summary>
    public LinkedCollection<ChangedEntity> GetChanges(BaseEntity original, BaseEntity modified)
    {
      // The helper takes the modified side before the original, the reverse of this method's
      // parameter order.
      return ChangedEntityHelper.GetChanges(this, modified, original);
    }

    public LinkedCollection<ChangedEntity> GetChanges(IEntityCollection original, IEntityCollection modified)
    {
      // Same argument swap as the entity overload, applied to whole collections.
      return ChangedEntityHelper.GetChanges(this, modified, original);
    }

    public bool IsModified
    {
      get { return _isModified; }
      set { _isModified = value; }
    }

    public IReadOnlyEntityCache Cache
    {
      get { return _cache; }
    }

    public BaseEntity CachedParent
    {
      get { return _cachedParent; }
      set { _cachedParent = value; }
    }

    public ChangedStatus ParentStatus
    {
      get { return _parentStatus; }
      set { _parentStatus = value; }
    }

    /// <summary>
    /// The copy is memberwise, so the flipped context shares the cache and the visit history with
    /// this one; only IsModified is inverted.
    /// </summary>
    public ChangedEntityContext CreateFlippedContext()
    {
      var flipped = (ChangedEntityContext)Clone();
      flipped.IsModified = !IsModified;
      return flipped;
    }

    private BaseEntity _cachedParent;
    private bool _isModified;
    private readonly IReadOnlyEntityCache _cache;
    private ChangedStatus _parentStatus;
  }
}
