/*
 * Declares the per-entity operations that a reporting transfer manager supplies on top of those
 * inherited from IDataManager. They cover reading candidate items inside a transaction, narrowing
 * them against a transfer target, picking root items, reading entities from XML nodes and writing
 * them to an XmlWriter, remapping references through an entity mapping, and merging imported data
 * into existing entities. Many members take a DataTransferEntities argument, so their answer can
 * depend on the other items in the same transfer.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml;
using JetBrains.Annotations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Helpers;

#endregion

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    ///     Defines the contract for the manager implementing the conversion of Reporting related entities from and to XML, in
    ///     addition to performing the entities merge during import
    /// </summary>
    public interface IDataTransferManager : IDataManager
    {
        /// <summary>
        /// Field names to skip when entities are compared; being a HashSet, it holds each name at
        /// most once.
        /// </summary>
        HashSet<string> ComparisonFieldsToIgnore { get; }

        bool IsEntityNameUnique(
            TransactionManager transactionManager,
            IDataMoverIntegration entity,
            IDataMoverIntegration parentEntity,
            TransferTargetInfo transferTarget);

        IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities);

        List<IDataMoverIntegration> RetrieveAllItems(
            TransactionManager transactionManager,
            DataTransferEntities availableEntities);

        List<IDataMoverIntegration> FilterItems(
            IEnumerable<IDataMoverIntegration> unfilteredItems,
            TransactionManager transactionManager,
            TransferTargetInfo transferTarget);

        List<IDataMoverIntegration> DefineRootItems(IEnumerable<IDataMoverIntegration> availableItems);

        IDataMoverIntegration CreateEntityToSave(
            Guid id,
            IDataMoverIntegration copyEntity,
            TransactionManager transactionManager,
            TransferTargetInfo transferTarget);

        IDataMoverIntegration CreateAndPopulateReportingEntity(XmlNode node);

        /// <summary>
        /// Both the format string and the descriptors it refers to come back through out
        /// parameters, so the caller combines them itself.
        /// </summary>
        void FormattedEntityDisplayFullName(
            IDataMoverIntegration entity,
            out string displayNameFormat,
            out IList<ReportingEntityDescriptor> parameters);

        void FormattedEntityDisplayName(
            IDataMoverIntegration entity,
            out string displayNameFormat,
            out IList<ReportingEntityDescriptor> parameters);

        /// <summary>
        /// Returns nothing, so any rewritten reference shows up only on the entity that was passed
        /// in.
        /// </summary>
        void UpdateReferences(
            IDataMoverIntegration entity,
            ICollection<Guid> availableEntityIds,
            DataTransferEntityMapping entityMapping,
            TransferTargetInfo transferTarget);

        EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities);

        /// <summary>
        /// The updated entity comes back through an out parameter marked CanBeNull, so callers must
        /// check it before use.
        /// </summary>
        IList<ChangedEntity> RemoveContent(
            TransactionManager transactionManager,
            IDataMoverIntegration entity,
            DataTransferEntities entitiesToIgnore,
            [CanBeNull] out IDataMoverIntegration updatedEntity);

        void SaveReportingEntityToXml(XmlWriter writer, IDataMoverIntegration transferEntity);

        bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp);

        bool IsCopyAllowed(IDataMoverIntegration entity, DataTransferEntities availableEntities);

        /// <summary>
        /// TransferProviderType is a flags enum, so the result may combine System, User and
        /// Organization; All equals those three together.
        /// </summary>
        TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities);

        bool CanEntityBeDisplayed(IDataMoverIntegration entity, bool isHierarchicTree, DataTransferEntities availableEntities);

        /// <summary>
        /// Returns nothing, so any new order is visible only in the list the caller passed in.
        /// </summary>
        void SortDataTransferChanges(List<TransferItemChange> changes);
    }
}
