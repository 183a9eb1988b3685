/*
 * Loads eliminator materials for the category. It hooks SqlEliminator into the base class's
 * ExecuteSql, which owns and disposes the handle around the DoSql call.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class EliminatorCategoryProvider : TypedMaterialCategoryProvider<Eliminator>
	{
		public EliminatorCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<Eliminator>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlEliminator.SelectAll(handle, appGroupMatCat);
		}
	}
}
