/*
 * Business logic for scheduling units, child entities held under order transactions, structures,
 * items or groups. Beyond the inherited save logic, its job is to carry a changed unit size over
 * to scheduled entities. After a single or bulk update it fetches ScheduledEntityBC from BCMapper
 * with the same DataContext and calls UpdateScheduledUnitSize. Bulk insert, update and delete go
 * to the inherited bulk helpers, and the remaining bulk hooks return empty lists.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.DataAccess.TrackingPoints;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProjectManagement.BusinessLogic.Scheduling
{
    public class SchedulingUnitBC : ChildEntityBC<SchedulingUnit>, ISaveBulkChangesBC
    {
        #region Methods

        /// <summary>
        /// In the single-entity path the unit's database ID, cast to Int64, and its UnitSize are
        /// passed on, and the rules ScheduledEntityBC reports become this save's rules.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity entity)
        {
            return ((ScheduledEntityBC)BCMapper.Instance.GetBC(DataContext, typeof(ScheduledEntity).Name)).UpdateScheduledUnitSize((Int64)entity.DatabaseId, ((SchedulingUnit)entity).UnitSize);
        }

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // masterContainerType is not read, so these four parent types come back for any
            // container.
            return new Type[]      
                {
                    typeof(ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction),
                    typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure),
                    typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Item),
                    typeof(ProjectManagement.BusinessEntities.Groups.Group)
                };
        }

        #endregion

        #region ISaveBulkChangesBC Members

        #region AfterDatabaseDelete

        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region AfterDatabaseInsert

        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region AfterDatabaseUpdate

        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            // Cast is lazy, so an entity that is not a SchedulingUnit throws InvalidCastException
            // only when the sequence is read, not at this line.
            return ((ScheduledEntityBC)BCMapper.Instance.GetBC(DataContext, typeof(ScheduledEntity).Name)).UpdateScheduledUnitSize(entities.Cast<SchedulingUnit>());
        }

        #endregion

        #region BeforeDatabaseDelete

        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region BeforeDatabaseInsert

        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region BeforeDatabaseUpdate

        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region Insert

        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // Unlike TransactionServiceBC, this does not insert entities one by one: the whole
            // array and its parent info go to the inherited bulk helper.
            return InsertBulkChanges(entities, entityParentInfoCollection);
        }

        #endregion

        #region Update

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            // Units updated here have their new sizes passed on to scheduled entities by the bulk
            // AfterDatabaseUpdate above.
            return UpdateBulkChanges(entities);
        }

        #endregion

        #region Delete

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            return DeleteBulkChanges(entities);
        }

        #endregion

        #region ValidateForDatabaseDelete

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region ValidateForDatabaseInsert

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region ValidateForDatabaseUpdate

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #endregion
    }
}
