/*
 * Loads hanger assembly materials. The base class's ExecuteSql opens and disposes the handle and
 * builds the category context, so DoSql only needs to run the select.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class HangerAssemblyCategoryProvider : TypedMaterialCategoryProvider<HangerAssembly>
	{
		public HangerAssemblyCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<HangerAssembly>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlHangerAssembly.SelectAll(handle, appGroupMatCat);
		}
	}
}
