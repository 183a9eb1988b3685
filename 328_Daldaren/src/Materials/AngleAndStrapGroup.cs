/*
 * Groups angle and strap connectors, read through IAngleAndStrap.ConnectorGroup; every value is
 * explicit, from 0 to 17.
 */
namespace Daldaren.Materials
{
	/// <summary>
	/// Describes which group the Hanger Belongs to.
	/// </summary>
	public enum AngleAndStrapGroup
	{
		/// <summary>
		/// None is 0, so an unassigned value of this type reads as None.
		/// </summary>
		None			=  0,
		FramingAngle	=  1,
		Miscellaneous	=  2,
		CoiledStrapping	=  3,
		HeaderHanger	=  4,
		TwistStrap		=  5,
		MasonryStrap	=  6,
		ConnectorStrap	=  7,
		Strap			=  8,
		KneeBrace		=  9,
		LaterialJoistConnector =  10,
		FramingPlate	=  11,
		PreBentStrap	=  12,
		PermanentWoodFoundationStrap =  13,
		StudPlateTie	= 14,
		PlateTie		= 15,
        StudStrap = 16,
        WallStrap = 17,

    }
}
