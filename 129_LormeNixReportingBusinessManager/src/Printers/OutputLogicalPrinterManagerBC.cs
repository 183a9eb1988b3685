using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;

namespace LormeNix.Reporting.BusinessManagers.Printers
{
    /// <summary>
    /// Manager for the output logical printers.
    /// </summary>
    public class OutputLogicalPrinterManagerBC :
        BaseParentManagerBC<OutputLogicalPrinter, OutputLogicalPrinterManagerBC>
    {
        /// <summary>
        /// Logic to re-hydrate the entity.
        /// </summary>
        /// <returns>True if the entity could be re-hydrated.</returns>
        protected override bool Realize(OutputLogicalPrinter entity)
        {
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }

        /// <summary>
        /// Logic to re-hydrate the entity.
        /// This method bypass the cache, so the objects returned are copies.
        /// </summary>
        /// <returns>True if the entity could be re-hydrated.</returns>
        protected override bool RealizeBypassingCache(OutputLogicalPrinter entity)
        {
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }

        /// <summary>
        /// Imports the <paramref name="printers"/> into this system
        /// </summary>
        /// <param name="printers">the printers to be imported</param>
        /// <returns>the list of imported printers</returns>
        public IEnumerable<ChangedEntity> ImportPrinters(ICollection<OutputLogicalPrinter> printers)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();
            foreach (OutputLogicalPrinter importPrinter in printers)
            {
                // Get may return null when the printer does not exist here yet; GetChanges then
                // receives a null system entity alongside the import entity.
                OutputLogicalPrinter systemPrinter = Get(importPrinter.Id);
                // Every imported printer contributes its changes in input order; nothing is saved
                // here, the caller decides when to submit the returned list.
                changes.AddRange(ManagerBCHelper.GetChanges(systemPrinter, importPrinter, Cache));
            }

            return changes;
        }

        /// <summary>
        /// Retrieve all output logical printers
        /// </summary>
        /// <returns>enumeration of OutputLogicalPrinter entities</returns>
        public IList GetAllItems()
        {
            // Passing null, Guid.Empty and null applies no filter, so every logical printer is
            // returned.
            return GetAllItems(null, Guid.Empty, null);
        }

#region Extensions for managing references

        /// <summary>
        /// Method to find all the schemes which refer to the supplied logical printer.
        /// </summary>
        /// <param name="logicalPrinter">the logical printer to check.</param>
        /// <returns>List of schemes which refer to this logical printer</returns>
        public static List<OutputScheme> FindSchemesWhichUseLogicalPrinter(OutputLogicalPrinter logicalPrinter)
        {
            // The predicate is handed over as a method group, so the search over delivery
            // definitions stays generic and this class only supplies the printer test.
            return DeliveryDefinitionManagerBC.FindParentSchemesWhichUseLogicalEntity(logicalPrinter, ReferencesLogicalPrinter);
        }

        /// <summary>
        /// Checks whether the delivery definition refers to the supplied logical printer.
        /// </summary>
        /// <param name="deliveryDefinition">the delivery definition to check.</param>
        /// <param name="logicalPrinter">the logical printer to look for.</param>
        /// <returns>True if the delivery definition uses the logical printer</returns>
        private static bool ReferencesLogicalPrinter(DeliveryDefinition deliveryDefinition, OutputLogicalPrinter logicalPrinter)
        {
            // A scheme can hold delivery slots without a definition, so a null definition simply
            // counts as not referencing the printer.
            if (deliveryDefinition != null)
            {
                var logicalPrinterId = deliveryDefinition.OutputLogicalPrinterId;
                var printerId = logicalPrinter.Id;

                // A definition without a printer id never matches, even if the printer's own id
                // were Guid.Empty.
                return logicalPrinterId.HasValue && logicalPrinterId.Equals(printerId);
            }

            return false;
        }

#endregion

        /// <summary>
        /// Deletes the parent and children from the cache.
        /// </summary>
        public override List<BrokenRule> Delete(OutputLogicalPrinter outputLogicalPrinter)
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();

            // The mappings are wrapped in a view only to walk them with a current-item cursor; the
            // loop ends at the first null item.
            ListCollectionView children = new ListCollectionView(ManagerBCHelper.GetChildren<OutputPrinterMapping>(outputLogicalPrinter));

            // cache is similar to local db context. entity object hasn't actually been deleted from db yet.
            // not actually removed from the cache or db until "changes" have been submitted. thus need this additional lookup
            // for the cache to avoid a null reference during the change process.
            EntityCache<OutputPrinterMapping> outputPrinterMappingCache = CacheFactory.GetCache<OutputPrinterMapping>();

            // Every mapping is queued for deletion before the printer itself, so the submitted
            // changes never leave a mapping pointing at a removed printer.
            children.MoveCurrentToFirst();
            while (children.CurrentItem != null)
            {
                // A null target entity marks the mapping as deleted; the mapping cache is passed
                // because the entity is still present there until submission.
                ChangedEntity[] childChanges = ManagerBCHelper.GetChanges(children.CurrentItem as OutputPrinterMapping, null, outputPrinterMappingCache);
                changes.AddRange(new List<ChangedEntity>(childChanges));
                children.MoveCurrentToNext();
            }

            // the parent must be the last added in for deletes
            ChangedEntity[] changedEntities = ManagerBCHelper.GetChanges(outputLogicalPrinter, null, Cache);
            changes.AddRange(new List<ChangedEntity>(changedEntities));

            // The whole list goes through one UpdateChangesInternal call, so mappings and printer
            // are submitted as a single batch.
            return UpdateChangesInternal(changes, true);
        }

        #region BaseParentManagerBC overrides

        /// <summary>
        /// Fields like _isActive, that don't affect anything important, and can be considered inferred from other fields
        /// </summary>
        public override HashSet<string> ComparisonFieldsToIgnore
        {
            get
            {
                // A new set is built on every read, so callers may modify it without affecting
                // later comparisons.
                return new HashSet<string> { "_isActive" };
            }
        }

        /// <summary>
        /// Checks the entity name uniqueness for Output Logical Printer.
        /// </summary>
        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            // Without a transaction manager the name is reported as not unique; otherwise the
            // custom function's result is cast to bool, so it must return a boolean.
            return transactionManager != null && (bool)transactionManager.ExecuteCustomFunction(OutputLogicalPrinterBC.CustomFunction.IsNameUnique, typeof(OutputLogicalPrinter), entity);
        }

        /// <summary>
        /// Retrieve all items of the supplied type
        /// </summary>
        /// <param name="transactionManager">the transaction manager used to find the list</param>
        /// <param name="availableEntities">the set of available entities</param>
        /// <returns>list of entities</returns>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            return transactionManager.GetAllItems(typeof(OutputLogicalPrinter)).OfType<IDataMoverIntegration>().ToList();
        }

        /// <summary>
        /// Create the entity to save; this entity is the destination object that will eventually be saved to the database.
        /// </summary>
        /// <param name="id">the id of the entity to save to</param>
        /// <param name="copyEntity">the source entity to get the id</param>
        /// <param name="transactionManager">the transaction manager to access cached entities</param>
        /// <param name="transferTarget">additional option included in the data transfer argument</param>
        /// <returns>the entity to save to</returns>
        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            OutputLogicalPrinter newEntity = copyEntity as OutputLogicalPrinter;
            // An id of Guid.Empty or a source that is not a logical printer yields null instead of
            // an entity to save.
            if (newEntity != null && id != Guid.Empty)
            {
                // The clone receives the target id, so the source entity keeps its own id
                // unchanged.
                var existentEntity = (OutputLogicalPrinter)newEntity.Clone();
                existentEntity.Id = id;

                return existentEntity;
            }

            return null;
        }

        /// <summary>
        /// Format the entity for display in the data transfer tool
        /// </summary>
        /// <param name="entity">the entity to format</param>
        /// <param name="displayNameFormat">out the display name format to use</param>
        /// <param name="parameters">out the additional parameters</param>
        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            var newEntity = entity as OutputLogicalPrinter;
            // Entities of another type show an empty name rather than failing.
            displayNameFormat = newEntity != null ? newEntity.EntityDisplayName : string.Empty;
            parameters = null;
        }

        /// <summary>
        /// Defines the data transfer type;
        /// </summary>
        /// <param name="entity">the output logical printer entity</param>
        /// <param name="availableEntities">the list of pre-transfer entities</param>
        /// <returns>the data transfer type.</returns>
        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Logical printers are always transferred as system entities, whatever entity or
            // pre-transfer set is passed in.
            return TransferProviderType.System;
        }
        #endregion
    }
}
