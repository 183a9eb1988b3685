/*
 * Fills the end cap category. The inherited ExecuteSql opens the handle and derives the category
 * context, then relies on DoSql to return the typed providers.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class EndCapCategoryProvider : TypedMaterialCategoryProvider<EndCap>
	{
		public EndCapCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<EndCap>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlEndCap.SelectAll(handle, appGroupMatCat);
		}
	}
}
