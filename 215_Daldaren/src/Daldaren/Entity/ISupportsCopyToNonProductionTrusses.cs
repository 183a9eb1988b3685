using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
  /// <summary>
  /// Entities which can be copied to non production trusses
  /// </summary>
  public interface ISupportsCopyToNonProductionTrusses : IEntity
  {
    /// <summary>
    /// Creates a copy of the entity for a non production truss
    /// </summary>
    /// <param name="parent">parent of the copy</param>
    /// <returns>the copy</returns>
    IEntity GetCopyForNonProductionTruss(IEntityParent parent);
  }
}
