using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The structure reads and writes the projects screens (part 182) call: links, files, sync
    /// versions and prices go through the structure business controller's custom functions (part 180)
    /// to their stored procedures; job numbers, audit descriptions, model folders and engineering
    /// job files are worked out here from the structure, its transaction and its model.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// The ids of the entities under a structure that are locked with it.
        /// </summary>
        public Guid[] GetChildIdsThatCanBeLocked(long structureDbId)
        {
            return (Guid[])TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetChildIdsThatCanBeLocked, typeof(Structure), structureDbId);
        }

        /// <summary>
        /// The structures linked with a structure (its parent and its children).
        /// </summary>
        public IEnumerable<LinkedStructureInformation> GetStructuresLinksByStructureID(long structureDbId)
        {
            return (IEnumerable<LinkedStructureInformation>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetStructuresLinksByStructureID, typeof(Structure), structureDbId);
        }

        /// <summary>
        /// Whether a structure is linked, and as parent or child.
        /// </summary>
        public StructureLinkStatus GetStructuresLinkStatusByStructureID(long structureDbId)
        {
            return (StructureLinkStatus)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetStructuresLinkStatusByStructureID, typeof(Structure), structureDbId);
        }

        /// <summary>
        /// The link status of each structure, with the structure it is linked to.
        /// </summary>
        public IDictionary<long, (StructureLinkStatus LinkStatus, long LinkedStructureDbId)> GetLinkStatusForManyStructures(IEnumerable<long> structureDbIds)
        {
            return (IDictionary<long, (StructureLinkStatus LinkStatus, long LinkedStructureDbId)>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetManyStructureLinkStatuses, typeof(Structure), structureDbIds);
        }

        /// <summary>
        /// The structure that owns the model of a structure (the structure itself when it is not
        /// linked), that model's id and the structure's external version.
        /// </summary>
        public void GetStructureLinkToData(Guid structureId, long structureDbId, out Guid linkedStructureId,
            out long linkedStructureDbId, out Guid modelId, out DateTime externalVersion)
        {
            var data = (Tuple<long, Guid, Guid, DateTime>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetStructureLinkToData, typeof(Structure), structureId, structureDbId);
            linkedStructureDbId = data.Item1;
            linkedStructureId = data.Item2;
            modelId = data.Item3;
            externalVersion = data.Item4;
        }

        /// <summary>
        /// The id of the structure with a database id; null when there is none.
        /// </summary>
        public Guid? GetStructureIdFromDbId(long structureDbId)
        {
            return (Guid?)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetStructureIdFromDbId, typeof(Structure), structureDbId);
        }

        /// <summary>
        /// The files kept with a structure.
        /// </summary>
        public IEnumerable<StructureFileInfo> GetStructureFilesByStructureID(long structureDbId)
        {
            return (IEnumerable<StructureFileInfo>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetStructureFiles, typeof(Structure), structureDbId);
        }

        /// <summary>
        /// Stores the files kept with a structure.
        /// </summary>
        public void SaveStructureFiles(IEnumerable<StructureFileInfo> structureFiles)
        {
            TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.SaveStructureFiles, typeof(Structure), structureFiles);
        }

        /// <summary>
        /// The contract price of each structure, by database id.
        /// </summary>
        public IDictionary<long, decimal> GetManyStructureContractPrices(IEnumerable<long> structureDbIds)
        {
            return (IDictionary<long, decimal>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetManyContractPrices, typeof(Structure), structureDbIds);
        }

        /// <summary>
        /// The structures whose model was saved after their last sync.
        /// </summary>
        public IEnumerable<long> GetStructureIdsWithSyncOutofDate(IEnumerable<long> structureDbIds)
        {
            var versions = (IDictionary<long, (DateTime ExternalVersion, DateTime ManagementVersion)>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetStructuresSyncVersions, typeof(Structure), structureDbIds);
            return versions.Where(pair => pair.Value.ExternalVersion > pair.Value.ManagementVersion).Select(pair => pair.Key).ToList();
        }

        /// <summary>
        /// A structure is out of sync when its model was saved after it was last synced.
        /// </summary>
        public bool IsStructureOutOfSync(Structure structure)
        {
            return structure != null && structure.ModelId.HasValue && structure.ModelSavedDateTime > structure.ModelSyncDateTime;
        }

        /// <summary>
        /// A structure is associated with a model when it has one.
        /// </summary>
        public bool IsStructureAssociatedWithAModel(Structure structure)
        {
            return structure.ModelId.HasValue && structure.ModelId.Value != Guid.Empty;
        }

        /// <summary>
        /// The order transaction that holds the structure.
        /// </summary>
        public OrderTransaction GetOrderTransactionFromStructure(Structure structure)
        {
            return GetOrderTransaction(structure);
        }

        /// <summary>
        /// The structure an entity belongs to: the structure itself, an item's or a set's structure,
        /// else the structure of its parent; null when it is under none.
        /// </summary>
        public Structure GetStructure(BaseEntity entity)
        {
            while (entity != null)
            {
                switch (entity)
                {
                    case Structure structure:
                        return structure;
                    case Item item:
                        return Get(item.StructureId);
                    case Set set:
                        return Get(set.StructureId);
                }

                entity = ManagerBCHelper.GetParentEntity(entity);
            }

            return null;
        }

        /// <summary>
        /// The structure's component items.
        /// </summary>
        public IEnumerable<ComponentItem> GetComponentItems(Structure structure)
        {
            return structure.Items.OfType<ComponentItem>().ToList();
        }

        /// <summary>
        /// A structure is checked out when its transaction holds a checkout lock whose folder is the
        /// structure's model folder. With refreshLock the lock is read again from the server.
        /// </summary>
        public bool IsStructureCheckedOut(Structure structure, bool refreshLock)
        {
            EntityLock entityLock = refreshLock
                ? LockHelper.GetEntityLock(new List<Guid> { structure.TransactionsId })
                : LockHelper.GetEntityLocks().FirstOrDefault(el => el.LockedEntityId == structure.TransactionsId);

            if (entityLock == null || !entityLock.IsCheckoutLock || string.IsNullOrEmpty(entityLock.LockCheckoutPath) || !structure.DatabaseId.HasValue)
            {
                return false;
            }

            DirectoryPath modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
            return modelPath != null && !string.IsNullOrEmpty(modelPath.RelativePath) &&
                   entityLock.LockCheckoutPath.TrimEnd('\\', '/').EndsWith(modelPath.RelativePath.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The folder of the structure's model; null when it has none.
        /// </summary>
        public string GetModelPath(Structure structure)
        {
            if (!structure.DatabaseId.HasValue)
            {
                return null;
            }

            DirectoryPath modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
            return modelPath?.FullPath;
        }

        /// <summary>
        /// The structure's engineering job file (named after its job name, in its model's folder);
        /// null when it has no job name or no model folder.
        /// </summary>
        public string GetEngineeringJobFilePath(Structure structure)
        {
            return GetEngineeringJobFile(GetEngineeringFileProperties(structure));
        }

        /// <summary>
        /// Writes the structure's engineering job file.
        /// </summary>
        public void CreateEngineeringJobFile(Structure structure)
        {
            CreateEngineeringJobFiles(new[] { GetEngineeringFileProperties(structure) });
        }

        /// <summary>
        /// Removes the structure's engineering job file.
        /// </summary>
        public void DeleteEngineeringJobFile(Structure structure)
        {
            DeleteEngineeringJobFiles(new[] { GetEngineeringFileProperties(structure) });
        }

        private EngineeringFileProperties GetEngineeringFileProperties(Structure structure)
        {
            return new EngineeringFileProperties
            {
                StructureId = structure.Id,
                StructureDatabaseId = structure.DatabaseId ?? 0,
                StructureReference = structure.Reference,
                TransactionReference = GetTransactionReference(structure, null),
                JobName = structure.JobName,
                JobNumber = structure.JobNumber
            };
        }

        /// <summary>
        /// Sets the structure's job number from its job number type (its own reference, its
        /// transaction's, both, or the purchase order number); a structure with no type keeps the
        /// number typed in. Its audit description follows.
        /// </summary>
        public void UpdateJobNumber(Structure structure, string transactionReference = null)
        {
            transactionReference = GetTransactionReference(structure, transactionReference);

            if (structure.SelectedJobNumberType.HasValue)
            {
                switch (structure.SelectedJobNumberType.Value)
                {
                    case JobNumberType.StructureReference:
                        structure.JobNumber = structure.Reference;
                        break;
                    case JobNumberType.OTReference:
                        structure.JobNumber = transactionReference;
                        break;
                    case JobNumberType.OTAndStructureReference:
                        structure.JobNumber = string.Format("{0}-{1}", transactionReference, structure.Reference);
                        break;
                    case JobNumberType.PurchaseOrder:
                        structure.JobNumber = structure.PurchaseOrderNumber;
                        break;
                    case JobNumberType.None:
                        structure.JobNumber = null;
                        break;
                }
            }

            UpdateAuditDescription(structure, transactionReference);
        }

        /// <summary>
        /// Sets each structure's job number.
        /// </summary>
        public void UpdateJobNumbers(IEnumerable<Structure> structures, string transactionReference)
        {
            foreach (Structure structure in structures)
            {
                UpdateJobNumber(structure, transactionReference);
            }
        }

        /// <summary>
        /// The description a structure's changes are audited under: its transaction's reference and
        /// its own.
        /// </summary>
        public void UpdateAuditDescription(Structure structure, string transactionReference)
        {
            transactionReference = GetTransactionReference(structure, transactionReference);
            structure.AuditDescription = string.IsNullOrEmpty(transactionReference)
                ? structure.Reference
                : string.Format("{0} - {1}", transactionReference, structure.Reference);
        }

        private static string GetTransactionReference(Structure structure, string transactionReference)
        {
            if (transactionReference == null && structure.TransactionsId != Guid.Empty)
            {
                transactionReference = GetOrderTransaction(structure)?.Reference;
            }

            return transactionReference;
        }

        /// <summary>
        /// Takes a delivery group, production group, production pack or banding pack off its structure.
        /// </summary>
        public static void RemoveGroup(Structure structure, Group group)
        {
            IEnumerable groups;
            switch (group)
            {
                case StructureDeliveryGroup _:
                    groups = structure.DeliveryGroups;
                    break;
                case StructureProductionGroup _:
                    groups = structure.ProductionGroups;
                    break;
                case ProductionPack _:
                    groups = structure.ProductionPacks;
                    break;
                case BandingPack _:
                    groups = structure.StructureBandingPacks;
                    break;
                default:
                    return;
            }

            ((IList)groups).Remove(group);
        }
    }
}
