/*
 * Loads cinch nut materials. It plugs SqlCinchNut into the shared base path, which opens a handle
 * and builds the category context before DoSql runs.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class CinchNutCategoryProvider : TypedMaterialCategoryProvider<CinchNut>
	{
		public CinchNutCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<CinchNut>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlCinchNut.SelectAll(handle, appGroupMatCat);
		}
	}
}
