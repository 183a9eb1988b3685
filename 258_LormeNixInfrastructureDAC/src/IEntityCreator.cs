using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DAC
{
    public interface IEntityCreator
    {
        /// <summary>
        /// Converts the data in the data reader into a single or collection of entities.
        /// </summary>
        /// <param name="dataReader">
        /// The open data reader containing the entity's data.
        /// </param>
        /// <returns>
        /// The entity or entities.
        /// </returns>
        IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader);
    }
}
