using System.ComponentModel;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public view of Token EWP product (and derviatives) data as it is constructed from the .xml - what informs Material in BusinessEntities
	/// </summary>
	public interface ITokenRectangularEWP : ITokenMaterial, IMaterialWeight
	{
		/// <summary>
		/// Typed value for the category of the product
		/// </summary>
		EWPCategory Category{ get; set;}
		/// <summary>
		/// Typed value for the region of the product
		/// </summary>
		EWPRegion Region{ get; set;}
		/// <summary>
		/// TypeID is a long and is separate from ProductType below, which is an int where 1 means
		/// Rectangular and 2 means Joist. Do not use one in place of the other, and do not narrow
		/// TypeID to int, because values beyond the int range would be lost. No meaning is given
		/// here for individual TypeID values, so compare them only as opaque identifiers.
		/// ITokenJoistEWP extends this interface, so any change here also reaches joist tokens.
		/// </summary>
		long TypeID { get; set;}
		/// <summary>
		/// Typed value for the orientation of the product
		/// </summary>
		EWPOrientation Orientation{ get; set;}
		/// <summary>
		/// Unknown string based series identifier
		/// </summary>
		string Series{get; set;}
		/// <summary>
		/// Typed value for the treatment
		/// </summary>
		EWPTreatment Treatment{ get; set;}
		/// <summary>
		/// Max loading of the product
		/// </summary>
		float MaxLoading{get; set;}
		/// <summary>
		/// Product type 1 - Rectangular, 2 - Joist
		/// </summary>
		int ProductType{get; set;}
		/// <summary>
		/// Directly applied additional loading associated with plating accessory at top chord, bottom chord, or web
		/// </summary>
		float AccessoryLoading{get; set;}
		/// <summary>
		/// Intermediate Reaction with Long Bearing with .no strong back (no webstiffener) and with Load Duration of LSD
		/// </summary>
		float IntermReacLongBearNoWebStiffLSD{get; set;}
		/// <summary>
		/// Intermediate Reaction with Long Bearing with .no strong back (no webstiffener) and with Load Duration of ASD
		/// </summary>
		float IntermReacLongBearNoWebStiffASD{get; set;}
		/// <summary>
		/// End Reaction with Long Bearing with .no strong back (no web stiffener) and with Load Duration of LSD
		/// </summary>
		float EndReacLongBearNoWebStiffLSD{get; set;}
		/// <summary>
		/// End Reaction with Long Bearing with .no strong back (no web stiffener) and with Load Duration of ASD
		/// </summary>
		float EndReacLongBearNoWebStiffASD{get; set;}
		/// <summary>
		/// End Reaction with Short Bearing with .no strong back (no web stiffener) and with Load Duration of LSD
		/// </summary>
		float EndReacShortBearNoWebStiffLSD{get; set;}
		/// <summary>
		/// End Reaction with Short Bearing with .no strong back (no web stiffener) and with Load Duration of ASD
		/// </summary>
		float EndReacShortBearNoWebStiffASD{get; set;}
		/// <summary>
		/// End Reaction with Short Bearing with Reaction limited by combined shear and moment
		/// </summary>
		float EndReactionShortBearing{get; set;}
		/// <summary>
		/// End Reaction with Long Bearing with Reaction limited by combined shear and moment
		/// </summary>
		float EndReactionLongBearing{get; set;}
		/// <summary>
		/// Max value for length of individual
		/// </summary>
		float MaxLength{get; set;}
	}
}
