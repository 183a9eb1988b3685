/*
 * Fills the bearing plate washer category. The base class creates the handle and the
 * ApplicationGroupMatCat, so this class only chooses which query produces the provider list.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class BearingPlateWasherCategoryProvider : TypedMaterialCategoryProvider<BearingPlateWasher>
	{
		public BearingPlateWasherCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<BearingPlateWasher>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlBearingPlateWasher.SelectAll(handle, appGroupMatCat);
		}
	}
}
