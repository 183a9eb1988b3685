/*
 * Supplies hanger materials by plugging SqlHanger into the typed base, which opens the handle and
 * builds the category context first.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class HangerCategoryProvider : TypedMaterialCategoryProvider<Hanger>
	{
		public HangerCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<Hanger>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlHanger.SelectAll(handle, appGroupMatCat);
		}
	}
}
