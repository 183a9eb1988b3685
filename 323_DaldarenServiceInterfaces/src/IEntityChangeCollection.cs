/*
 * An enumerable set of entity changes; its members accept change tokens, while enumeration yields
 * IEntityChange items, and Add returns a bool.
 */
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces;

public interface IEntityChangeCollection : IEnumerable<IEntityChange>
{
    int Count { get; }

    bool Contains(IEntityChangeToken node);

    bool Add(IEntityChangeToken node);

    void Remove(IEntityChangeToken node);

    void Clear();

    void AddRange(IEnumerable<IEntityChangeToken> collection);
}
