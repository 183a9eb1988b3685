using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
  /// <summary>
  /// Finds the symmetrical counterpart of an entity
  /// </summary>
  /// <typeparam name="T">type of the entity</typeparam>
  public interface ISymmetricalComparer<T>
  {
    /// <summary>
    /// Gets the symmetrical entity within the parent
    /// </summary>
    /// <param name="parentEntity">parent to search in</param>
    /// <returns>the symmetrical entity</returns>
    T GetSymmetricalEntity(IEntityParent parentEntity);
  }
}
