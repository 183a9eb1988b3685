/*
 * Provides bottom plate packer materials. DoSql is called by the base class's ExecuteSql after the
 * handle is opened and the category context is built from MaterialCategory.Id.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class BottomPlatePackerCategoryProvider : TypedMaterialCategoryProvider<BottomPlatePacker>
	{
		public BottomPlatePackerCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<BottomPlatePacker>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlBottomPlatePacker.SelectAll(handle, appGroupMatCat);
		}
	}
}
