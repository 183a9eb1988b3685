using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.Calculations
{
    /// <summary>
    /// Bulk saves of axis definitions. Insert, Update and Delete pass straight to the base bulk
    /// methods, and every hook and validation step reports no broken rules.
    /// </summary>
    public class AxisDefinitionBC : RootEntityBC<AxisDefinition>, ISaveBulkChangesBC
    {
        #region ISaveBulkChangesBC Interface Implementation

        /// <summary>
        /// <see cref="ISaveBulkChangesBC.Insert"/> 
        /// </summary>
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // Insert hands the entities and their parent info straight to the base bulk insert,
            // adding no rules of its own.
            return InsertBulkChanges(entities, entityParentInfoCollection);
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.BeforeDatabaseInsert"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            // Returns a new empty list rather than null, so callers can enumerate the result
            // without checking it.
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.AfterDatabaseInsert"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.ValidateForDatabaseInsert"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.ValidateForDatabaseInsert"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The overload with parent info checks nothing either, so inserts with parents reach
            // the database unvalidated here.
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.Update"/> 
        /// </summary>
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            // Update hands the entities straight to the base bulk update, adding no rules of its
            // own.
            return UpdateBulkChanges(entities);
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.BeforeDatabaseUpdate"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.AfterDatabaseUpdate"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.ValidateForDatabaseUpdate"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.Delete"/> 
        /// </summary>
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            // Delete hands the entities straight to the base bulk delete. No checks block the
            // deletion of an axis definition in use.
            return DeleteBulkChanges(entities);
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.BeforeDatabaseDelete"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.AfterDatabaseDelete"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }


        /// <summary>
        /// <see cref="ISaveBulkChangesBC.ValidateForDatabaseDelete"/>
        /// </summary>
        /// <returns>
        /// An empty broken rule collection
        /// </returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion
    }
}
