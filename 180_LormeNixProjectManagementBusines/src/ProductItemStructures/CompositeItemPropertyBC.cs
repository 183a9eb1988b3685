/*
 * Handles CompositeItemProperty entities as children of Item and plugs them into the bulk save
 * pipeline. Insert and Update forward to the inherited bulk change methods. Delete throws
 * NotSupportedException. Every before, after and validate hook returns an empty list, so this
 * component adds no rules of its own at any stage of a save.
 */
namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    using System;
    using System.Collections.Generic;

    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

    public class CompositeItemPropertyBC : ChildEntityBC<CompositeItemProperty>, ISaveBulkChangesBC
    {
        #region Methods

        /// <summary>
        /// Gets the parent container types for a CompositeItemProperty.
        /// </summary>
        /// <param name="masterContainerType">Type of the master container.</param>
        /// <returns></returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // Returns Item as the only parent type and ignores the master container type passed
            // in.
            return new[] { typeof(Item) };
        }
        #endregion

        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // Passes the entities and their parent info unchanged to the inherited bulk insert,
            // which produces the broken rules.
            return InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return UpdateBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            // Any delete routed through this bulk path throws instead of returning broken rules,
            // so callers cannot remove these properties here.
            throw new NotSupportedException();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            // Reports no rules before a delete, even though the Delete call that follows will
            // throw.
            return new List<BrokenRule>();
        }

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
