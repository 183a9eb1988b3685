using System; using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// This class maps non entity BC class to the class name.
	/// </summary>
	public class InfrastructureNonEntityBCFactory : NonEntityBCFactoryBase
	{
		/// <summary>
		/// All registration happens in the base constructor, which scans this assembly.
		/// </summary>
		public InfrastructureNonEntityBCFactory()
			: base()
		{
		}
	}
}
