/*
 * Supplies I-shape EWP materials. The typed base class opens the handle and builds the category
 * context, then calls DoSql to get the rows.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal class IShapeEWPCategoryProvider : TypedMaterialCategoryProvider<IShapeEWP>
	{
		public IShapeEWPCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<IShapeEWP>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlIShapeEWP.SelectAll(handle, appGroupMatCat);
		}
	}
}
