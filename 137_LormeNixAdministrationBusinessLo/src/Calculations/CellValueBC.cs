using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.Calculations
{
    /// <summary>
    /// Manages CellValue entity business logic
    /// </summary>
    public class CellValueBC : ChildEntityBC<CellValue>, ISaveBulkChangesBC
    {

        #region ISaveBulkChangesBC Members

        /// <summary>
        /// Inserts a collection of entities that are a part of a bulk update.
        /// <param name="entities">Bulk changes are a collection of all information that has changed since the last time the server data was retrieved.</param>
        /// </summary>
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // Inserts, updates and deletes go straight to the base class's bulk handling with no
            // checks of their own.
            return this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        /// <summary>
        /// Changed cell values are saved as they stand; no rules are applied.
        /// </summary>
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return this.UpdateBulkChanges(entities);
        }

        /// <summary>
        /// Removes the cells through the base class; the lookup indexes on the matrices are not
        /// touched here.
        /// </summary>
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            return this.DeleteBulkChanges(entities);
        }

        ///<summary>
        /// Called before the entities of a bulk update are inserted; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            // Every before, after and validate hook in this class returns an empty list, so bulk
            // saves of cells never report broken rules.
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Called before the entities of a bulk update are updated; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Called before the entities of a bulk update are deleted; reports no broken rules.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }
        #endregion
    }
}
