/*
 * Plugs the truss and rafter tiedown query into the generic typed category provider: DoSql answers
 * with SqlTrussAndRafterTiedown.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;
  
  internal sealed class TrussAndRafterTiedownCategoryProvider : TypedMaterialCategoryProvider<TrussAndRafterTiedown>
  {
    public TrussAndRafterTiedownCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<TrussAndRafterTiedown>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlTrussAndRafterTiedown.SelectAll( handle, appGroupMatCat );
  }
}
