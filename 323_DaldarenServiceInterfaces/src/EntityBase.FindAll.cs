using System;

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>The entities held of the type, searched into when recursive (GetAllEntitiesOfType, under part 204's name).</summary>
        public EntityCollection FindAllEntitiesOfType(Type type, bool recursive)
        {
            return GetAllEntitiesOfType(type, recursive);
        }
    }
}
