/*
 * Declares a Guid-keyed store of objects that supports lookup, adding and removing entries, and
 * hiding or unhiding them.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  public interface IIdMapper
  {
    bool ContainsKey(Guid id);

    object Lookup(Guid id);

    void HideEntity(Guid id);

    void UnhideEntity(Guid id);

    void Add(Guid id, object value);

    bool Remove(Guid id);
  }
}
