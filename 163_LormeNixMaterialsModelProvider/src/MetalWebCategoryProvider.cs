/*
 * Lists metal web materials. The inherited ExecuteSql opens a handle, optionally within a
 * transaction, builds the category context and delegates to DoSql.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class MetalWebCategoryProvider : TypedMaterialCategoryProvider<MetalWeb>
	{
		public MetalWebCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<MetalWeb>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlMetalWeb.SelectAll(handle, appGroupMatCat);
		}
	}
}
