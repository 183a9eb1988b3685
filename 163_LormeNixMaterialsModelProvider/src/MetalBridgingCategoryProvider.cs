/*
 * Supplies metal bridging materials. DoSql runs on the handle the typed base opens, using the
 * category context that base builds from the category id.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class MetalBridgingCategoryProvider : TypedMaterialCategoryProvider<MetalBridging>
	{
		public MetalBridgingCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<MetalBridging>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlMetalBridging.SelectAll(handle, appGroupMatCat);
		}
	}
}
