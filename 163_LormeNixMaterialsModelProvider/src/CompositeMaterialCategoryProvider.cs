/*
 * Exposes the composite materials of one material category, loading them through the category's
 * connection and inserting new ones within a transaction. Every read goes through ExecuteSql, so
 * the three Get methods run the same queries and return the same list, only typed as different
 * interfaces.
 */
using LormeNix.Materials.Model;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
  sealed class CompositeMaterialCategoryProvider : UserMaterialCategoryProvider, ICompositeMaterialCategoryProvider
  {
    public CompositeMaterialCategoryProvider(Connection connection, MaterialCategory materialCategory)
      : base(connection, materialCategory)
    {
    }

    private List<CompositeMaterialProvider> ExecuteSql(ITransactionProvider transaction)
    {
      // The handle joins the caller's transaction and is shared by both queries. SelectAll fills a
      // list before returning, so the result is complete before the handle is disposed here.
      using (Connection.Handle sql = this.Connection.CreateHandle((TransactionProvider)transaction))
      {
        ApplicationGroupMatCat appGroupMatCat = ApplicationGroupMatCat.Create(sql, MaterialCategory.Id);

        return SqlCompositeMaterial.SelectAll(sql, appGroupMatCat);
      }
    }

    #region CompositeMaterialCategoryProvider Members

    public override IEnumerable<IMaterialProvider> GetMaterials(ITransactionProvider transaction)
    {
      return ExecuteSql(transaction);
    }

    public IEnumerable<IUserDefinedMaterialProvider> GetUserDefinedMaterials(ITransactionProvider transaction)
    {
      return ExecuteSql(transaction);
    }

    public IEnumerable<ICompositeMaterialProvider> GetCompositeMaterials(ITransactionProvider transaction)
    {
      return ExecuteSql(transaction);
    }

    public ICompositeMaterialProvider InsertComposite(ITransactionProvider itransaction, CompositeMaterial item)
    {
      TransactionProvider transaction = (TransactionProvider)itransaction;
      SqlCompositeMaterial.Insert(transaction, item);

      return new CompositeMaterialProvider(transaction.Connection, item);
    }
    #endregion
  }
}
