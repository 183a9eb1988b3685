/*
 * Declares one method that returns associated entities as a List of IEntity.
 */
using System.Collections.Generic;

using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public interface IAssociatedEntityProperties
    {
        List<IEntity> GetAssociatedEntityDisplayProperties();
    }
}
