/*
 * Holds the base part code of one material and reaches its stock-length items through
 * SqlPartCodeItem. The part code is system level when FacilityId is Guid.Empty and facility level
 * otherwise. Every write casts the given ITransactionProvider to TransactionProvider, so any other
 * implementation fails with an InvalidCastException. Update and InsertPartCodeItem return fresh
 * providers instead of changing this one.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  internal sealed class PartCodeMaterialProvider : IPartCodeMaterialProvider
  {
    #region Members
    private readonly Guid _id;
    /// <summary>
    /// False for a placeholder built by SqlPartCodeMaterial.SelectAll when a material's first row
    /// is not a base row; it is the only field with a setter.
    /// </summary>
    private bool _exists;
    Connection _connection;
    PartCodeMaterial _partCodeMaterial;
    #endregion
    #region Properties
    public Guid Id { get { return _id; } }
    public bool Exists { get { return _exists; } set { _exists = value; } }
    public Connection Connection { get { return _connection; } }
    public PartCodeMaterial PartCodeMaterial { get { return _partCodeMaterial; } }
    #endregion
    #region Constructors
    public PartCodeMaterialProvider(Connection connection, Guid id, PartCodeMaterial partCodeMaterial, bool exists = true)
    {
      _connection = connection;
      _id = id;
      _exists = exists;
      _partCodeMaterial = partCodeMaterial;
    }
    #endregion
    #region Implement IPartCodeMaterialProvider
    public LormeNix.Materials.Model.IPartCodeMaterialProvider Update(ITransactionProvider itransaction, PartCodeMaterial partCodeMaterial)
    {
      if (_partCodeMaterial.Same(partCodeMaterial)) return this;

      TransactionProvider transaction = (TransactionProvider)itransaction;

      // An empty inventory unit skips the write, yet a provider holding the new data is still
      // returned, with Exists left at its default of true.
      if (partCodeMaterial.PartCodeValue.InventoryUnitId != Guid.Empty)
      {
        SqlPartCodeMaterial.Update(transaction, Id, partCodeMaterial.PartCodeValue);
      }

      return new PartCodeMaterialProvider(transaction.Connection, Id, partCodeMaterial);
    }
    public void Delete(ITransactionProvider itransaction, Model.IPartCodeMaterialProvider self, bool isDeleteStockLengthPartCodes)
    {
      TransactionProvider transaction = (TransactionProvider)itransaction;

      // With the flag set, every part code of the material at this level is removed through the
      // system or facility procedure chosen by FacilityId; otherwise only the row with
      // PartCodeMaterial.Id goes.
      if (isDeleteStockLengthPartCodes)
      {
        if (PartCodeMaterial.FacilityId == Guid.Empty)
          SqlPartCodeMaterial.DeleteSystem(transaction, PartCodeMaterial.MaterialId);
        else
          SqlPartCodeMaterial.DeleteFacility(transaction, PartCodeMaterial.MaterialId, PartCodeMaterial.FacilityId);
      }
      else
      {
        SqlPartCodeMaterial.Delete(transaction, PartCodeMaterial.Id);
      }
    }
    #endregion Implement IPartCodeMaterialProvider

    public List<IPartCodeItemProvider> GetPartCodeItems(ITransactionProvider transaction)
    {
      var itransaction = (TransactionProvider)transaction;
      // Only items with a stock-length usage come back, because rows with usage None are dropped
      // in SqlPartCodeItem.Read.
      if (_partCodeMaterial.FacilityId == Guid.Empty)
      {
        return SqlPartCodeItem.SelectSystem(itransaction, _connection, _partCodeMaterial.Id, _partCodeMaterial.MaterialId);
      }

      return SqlPartCodeItem.SelectFacility(itransaction, _connection, _partCodeMaterial.Id, _partCodeMaterial.MaterialId, _partCodeMaterial.FacilityId);
    }

    public IPartCodeItemProvider InsertPartCodeItem(ITransactionProvider itransaction, LormeNix.Materials.Model.PartCodeItem partCodeItem)
    {
      TransactionProvider transaction = (TransactionProvider)itransaction;
      // As in Update, an empty inventory unit skips the insert but still returns a provider for
      // the item.
      if (partCodeItem.PartCodeValue.InventoryUnitId != Guid.Empty)
      {
        SqlPartCodeItem.Insert(transaction, Id, _partCodeMaterial.MaterialId, _partCodeMaterial.FacilityId, partCodeItem);
      }

      return new PartCodeItemProvider(transaction.Connection, partCodeItem);
	  }
  }
}
