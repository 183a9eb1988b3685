/*
 * Provides concrete and masonry materials. The base class opens the handle, with or without a
 * transaction, and builds the category context. DoSql only forwards both to the matching select.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	internal sealed class ConcreteAndMasonryCategoryProvider : TypedMaterialCategoryProvider<ConcreteAndMasonry>
	{
		public ConcreteAndMasonryCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<ConcreteAndMasonry>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlConcreteAndMasonry.SelectAll(handle, appGroupMatCat);
		}
	}
}
