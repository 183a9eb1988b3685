/*
 * Plugs the wall bracing query into the generic typed category provider: DoSql answers with
 * SqlWallBracing.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;

  internal sealed class WallBracingCategoryProvider : TypedMaterialCategoryProvider<WallBracing>
  {
    public WallBracingCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<WallBracing>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlWallBracing.SelectAll( handle, appGroupMatCat );
  }
}
