using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;


namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    /// <summary>
    /// Business component for item associations, whose only parent type is Structure. Like the cost
    /// breakdown component, it saves in bulk and adds no rules of its own.
    /// </summary>
    public class ItemsAssociationBC : ChildEntityBC<ItemsAssociation>, ISaveBulkChangesBC
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // Structure is returned whatever master container type is passed in.
            return new Type[] { typeof(Structure) };
        }

        /// <summary>
        /// Runs the after database delete.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            // Every before and after hook returns an empty list, so this component never adds a
            // broken rule during a bulk save.
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the after database insert.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the after database update.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the before database delete.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the before database insert.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the before database update.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The save operations pass straight to the base bulk helpers, with no checks added
            // here.
            return this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return this.UpdateBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            return this.DeleteBulkChanges(entities);
        }

        /// <summary>
        /// Validates for database delete.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            // Validation always passes for associations, so any rule checking has to happen
            // outside this class.
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Validates for database insert.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="entityParentInfoCollection">The entity parent information collection.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }
    }
}
