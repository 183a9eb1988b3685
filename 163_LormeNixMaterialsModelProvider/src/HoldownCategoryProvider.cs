/*
 * Lists holdown materials for the category. The typed base class opens the handle, builds the
 * ApplicationGroupMatCat and then delegates to DoSql for the rows.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class HoldownCategoryProvider : TypedMaterialCategoryProvider<Holdown>
	{
		public HoldownCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<Holdown>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlHoldown.SelectAll(handle, appGroupMatCat);
		}
	}
}
