using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// UDMT, UDBX, UDOS, UDTS and System Materials do not require a reference to ApplicationGroupMatCat
	/// </summary>
	internal abstract class SystemMaterialCategoryProvider : MaterialCategoryProvider, ISystemMaterialCategoryProvider
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connection"> Database connection.</param>
		/// <param name="materialCategory">The material category object.</param>
		public SystemMaterialCategoryProvider(Connection connection, MaterialCategory materialCategory) : base(connection, materialCategory)
		{
		}
	}
}
