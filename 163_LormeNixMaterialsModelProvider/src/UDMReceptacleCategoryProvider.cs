/*
 * Serves user-defined receptacle materials. All three getters return the same query result, typed
 * as different interfaces, and InsertReceptacle writes a new receptacle through the caller's
 * transaction. Every read goes through ExecuteSql.
 */
using System.Collections.Generic;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider.Sql;

namespace LormeNix.Materials.ModelProvider
{
  sealed class UDMReceptacleCategoryProvider : UserMaterialCategoryProvider, IUDMReceptacleCategoryProvider
  {
    #region Construction

    public UDMReceptacleCategoryProvider(Connection connection, MaterialCategory materialCategory)
      : base(connection, materialCategory)
    { }

    #endregion

    #region IUserDefinedMaterialCategoryProvider Members

    public override IEnumerable<IMaterialProvider> GetMaterials(ITransactionProvider transaction)
    {
      return ExecuteSql(transaction);
    }

    public IEnumerable<IUDMReceptacleProvider> GetReceptacleMaterials()
    {
      // Passing null means the read runs on a handle created without any transaction.
      return ExecuteSql(null);
    }

    public IEnumerable<IUserDefinedMaterialProvider> GetUserDefinedMaterials(ITransactionProvider transaction)
    {
      return ExecuteSql(transaction);
    }

    public IUDMReceptacleProvider InsertReceptacle(ITransactionProvider itransaction, UDMReceptacle item)
    {
      // This hard cast throws for any other ITransactionProvider implementation, before anything
      // is inserted.
      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlUDMReceptacle.Insert(transaction, item);
      return new UDMReceptacleProvider(transaction.Connection, item);
    }

    #endregion

    #region Private Methods

    private List<UDMReceptacleProvider> ExecuteSql(ITransactionProvider transaction)
    {
      // Unlike the cast in InsertReceptacle, 'as' turns a null or foreign transaction into null
      // instead of throwing. The handle is disposed only after SelectAll has built its list.
      using (Connection.Handle handle = Connection.CreateHandle(transaction as TransactionProvider))
      {
        var appGroupMatCat = ApplicationGroupMatCat.Create(handle, MaterialCategory.Id);

        return SqlUDMReceptacle.SelectAll(handle, appGroupMatCat);
      }
    }

    #endregion
  }
}
