/*
 * Plugs the shear panel query into the generic typed category provider: DoSql answers with
 * SqlShearPanel.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;
  
  internal sealed class ShearPanelCategoryProvider : TypedMaterialCategoryProvider<ShearPanel>
  {
    public ShearPanelCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<ShearPanel>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlShearPanel.SelectAll( handle, appGroupMatCat );
  }
}
