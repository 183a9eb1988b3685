/*
 * Lists roll materials. The typed base supplies an open handle and the category context, and DoSql
 * returns the rows as typed providers.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class RollCategoryProvider : TypedMaterialCategoryProvider<Roll>
	{
		public RollCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<Roll>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlRoll.SelectAll(handle, appGroupMatCat);
		}
	}
}
