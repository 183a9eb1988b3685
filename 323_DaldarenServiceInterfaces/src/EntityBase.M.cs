using System;

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>
        /// The entities held of the type, searched into (part 204's wall finds its sheet zones so),
        /// as the one-type forms of EntityEnumerableUtilities search.
        /// </summary>
        public EntityCollection GetAllEntitiesOfType(Type type)
        {
            return GetAllEntitiesOfType(type, true);
        }
    }
}
