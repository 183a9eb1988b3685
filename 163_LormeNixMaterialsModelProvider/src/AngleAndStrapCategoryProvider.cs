/*
 * Supplies angle and strap materials to the typed base class, which opens the handle and builds
 * the category context from the category id before calling DoSql.
 */
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal class AngleAndStrapCategoryProvider : TypedMaterialCategoryProvider<AngleAndStrap>
	{
		public AngleAndStrapCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<AngleAndStrap>> DoSql(Connection.Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlAngleAndStrap.SelectAll(handle, appGroupMatCat);
		}
	}
}
