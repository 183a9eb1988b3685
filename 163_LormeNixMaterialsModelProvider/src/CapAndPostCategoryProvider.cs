/*
 * Lists cap and post materials for the category. The typed base class supplies the open handle and
 * category context, and this class picks the matching SQL select.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class CapAndPostCategoryProvider : TypedMaterialCategoryProvider<CapAndPost>
	{
		public CapAndPostCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<CapAndPost>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlCapAndPost.SelectAll(handle, appGroupMatCat);
		}
	}
}
