/*
 * Lists and inserts user-defined sheet materials for one material category. All reads share
 * ExecuteSql, which opens a handle, derives the application-group category from
 * MaterialCategory.Id on it and runs SqlUDMSheet.SelectAll. Inserts go through a caller's
 * transaction.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;

  internal sealed class UDMSheetCategoryProvider : UserMaterialCategoryProvider, IUDMSheetCategoryProvider
  {
    public UDMSheetCategoryProvider( Connection connection, MaterialCategory materialCategory ) : base( connection, materialCategory )
    {
    }

    private List<UDMSheetProvider> ExecuteSql( ITransactionProvider transaction )
    {
      using (Connection.Handle handle = Connection.CreateHandle( (TransactionProvider)transaction))
      {
        ApplicationGroupMatCat appGroupMatCat = ApplicationGroupMatCat.Create(handle, MaterialCategory.Id);
        // The returned List is filled before the using block disposes the handle.
        return SqlUDMSheet.SelectAll( handle, appGroupMatCat );
      }
    }

    public override IEnumerable<IMaterialProvider> GetMaterials( ITransactionProvider transaction ) => ExecuteSql( transaction );

    /// <summary>
    /// Same query as GetUserDefinedMaterials, but with null given for the transaction.
    /// </summary>
    public IEnumerable<IUserDefinedMaterialProvider> GetPredefinedUserMaterials() => ExecuteSql( null );
    public IEnumerable<IUserDefinedMaterialProvider> GetUserDefinedMaterials( ITransactionProvider transaction ) => ExecuteSql( transaction );
    
    public IEnumerable<IUDMSheetProvider> GetSheetMaterials() => ExecuteSql( null );

    public IUDMSheetProvider InsertSheet( ITransactionProvider itransaction, UDMSheet item )
    {
      TransactionProvider transaction = (TransactionProvider)itransaction;
      // The new provider uses the transaction's Connection rather than this category's.
      SqlUDMSheet.Insert( transaction, item );
      return new UDMSheetProvider( transaction.Connection, item );
    }
  }
}
