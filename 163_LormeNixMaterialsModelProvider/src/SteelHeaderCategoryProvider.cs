/*
 * Fills the steel header category the same way: the generic typed category provider gets its
 * material list from DoSql, which passes the handle and application-group category straight to
 * SqlSteelHeader.SelectAll.
 */
using System.Collections.Generic;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelProvider.Sql;

namespace LormeNix.Materials.ModelProvider
{
  sealed class SteelHeaderCategoryProvider : TypedMaterialCategoryProvider<SteelHeader>
  {
    #region Construction

    public SteelHeaderCategoryProvider(Connection connection, MaterialCategory materialCategory)
      : base(connection, materialCategory)
    { }

    #endregion

    protected override List<TypedMaterialProvider<SteelHeader>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
    {
      return SqlSteelHeader.SelectAll(handle, appGroupMatCat);
    }
  }
}
