using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// What the search and replace reads and changes on an entity (part 204's wood wall header
    /// passes a replacement on to its members of its own kind).
    /// </summary>
    public partial interface ISearchAndReplaceEntity
    {
        /// <summary>The entity's kind, as the search matches it.</summary>
        string EntityTypeName { get; }

        /// <summary>Gives the entity the replacement material.</summary>
        void ReplaceMaterial(Daldaren.Materials.MaterialSelectionBase replacementMaterial);
    }
}

namespace Daldaren.ServiceInterfaces
{
    public static class EntityTypeFilterExtensions
    {
        /// <summary>
        /// The entities of any of the types (searched into when filterForSave, as the untyped
        /// Filter gives them), as T (part 204's wood wall header lists its drawn entities so).
        /// </summary>
        public static IEnumerable<T> Filter<T>(this IEnumerable<IEntity> entities, bool filterForSave, params Type[] types)
        {
            return entities.Filter(filterForSave, types).OfType<T>();
        }
    }
}
