/*
 * Internal extension of the interference member that adds its regions and parent component.
 */
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Geometry;

using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
	internal interface IInternalWoodWallInterferenceMember : IWoodWallInterferenceMember
	{
		Region2DCollection Regions{get;}
		IWoodWallComponent ParentComponent{get;}

    }
}
