using System; using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;


namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// Entities that can be anywhere in the sweep tree, but whose IDs need to be unique because they can be
    /// referenced directly (not from a relationship table).
    /// </summary>
    /// <typeparam name="T">Type of Root Entity.</typeparam>
    public abstract class FileStorageBC<T> : RootEntityBC<T>
        where T : BaseEntity, ICacheable
    {
        /// <summary>
        /// Get method since ID is not enough to distinguish the data in this particular DB.
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="databaseId">Database Id</param>
        /// <returns>Entity object</returns>
        public override BaseEntity Get(Guid id, long? databaseId = null)
        {
            // Only the id is passed on. databaseId is ignored on purpose, because these ids are
            // unique on their own.
            return ((FileStorageDAC<T>)this.DAC).Get(id);
        }
    }
}
