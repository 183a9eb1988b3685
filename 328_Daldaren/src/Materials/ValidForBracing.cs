using System;


namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForBracing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForBracing : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the Bracing category group;
		/// ManufacturerHelper reads it once when it starts up.
		/// </summary>
		public ValidForBracing()
		{
		}
	}
}
