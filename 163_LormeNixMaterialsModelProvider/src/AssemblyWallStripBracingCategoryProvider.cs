/*
 * Loads the assembly wall strip bracing materials for one category. The inherited ExecuteSql opens
 * a handle, inside the caller's transaction when one is passed, builds the ApplicationGroupMatCat
 * context and then calls DoSql with both.
 */
using System.Collections.Generic;
using Handle = LormeNix.Materials.ModelProvider.Connection.Handle;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// This represents the Assembly Wall Strip Bracing material category. 
	/// </summary>
	internal sealed class AssemblyWallStripBracingCategoryProvider : TypedMaterialCategoryProvider<AssemblyWallStripBracing>
	{
		public AssemblyWallStripBracingCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}

		protected override List<TypedMaterialProvider<AssemblyWallStripBracing>> DoSql(Handle handle, ApplicationGroupMatCat appGroupMatCat)
		{
			return SqlAssemblyWallStripBracing.SelectAll(handle, appGroupMatCat);
		}
	}
}
