/*
 * Maps between this model's Guid ids and legacy string ids. It looks up and records links between
 * materials and legacy ids, and between consider-list ids and inventory ids under the
 * V2InventoryIdMapping names. It opens its own transaction through BeginTransaction, and the Add
 * and Delete mapping calls take a transaction.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IEngineeringProvider
    {
        ITransactionProvider BeginTransaction();
        /// <summary>
        /// The Guid? return type lets the lookup report that no mapping exists.
        /// </summary>
        Guid? GetEngineeringMaterialsIdMapping(int matType, string legacyId);
        Dictionary<Guid, string> GetV2InventoryIdMappings();
        string GetInventoryIdByConsiderListsId(Guid considerListsId);
        void AddV2InventoryIdMapping(ITransactionProvider transactionProvider, Guid materialListsId, string inventoryId);
        void DeleteV2InventoryIdMapping(ITransactionProvider transactionProvider, Guid idConsiderLists);
        IEnumerable<LegacyMaterialInfo> GetAllMappedEngineeringMaterialsIds();
        IEnumerable<LegacyMaterialInfo> GetMappedEngineeringMaterialsId(Guid materialId);
        void AddMappedEngineeringMaterialsId(ITransactionProvider transactionProvider, Guid materialsId, string legacyId, byte materialType);
        Guid? GetConsiderListIdByInventoryId(Guid idBlock, string invId, Guid appCatId);
    }
}
