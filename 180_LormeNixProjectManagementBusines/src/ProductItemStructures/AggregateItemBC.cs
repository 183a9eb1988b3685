/*
 * Acts as the business component for AggregateItem roots and plugs them into the batch-load and
 * bulk-save pipelines. Batch loading hands the typed reader to the item's DAC, and insert, update
 * and delete go to the inherited bulk-change methods. Of the before, after and validate hooks,
 * only BeforeDatabaseInsert does any work, running the single-entity pre-insert step for each
 * entity. The other hooks return an empty list, meaning no rule is broken.
 */
using LormeNix.Foundation.Core.Resources;
using LormeNix.Foundation.Exceptions;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using LormeNix.Foundation.Validation;
using System;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public class AggregateItemBC : RootEntityBC<AggregateItem>, ICreateBatchLoadEntityBC, ISaveBulkChangesBC
    {
        #region Methods

        /// <summary>
        /// Entity construction from a batch reader lives in the DAC, so the DAC property must hold
        /// an AggregateItemDAC or the cast throws.
        /// </summary>
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return ((AggregateItemDAC)DAC).CreateBatchLoadEntity(dataReader);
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

        /// <summary>
        /// The try encloses the whole loop, so the first exception stops processing. Later entities
        /// are skipped, and the caller gets exactly one broken rule built from that exception. An
        /// empty array returns an empty list.
        /// </summary>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            var rules = new List<BrokenRule>();

            try
            {
                foreach (var entity in entities)
                {
                    // Calls the single-entity overload, not this array method.
                    BeforeDatabaseInsert(entity);
                }
            }
            catch (Exception ex)
            {
                rules.Add(new BrokenRule(ex));
            }
            return rules;
        }

        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// The parent info is passed through unchanged, and the validation hooks below add no rules
        /// of their own.
        /// </summary>
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return InsertBulkChanges(entities, entityParentInfoCollection);

        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return UpdateBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            return DeleteBulkChanges(entities);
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

        #endregion Methods
    }
}
