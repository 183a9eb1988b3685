/*
 * Lists and inserts user-defined I-shape materials for one material category, using
 * SqlUDMIShapeEWP for both. Reads pass through ExecuteSql, which opens a handle, creates the
 * application-group category from MaterialCategory.Id on it and selects all rows for that
 * category.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;

  internal sealed class UDMIShapeCategoryProvider : UserMaterialCategoryProvider, IUDMIShapeCategoryProvider
  {
    public UDMIShapeCategoryProvider( Connection connection,MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    private List<UDMIShapeProvider> ExecuteSql( ITransactionProvider transaction )
    {
      // Casting throws InvalidCastException when the transaction is some other
      // ITransactionProvider; null stays null.
      using (Connection.Handle handle = Connection.CreateHandle( (TransactionProvider)transaction))
      {
        ApplicationGroupMatCat appGroupMatCat = ApplicationGroupMatCat.Create(handle, MaterialCategory.Id);
        return SqlUDMIShapeEWP.SelectAll( handle, appGroupMatCat );
      }
    }

    public override IEnumerable<IMaterialProvider> GetMaterials( ITransactionProvider transaction ) => ExecuteSql( transaction );

    /// <summary>
    /// Same rows as GetUserDefinedMaterials; the only difference is the null transaction.
    /// </summary>
    public IEnumerable<IUserDefinedMaterialProvider> GetPredefinedUserMaterials() => ExecuteSql( null );
    public IEnumerable<IUserDefinedMaterialProvider> GetUserDefinedMaterials( ITransactionProvider transaction ) => ExecuteSql( transaction );

    public IEnumerable<IUDMIShapeProvider> GetIShapeMaterials() => ExecuteSql( null );

    public IUDMIShapeProvider InsertIShape( ITransactionProvider itransaction, UDMIShape item )
    {
      TransactionProvider transaction = (TransactionProvider)itransaction;
      // Insert needs the concrete TransactionProvider, and the new provider takes its Connection
      // from it.
      SqlUDMIShapeEWP.Insert(transaction, item );
      return new UDMIShapeProvider( transaction.Connection, item );
    }
  }
}
