/*
 * A non-generic list that can also check for changes against another collection, return those
 * changes, and copy itself into a target collection.
 */
using System.Collections;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
  public interface IEntityCollection : IList
  {
    bool HasChanges(ChangeDetectionContext context, IEntityCollection other);
    LinkedCollection<ChangedEntity> GetChanges(ChangedEntityContext context, IEntityCollection other);
    bool CopyTo(CopyToEntityContext context, IEntityCollection target);
  }
}
