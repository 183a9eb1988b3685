/*
 * Forwards engineering id-mapping lookups and edits to SqlEngineering over one shared Connection.
 * Lookups pass only the Connection and run outside any transaction. The Add and Delete methods
 * need a transaction from BeginTransaction, which the caller commits and then disposes.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class EngineeringProvider : IEngineeringProvider
    {
        private readonly Connection _connection;

        public Connection Connection => _connection;

        public EngineeringProvider(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// The transaction opens its own SqlConnection from the shared connection string, so Add
        /// and Delete calls made with it commit or roll back together.
        /// </summary>
        public ITransactionProvider BeginTransaction()
        {
            return _connection.BeginTransaction();
        }

        public Guid? GetEngineeringMaterialsIdMapping(int matType, string legacyId)
        {
            return SqlEngineering.GetEngineeringMaterialsIdMapping(_connection, matType, legacyId);
        }

        public Dictionary<Guid, string> GetV2InventoryIdMappings()
        {
            return SqlEngineering.GetV2InventoryIdMappings(_connection);
        }

        public string GetInventoryIdByConsiderListsId(Guid considerListIds)
        {
            return SqlEngineering.GetInventoryIdByConsiderListsId(_connection, considerListIds);
        }

        /// <summary>
        /// Writes only through the caller's transaction; an ITransactionProvider that is not a
        /// TransactionProvider throws InvalidCastException on the cast.
        /// </summary>
        public void AddV2InventoryIdMapping(ITransactionProvider itransaction, Guid considerListIds, string idInventory)
        {
            SqlEngineering.AddV2InventoryIdMapping((TransactionProvider)itransaction, considerListIds, idInventory);
        }

        public void DeleteV2InventoryIdMapping(ITransactionProvider itransaction, Guid considerListIds)
        {
            SqlEngineering.DeleteV2InventoryIdMapping((TransactionProvider)itransaction, considerListIds);
        }

        public IEnumerable<LegacyMaterialInfo> GetAllMappedEngineeringMaterialsIds()
        {
            return SqlEngineering.GetAllMappedEngineeringMaterialsIds(_connection);
        }

        public IEnumerable<LegacyMaterialInfo> GetMappedEngineeringMaterialsId(Guid materialId)
        {
            return SqlEngineering.GetMappedEngineeringMaterialsId(_connection, materialId);
        }

        public void AddMappedEngineeringMaterialsId(ITransactionProvider itransaction, Guid materialsId, string legacyId, byte materialType)
        {
            SqlEngineering.AddMappedEngineeringMaterialsId((TransactionProvider)itransaction, materialsId, legacyId, materialType);
        }

        /// <summary>
        /// The helper takes idBlock last, after invId and appCatId, so the argument order differs
        /// from this method's parameters.
        /// </summary>
        public Guid? GetConsiderListIdByInventoryId(Guid idBlock, string invId, Guid appCatId)
        {
            return SqlEngineering.GetConsiderListIdByInventoryId(_connection, invId, appCatId, idBlock);
        }


    }
}
