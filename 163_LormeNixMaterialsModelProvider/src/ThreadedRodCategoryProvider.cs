/*
 * Plugs the threaded rod query into the generic typed category provider: DoSql answers with
 * SqlThreadedRod.SelectAll for the handle and application-group category passed in.
 */
namespace LormeNix.Materials.ModelProvider
{
  using System.Collections.Generic;
  using Model;
  
  internal sealed class ThreadedRodCategoryProvider : TypedMaterialCategoryProvider<ThreadedRod>
  {
    public ThreadedRodCategoryProvider( Connection connection, MaterialCategory materialCategory ):
      base( connection, materialCategory )
    {
    }

    protected override List<TypedMaterialProvider<ThreadedRod>> DoSql( Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat ) => SqlThreadedRod.SelectAll( handle, appGroupMatCat );
  }
}
