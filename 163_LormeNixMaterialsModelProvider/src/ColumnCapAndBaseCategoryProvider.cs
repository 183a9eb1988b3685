/*
 * Supplies column cap and base materials. DoSql receives a handle that is already open, plus the
 * ApplicationGroupMatCat built from this category's id, and it returns the rows as typed
 * providers.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class ColumnCapAndBaseCategoryProvider : TypedMaterialCategoryProvider<ColumnCapAndBase>
	{
		public ColumnCapAndBaseCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<ColumnCapAndBase>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlColumnCapAndBase.SelectAll(handle, appGroupMatCat);
		}
	}
}
