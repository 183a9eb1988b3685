/*
 * Loads rod coupler materials. It hooks SqlRodCoupler into the base ExecuteSql, which opens and
 * disposes the handle around the DoSql call.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class RodCouplerCategoryProvider : TypedMaterialCategoryProvider<RodCoupler>
	{
		public RodCouplerCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<RodCoupler>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlRodCoupler.SelectAll(handle, appGroupMatCat);
		}
	}
}
