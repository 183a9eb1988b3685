/*
 * Loads insulation materials. It plugs SqlInsulation into the base ExecuteSql, which opens and
 * disposes the handle around the DoSql call.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class InsulationCategoryProvider : TypedMaterialCategoryProvider<Insulation>
	{
		public InsulationCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<Insulation>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlInsulation.SelectAll(handle, appGroupMatCat);
		}
	}
}
