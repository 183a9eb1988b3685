using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// This Interface is for Truss EWPs only;  Joists should Use IJoistEWP
	/// The Public Interface Schema of Rectangular Engineered Wood Product EWP
	/// </summary>
	public interface IRectangularEWP : IEWP, IMaterial, IMaterialWeight
	{
		/// <summary>
		/// Returns the product series name
		/// </summary>
		/// <remarks>
		/// This IS used by fabrication!!!!
		/// </remarks>
		string Series { get;}
		/// <summary>
		/// How do you intend to use this product in LormeNix Software - when defined as Truss EWP Type
		/// </summary>
		GenericEWPType MaterialTypeAltEWP { get;}
	}
}
