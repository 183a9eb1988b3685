/*
 * A wood wall component with a read-only SystemGenerated flag.
 */
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
	public interface IMetalTiePlateComponent : 
		IWoodWallComponent
	{
		bool SystemGenerated{get;}
	}
}
