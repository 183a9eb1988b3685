/*
 * Base for system materials that sets IsUserDefined to false and passes the provider on to
 * MaterialHandle.
 */
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class SystemMaterialHandle : MaterialHandle
	{
		public override bool IsUserDefined
		{
			get { return false; }
		}

		public SystemMaterialHandle(ISystemMaterialProvider provider)
			: base(provider)
		{
		}
	}
}
