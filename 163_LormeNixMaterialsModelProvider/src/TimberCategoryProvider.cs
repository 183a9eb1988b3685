/*
 * Plugs the timber query into the generic typed category provider: DoSql answers with
 * SqlTimber.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;
  
  internal sealed class TimberCategoryProvider : TypedMaterialCategoryProvider<Timber>
  {
    public TimberCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<Timber>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlTimber.SelectAll( handle, appGroupMatCat );
  }
}
