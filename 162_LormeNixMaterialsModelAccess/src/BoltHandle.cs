/*
 * Bolt handle that adds nothing to FastenerHandle and only forwards the fastener provider.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class BoltHandle : FastenerHandle
	{
		internal BoltHandle(ITypedMaterialProvider<Fastener> materialProvider)
			: base(materialProvider)
		{
		}
	}
}
