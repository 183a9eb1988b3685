/*
 * Supplies plate materials through the typed base class. Unlike its sibling providers, it reads
 * them with SqlPlate.Select instead of SelectAll, using the handle and context the base prepares.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class PlateCategoryProvider : TypedMaterialCategoryProvider<Plate>
	{
		public PlateCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<Plate>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlPlate.Select(handle, appGroupMatCat);
		}
	}
}
