using System; using LormeNix.Foundation.Core;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// Broken rule that is used for the case where the entity is already deleted or modified.
    /// </summary>
    [Serializable]
    public class DeletionConflictBrokenRule : BrokenRule
    {
        /// <summary>
        /// Construct instance of DeletionConflictBrokenRule with given entity which is being deleted.
        /// </summary>
        /// <param name="entity">Entity object</param>
        public DeletionConflictBrokenRule(BaseEntity entity)
            : base(entity, Resources.Entity_Already_Deleted)
        {
        }

        /// <summary>Id of the entity that was deleted.</summary>
        public Guid EntityId => ((BaseEntity)ValidatedObject).Id;
    }
}
