/*
 * Provides rectangular EWP materials. The typed base class opens the handle and builds the
 * ApplicationGroupMatCat from the category id before calling DoSql.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class RectangularEWPCategoryProvider : TypedMaterialCategoryProvider<RectangularEWP>
	{
		public RectangularEWPCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<RectangularEWP>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlRectangularEWP.SelectAll(handle, appGroupMatCat);
		}
	}
}
