using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to User Defined Material with the Following Shapes:
	/// Metal Web Type, Nail Plate, Reinforcement Plate, Metal Overlay and Plywood
	/// </summary>
	public interface IUserDefinedFlatMaterial : IUserDefinedMaterial
	{
		/// <summary>
		/// PlateOverlap Length but should be called Length - right now it overlaps Length below...
		/// </summary>
		float PlateOverlapLength {get; set;}
		/// <summary>
		/// Spliced Length
		/// </summary>
		float SpliceOverlapLength {get; set;}
		/// <summary>
		/// This implies that this is the thickness (depth) of the material
		/// </summary>
		float Thickness { get; set;	}
		/// <summary>
		/// The length of the material
		/// </summary>
		float Length { get; set;	}
	}
}
