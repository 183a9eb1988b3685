/*
 * Plugs the sheet query into the generic typed category provider: DoSql answers with
 * SqlSheet.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;

  internal sealed class SheetCategoryProvider : TypedMaterialCategoryProvider<Sheet>
  {
    public SheetCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<Sheet>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlSheet.SelectAll( handle, appGroupMatCat );
  }
}
