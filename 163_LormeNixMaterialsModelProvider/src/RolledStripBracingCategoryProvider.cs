/*
 * Supplies rolled strip bracing materials. The base class's ExecuteSql opens the handle, with or
 * without a transaction, builds the category context and relies on DoSql for the list.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class RolledStripBracingCategoryProvider : TypedMaterialCategoryProvider<RolledStripBracing>
	{
		public RolledStripBracingCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<RolledStripBracing>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlRolledStripBracing.SelectAll(handle, appGroupMatCat);
		}
	}
}
