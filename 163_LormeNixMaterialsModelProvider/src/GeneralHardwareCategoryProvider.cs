/*
 * Provides general hardware materials. DoSql is the one hook the typed base calls after it opens a
 * handle and builds the category context.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class GeneralHardwareCategoryProvider : TypedMaterialCategoryProvider<GeneralHardware>
	{
		public GeneralHardwareCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<GeneralHardware>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlGeneralHardware.SelectAll(handle, appGroupMatCat);
		}
	}
}
