/*
 * Loads moment frame materials. The base class owns the handle and the ApplicationGroupMatCat
 * creation, and this class only selects which SQL routine reads the rows.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class MomentFrameCategoryProvider : TypedMaterialCategoryProvider<MomentFrame>
	{
		public MomentFrameCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<MomentFrame>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlMomentFrame.SelectAll(handle, appGroupMatCat);
		}
	}
}
