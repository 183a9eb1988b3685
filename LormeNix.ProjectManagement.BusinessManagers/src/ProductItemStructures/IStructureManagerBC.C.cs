using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The structure manager's members the projects screens (part 182) call through the contract.
    /// </summary>
    public partial interface IStructureManagerBC
    {
        IEnumerable<LinkedStructureInformation> GetStructuresLinksByStructureID(long structureDbId);

        StructureLinkStatus GetStructuresLinkStatusByStructureID(long structureDbId);

        IDictionary<long, (StructureLinkStatus LinkStatus, long LinkedStructureDbId)> GetLinkStatusForManyStructures(IEnumerable<long> structureDbIds);

        Guid? GetStructureIdFromDbId(long structureDbId);

        IDictionary<long, decimal> GetManyStructureContractPrices(IEnumerable<long> structureDbIds);

        bool IsStructureOutOfSync(Structure structure);

        bool IsStructureAssociatedWithAModel(Structure structure);

        OrderTransaction GetOrderTransactionFromStructure(Structure structure);

        Structure GetStructure(BaseEntity entity);

        IEnumerable<ComponentItem> GetComponentItems(Structure structure);

        string GetModelPath(Structure structure);

        string GetEngineeringJobFilePath(Structure structure);

        void CreateEngineeringJobFile(Structure structure);

        void UpdateJobNumber(Structure structure, string transactionReference = null);

        void UpdateJobNumbers(IEnumerable<Structure> structures, string transactionReference);

        void UpdateAuditDescription(Structure structure, string transactionReference);
    }
}
