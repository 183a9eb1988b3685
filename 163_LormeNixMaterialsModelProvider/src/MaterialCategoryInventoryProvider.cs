/*
 * Holds one MaterialCategoryInventory with the connection it was created on, and writes a changed
 * inventory back for a given block. Update compares with Same first: an equal value returns this
 * with no database call. A different value is written through SqlMaterialCategoryInventory.Update
 * and wrapped in a new provider bound to the transaction's connection.
 */
using System;
using LormeNix.Materials.Model;
            
namespace LormeNix.Materials.ModelProvider
{
    internal class MaterialCategoryInventoryProvider : IMaterialCategoryInventoryProvider
    {
        private Connection _connection;
        private MaterialCategoryInventory _materialCategoryInventory;

        #region IMaterialCategoryInventoryProvider Members

        public Connection Connection
        {
            get { return _connection; }
        }

        public MaterialCategoryInventory MaterialCategoryInventory
        {
            get { return _materialCategoryInventory; }
        }

        public MaterialCategoryInventoryProvider(Connection connection, MaterialCategoryInventory materialCategoryInventory)
        {
            _connection = connection;
            _materialCategoryInventory = materialCategoryInventory;
        }

        /// <summary>
        /// The block id comes from the caller, not from the held object, so the caller must pass
        /// the block this inventory belongs to.
        /// </summary>
        public IMaterialCategoryInventoryProvider Update(ITransactionProvider itransaction, MaterialCategoryInventory materialCategoryInventory, Guid idBlock)
        {
            if (_materialCategoryInventory.Same(materialCategoryInventory))
            {
                return this;
            }

            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlMaterialCategoryInventory.Update(transaction, materialCategoryInventory, idBlock);
            return new MaterialCategoryInventoryProvider(transaction.Connection, materialCategoryInventory);
        }
        #endregion
    }
}
