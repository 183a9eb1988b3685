/*
 * Manages unit set entities: listing them all, finding one by a localized display name, and
 * classifying reserved unit set ids. Realize does no work beyond reporting success, so entities
 * are used as loaded. The data transfer overrides list every unit set, clone one under a new id,
 * report all as system provided, and hide the reserved ids from display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.EntityConverting;
using LormeNix.Infrastructure.Entity.Instances.Converters;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessManagers.SelectionLists
{
    public class ReportingUnitSetManagerBC : BaseParentManagerBC<ReportingUnitSet, ReportingUnitSetManagerBC>
    {

        protected override bool Realize(ReportingUnitSet entity)
        {
            // No localization or other processing is done when a unit set is realized.
            return true;
        }

        protected override bool RealizeBypassingCache(ReportingUnitSet entity)
        {
            return true;
        }


        /// <summary>
        /// Loads every unit set through Get on each call and returns them in a read-only wrapper.
        /// </summary>
        public ReadOnlyObservableCollection<ReportingUnitSet> GetReportingUnitSets()
        {
            var ids = GetIdsByParent();
            var reportingUnitSetCollection = new EntityCollection<ReportingUnitSet>();

            foreach (Guid id in ids)
            {
                reportingUnitSetCollection.Add(Get(id));
            }

            return new ReadOnlyObservableCollection<ReportingUnitSet>(reportingUnitSetCollection);
        }

        /// <summary>
        /// Looks through all the unit sets currently existing in the system
        /// to locate the one with the specified display name.
        /// </summary>
        /// <param name="displayNameKey">The resource key of the display name.</param>
        /// <returns>The matching unit set, or null if none is found.</returns>
        public ReportingUnitSet GetByDisplayNameKey(String displayNameKey)
        {
            // Loads all unit sets on every call; the first whose display name equals the resource
            // string for the key is returned.
            var unitSets = GetReportingUnitSets();

            foreach (var us in unitSets)
            {
                // The key is resolved again on each pass of the loop.
                if (us.DisplayName == ReportingResourceHelper.GetResourceString(displayNameKey))
                {
                    return us;
                }
            }

            return null;
        }

        /// <summary>
        /// True for any of the six reserved ids: Default, Inherit, DefaultMetric, DefaultMetricMm,
        /// DefaultImperial and ContextSpecific.
        /// </summary>
        public static bool IsDefaultUnitSetId(Guid unitSetId)
        {
            return ((unitSetId == ReportingUnitSetBC.DefaultId) ||
                    (unitSetId == ReportingUnitSetBC.InheritId) ||
                    (unitSetId == ReportingUnitSetBC.DefaultMetricId) ||
                    (unitSetId == ReportingUnitSetBC.DefaultMetricMmId) ||
                    (unitSetId == ReportingUnitSetBC.DefaultImperialId) ||
                    (unitSetId == ReportingUnitSetBC.ContextSpecificId));
        }

        /// <summary>
        /// Only Default, Inherit and ContextSpecific are excluded, so DefaultMetric,
        /// DefaultMetricMm and DefaultImperial count as both default and physical, and every other
        /// id is physical.
        /// </summary>
        public static bool IsPhysicalUnitSetId(Guid unitSetId)
        {
            return ((unitSetId != ReportingUnitSetBC.DefaultId) &&
                    (unitSetId != ReportingUnitSetBC.InheritId) &&
                    (unitSetId != ReportingUnitSetBC.ContextSpecificId));
        }


        public override HashSet<string> ComparisonFieldsToIgnore
        {
            get { return new HashSet<string> { "_isActive", "_displayName", "_description" }; }
        }


        #region ITransferredDataModel implementation

        public override Boolean IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            if (transactionManager != null)
            {
                // Uniqueness is decided by the business logic custom function in the given
                // transaction; with no transaction manager the entity is reported as not unique.
                return (bool)transactionManager.ExecuteCustomFunction(ReportingUnitSetBC.CustomFunction.IsDisplayNameKeyUnique, typeof(ReportingUnitSet), entity);
            }
            return false;
        }

        /// <summary>
        /// Retrieves all items of the specific entity type in the given transaction manager
        /// </summary>
        /// <param name="transactionManager">transaction manager</param>
        /// <param name="availableEntities">Data Transfer Entities - a collection of valid entities types to expose in the data transfer tool</param>
        /// <returns>List of all data mover integration entities</returns>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            var allItems = new List<IDataMoverIntegration>();
            if (transactionManager != null)
            {
                IList retrievedItems = transactionManager.GetAllItems(typeof (ReportingUnitSet));
                // OfType keeps only items that implement IDataMoverIntegration; unlike page sizes,
                // reserved unit sets are included here and hidden later by CanEntityBeDisplayed.
                allItems.AddRange(retrievedItems.OfType<IDataMoverIntegration>());
            }
            return allItems;
        }

        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            var reportingUnitSet = copyEntity as ReportingUnitSet;
            // An empty id or an entity of another type gives null; otherwise the clone takes the
            // new id and the source keeps its own.
            if (id != Guid.Empty && reportingUnitSet != null)
            {
                var unitSet = reportingUnitSet.Clone() as ReportingUnitSet;
                unitSet.Id = id;
                return unitSet;
            }
            return null;
        }


        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out String displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            var unit = entity as ReportingUnitSet;
            // The full name is the entity's EntityDisplayName, with no format parameters.
            displayNameFormat = unit != null ? unit.EntityDisplayName : string.Empty;
            parameters = null;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Every unit set is reported as system provided, whatever the entity.
            return TransferProviderType.System;
        }

        public override bool CanEntityBeDisplayed(IDataMoverIntegration entity, bool isHierarchicTree, DataTransferEntities availableEntities)
        {
            var unitSet = entity as ReportingUnitSet;
            // Hides non-unit-set entities and all six reserved ids from the data transfer view.
            return (unitSet != null && !IsDefaultUnitSetId(unitSet.Id));
        }


        #endregion ITransferredDataModel implementation

    }
}
