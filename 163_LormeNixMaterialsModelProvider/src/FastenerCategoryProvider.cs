/*
 * Supplies fastener materials. The typed base class prepares the handle and the
 * ApplicationGroupMatCat from MaterialCategory.Id, and DoSql turns them into the category's
 * provider list.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class FastenerCategoryProvider : TypedMaterialCategoryProvider<Fastener>
	{
		public FastenerCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<Fastener>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlFastener.SelectAll(handle, appGroupMatCat);
		}
	}
}
