using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForTruss.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForTruss : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the Truss category group; ManufacturerHelper
		/// reads it once when it starts up.
		/// </summary>
		public ValidForTruss()
		{
		}
	}
}
