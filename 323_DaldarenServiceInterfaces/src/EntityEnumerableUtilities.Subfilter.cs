using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces
{
    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entities of any of the types, searched into the containers' children when subfilter
        /// (part 186's wall utilities name the flag so and hand the types as an array): the same
        /// filter as Filter(entities, bool, params Type[]).
        /// </summary>
        public static IEnumerable<IEntity> Filter(this IEnumerable<IEntity> entities, bool subfilter, IEnumerable<Type> types)
        {
            Type[] typeArray = types == null ? new Type[0] : types.ToArray();
            return entities.Filter(subfilter, entity => typeArray.Any(type => type.IsInstanceOfType(entity)));
        }

        /// <summary>
        /// The entities of the one type, searched into the containers' children when subfilter.
        /// </summary>
        public static IEnumerable<IEntity> Filter(this IEnumerable<IEntity> entities, bool subfilter, Type type)
        {
            return entities.Filter(subfilter, entity => type.IsInstanceOfType(entity));
        }
    }
}
