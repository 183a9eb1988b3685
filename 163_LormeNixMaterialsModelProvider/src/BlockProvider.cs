/*
 * Exposes the data that hangs off one block (cost categories, consider groups, several kinds of
 * scheme, inventory, colors, material symbols and substitution groups) by handing each read or
 * write to a static Sql helper keyed by the block's Id. Reads that take a transaction cast it to
 * TransactionProvider and also pass the stored connection. Inserts use the transaction alone and
 * wrap the caller's model object in a new provider bound to the transaction's Connection. Lookups
 * without a transaction run on the stored connection. Nothing is cached here, so each getter asks
 * its helper again.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class BlockProvider : IBlockProvider
    {
        /// <summary>
        /// Used for reads; providers returned by inserts take the transaction's Connection instead.
        /// </summary>
        private Connection _connection;
        private Block _block;

        #region IProvider Implementation

        public Guid Id
        {
            // Every helper call below is scoped by this value.
            get { return _block.Id; }
        }

        #endregion

        #region IBlockProvider Implementation

        public Block Block
        {
            get { return _block; }
        }

        public BlockProvider(Connection connection, Block block)
        {
            _connection = connection;
            _block = block;
        }

        public List<ICostCategoryProvider> GetCostCategories(ITransactionProvider transaction)
        {
            // The cast means callers must pass a TransactionProvider; any other
            // ITransactionProvider throws InvalidCastException.
            return SqlCostCategory.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public ICostCategoryProvider InsertCostCategory(ITransactionProvider itransaction, CostCategory costCat)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            // The row is written before the provider is built, so a failing insert returns no
            // provider. The result wraps the same costCat the caller passed. The other Insert
            // methods follow this pattern.
            SqlCostCategory.Insert(transaction, this.Id, costCat);
            return new CostCategoryProvider(transaction.Connection, costCat);
        }

        public List<IConsiderGroupProvider> GetConsiderGroups(ITransactionProvider transaction)
        {
            return SqlConsiderGroup.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public IConsiderGroupProvider InsertConsiderGroup(ITransactionProvider itransaction, ConsiderGroup considerGroup)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlConsiderGroup.Insert(transaction, this.Id, considerGroup);
            return new ConsiderGroupProvider(transaction.Connection, considerGroup);
        }

        public List<IMaterialDefaultSchemeProvider> GetMaterialDefaultSchemes(ITransactionProvider transaction)
        {
            return SqlMaterialDefaultScheme.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public IMaterialDefaultSchemeProvider GetMaterialDefaultScheme(Guid idMaterialDefaultScheme)
        {
            // Looks up by scheme id alone, without the block Id or a transaction.
            return SqlMaterialDefaultScheme.Select(_connection, idMaterialDefaultScheme);
        }

        public IMaterialDefaultSchemeProvider InsertMaterialDefaultScheme(ITransactionProvider itransaction, MaterialDefaultScheme materialDefaultScheme)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlMaterialDefaultScheme.Insert(transaction, this.Id, materialDefaultScheme);
            return new MaterialDefaultSchemeProvider(transaction.Connection, materialDefaultScheme);
        }

        public void DeleteMaterialDefaultSchemes(ITransactionProvider itransaction)
        {
            // Removes every material default scheme of this block within the given transaction.
            SqlMaterialDefaultScheme.DeleteByBlock((TransactionProvider)itransaction, Id);
        }

        public List<IAccumulationSchemeProvider> GetAccumulationSchemes(ITransactionProvider transaction)
        {
            return SqlAccumulationScheme.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public IAccumulationSchemeProvider InsertAccumulationScheme(ITransactionProvider itransaction, AccumulationScheme scheme)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlAccumulationScheme.Insert(transaction, this.Id, scheme);
            return new AccumulationSchemeProvider(transaction.Connection, scheme);
        }

        public List<ILengthConsumptionSchemeProvider> GetLengthConsumptionSchemes(ITransactionProvider transaction)
        {
            return SqlLengthConsumptionScheme.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public ILengthConsumptionSchemeProvider InsertLengthConsumptionScheme(ITransactionProvider itransaction, LengthConsumptionScheme scheme)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlLengthConsumptionScheme.Insert(transaction, this.Id, scheme);
            return new LengthConsumptionSchemeProvider(transaction.Connection, scheme);
        }

        public List<IQuantityConsumptionSchemeProvider> GetQuantityConsumptionSchemes(ITransactionProvider transaction)
        {
            return SqlQuantityConsumptionScheme.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public IQuantityConsumptionSchemeProvider InsertQuantityConsumptionScheme(ITransactionProvider itransaction, QuantityConsumptionScheme scheme)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlQuantityConsumptionScheme.Insert(transaction, this.Id, scheme);
            return new QuantityConsumptionSchemeProvider(transaction.Connection, scheme);
        }

        public List<ICostConsumptionSchemeProvider> GetCostConsumptionSchemes(ITransactionProvider transaction)
        {
            return SqlCostConsumptionScheme.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public ICostConsumptionSchemeProvider InsertCostConsumptionScheme(ITransactionProvider itransaction, CostConsumptionScheme scheme)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlCostConsumptionScheme.Insert(transaction, this.Id, scheme);
            return new CostConsumptionSchemeProvider(transaction.Connection, scheme);
        }

        public List<IMaterialCostSchemeProvider> GetMaterialCostSchemes(ITransactionProvider transaction)
        {
            return SqlMaterialCostScheme.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public IMaterialCostSchemeProvider InsertMaterialCostScheme(ITransactionProvider itransaction, MaterialCostScheme scheme)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            SqlMaterialCostScheme.Insert(transaction, this.Id, scheme);
            return new MaterialCostSchemeProvider(transaction.Connection, scheme);
        }

        public IMaterialCategoryInventoryProvider GetMaterialCategoryInventory(Guid matCatId)
        {
            // Keyed by both this block's Id and the material category id, on the stored connection
            // outside any transaction.
            return SqlMaterialCategoryInventory.Select(_connection, this.Id, matCatId);
        }

        public IMaterialCategoryInventoryProvider InsertMaterialCategoryInventory(ITransactionProvider itransaction, MaterialCategoryInventory item)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            // Written through the helper's Update call with this block's Id, the same call
            // MaterialCategoryInventoryProvider.Update makes; the provider wraps the caller's
            // item.
            SqlMaterialCategoryInventory.Update(transaction, item, this.Id);
            return new MaterialCategoryInventoryProvider(transaction.Connection, item);
        }

        public InventoryList GetInventoryList(ITransactionProvider transaction)
        {
            // Returns the helper's InventoryList directly rather than a provider.
            return SqlInventory.Select((TransactionProvider)transaction, Id);
        }

        public void InsertInventoryList(ITransactionProvider transaction, IEnumerable<Guid> materialIds)
        {
            // Writes the given material ids against this block inside the transaction.
            SqlInventory.Insert((TransactionProvider)transaction, materialIds, this.Id);
        }

        public List<IColorListProvider> GetColorLists(ITransactionProvider transaction)
        {
            // SqlColorList.SelectAll returns a list with exactly one ColorListProvider, whose map
            // holds every material color of the block.
            return SqlColorList.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public IMaterialSymbolListProvider GetPrimaryMaterialSymbolList(byte displayIndex, string name)
        {
            // No database read happens: the provider wraps a new MaterialSymbolList built from the
            // block Id, displayIndex and name.
            return new MaterialSymbolListProvider(_connection, new MaterialSymbolList(Id, displayIndex, name));
        }

        public IMaterialSymbolListProvider GetSecondaryMaterialSymbolList(byte displayIndex, string name)
        {
            // Builds the same kind of object as the primary getter, from the same three values.
            return new MaterialSymbolListProvider(_connection, new MaterialSymbolList(Id, displayIndex, name));
        }

        public void DeleteAllMaterialSymbols(ITransactionProvider transaction)
        {
            SqlMaterialSymbol.DeleteAllMaterialSymbols((TransactionProvider)transaction, this.Id);
        }

        public void ReplaceMaterialSymbol(ITransactionProvider transaction, byte displayIndex
            , Guid materialId, MaterialSymbol materialSymbol )
        {
            // Targets one symbol entry, identified by this block, the display index and the
            // material id.
            SqlMaterialSymbol.ReplaceMaterialSymbol((TransactionProvider)transaction, this.Id, displayIndex, materialId, materialSymbol);
        }

        public List<ISubstitutionGroupProvider> GetSubstitutionGroups(ITransactionProvider transaction)
        {
            return SqlSubstitutionGroup.SelectAll((TransactionProvider)transaction, _connection, this.Id);
        }

        public ISubstitutionGroupProvider GetSubstitutionGroup(Guid id)
        {
            // Looked up by group id alone on the stored connection, without a transaction.
            return SqlSubstitutionGroup.Select(_connection, id);
        }

        #endregion
    }
}
