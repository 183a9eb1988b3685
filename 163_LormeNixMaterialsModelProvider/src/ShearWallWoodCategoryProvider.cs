/*
 * Fills the shear wall wood category by giving the generic typed category provider a single query:
 * DoSql returns whatever SqlShearWallWood.SelectAll reads through the given handle for the given
 * application-group category.
 */
using System.Collections.Generic;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider.Sql;

namespace LormeNix.Materials.ModelProvider
{
  sealed class ShearWallWoodCategoryProvider : TypedMaterialCategoryProvider<ShearWallWood>
  {
    #region Construction

    public ShearWallWoodCategoryProvider(Connection connection, MaterialCategory materialCategory)
      : base(connection, materialCategory)
    { }

    #endregion

    protected override List<TypedMaterialProvider<ShearWallWood>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
    {
      return SqlShearWallWood.SelectAll(handle, appGroupMatCat);
    }

	}
}
