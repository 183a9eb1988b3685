/*
 * Static factory that builds one bottom plate packer member from its position, top height,
 * material selector, orientation and offset into the wall, and returns it as
 * IBottomPlatePackerMember.
 */
using Daldaren.Materials;
using Woodwall.Enums;

namespace Daldaren.Entity
{
	public static class BottomPlatePackerFactory
	{
		#region Public Static Methods
		
		public static IBottomPlatePackerMember
			NewMember( float position, float topOfPacker, NonDesignMaterialSelection materialSelector,
					   BottomPlatePackerOrientation orientation, float offsetIntoWall )
		{
			return (new BottomPlatePackerMember(position, topOfPacker, materialSelector, orientation, offsetIntoWall));
		} 
		#endregion Public Static Methods
	}
}
