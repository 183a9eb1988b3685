/*
 * Plugs the steel beam query into the generic typed category provider: DoSql answers with
 * SqlSteelBeam.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;
  
  internal sealed class SteelBeamCategoryProvider : TypedMaterialCategoryProvider<SteelBeam>
  {
    public SteelBeamCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<SteelBeam>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlSteelBeam.SelectAll( handle, appGroupMatCat );
  }
}
