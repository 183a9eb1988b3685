using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForBeam.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForBeam :  System.Attribute
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the Beam category group; ManufacturerHelper
		/// reads it once when it starts up.
		/// </summary>
		public ValidForBeam()
		{
		}
	}
}
