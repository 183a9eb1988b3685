/*
 * Plugs the stabilizer query into the generic typed category provider: DoSql answers with
 * SqlStabilizer.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;

  internal sealed class StabilizerCategoryProvider : TypedMaterialCategoryProvider<Stabilizer>
  {
    public StabilizerCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<Stabilizer>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlStabilizer.SelectAll( handle, appGroupMatCat );
  }
}
