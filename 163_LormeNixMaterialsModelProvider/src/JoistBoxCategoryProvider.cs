/*
 * Provides joist box materials. The typed base class prepares the handle and the
 * ApplicationGroupMatCat from MaterialCategory.Id, and DoSql returns the category's providers.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class JoistBoxCategoryProvider : TypedMaterialCategoryProvider<JoistBox>
	{
		public JoistBoxCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<JoistBox>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlJoistBox.SelectAll(handle, appGroupMatCat);
		}
	}
}
