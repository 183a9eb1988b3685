/*
 * Adds transaction service entities under product structures or sets and lets them be saved in
 * bulk. AddTransactionService attaches one to its parent's item list in memory, and
 * GetParentTypesForChildrenOfMasterContainer names the same two parent types. Bulk inserts and
 * updates run entity by entity through the inherited single-entity Insert and Update, and they
 * stop at the first entity that reports broken rules. Bulk deletes go to the inherited bulk
 * helper. Every before, after and validate hook returns an empty list, so the class adds no checks
 * of its own.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductServices
{
    public class TransactionServiceBC : RootEntityBC<TransactionService>, ISaveBulkChangesBC
    {

        #region AddTransactionService

        /// <summary>
        /// This only links the service in memory: it joins the parent's GetItems list and nothing
        /// is stored here. A null parent, or one that is neither a Structure nor a Set, leaves the
        /// service unattached and raises no error.
        /// </summary>
        public static void AddTransactionService(BaseEntity parentEntity, TransactionService transactionService)
        {
            Structure structure = parentEntity as Structure;
            Set set = parentEntity as Set;
            if (structure != null)
            {
                structure.GetItems().Add(transactionService);
            }
            else if (set != null)
            {
                set.GetItems().Add(transactionService);
            }
        }

        #endregion

        #region GetParentTypesForChildrenOfMasterContainer

        /// <summary>
        /// The argument is not read, so the same two types come back for any master container.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] 
            { 
                typeof(Structure),
                typeof(Set)
            };
        }

        #endregion

        #region ISaveBulkChangesBC Members

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            return DeleteBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // The foreach casts each element, so an entity that is not a TransactionService throws
            // InvalidCastException.
            foreach (TransactionService entity in entities)
            {
                brokenRules.AddRange(Insert(entity));
                // With entities A, B and C where B yields a rule, A has already been inserted, B's
                // rules are returned and C is never tried.
                if (brokenRules != null && brokenRules.Count > 0)
                {
                    return brokenRules;
                }
            }
            return brokenRules;
        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            foreach (TransactionService entity in entities)
            {
                // This stops early in the same way as the bulk Insert: entities after the first
                // one with broken rules are not updated, and earlier ones stay updated.
                brokenRules.AddRange(Update(entity));
                if (brokenRules != null && brokenRules.Count > 0)
                {
                    return brokenRules;
                }
            }
            return brokenRules;
        }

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

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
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

        #endregion ISaveBulkChangesBC Members
    }
}
