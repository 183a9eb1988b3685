using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForReinforcementAccessory.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForReinforcementAccessory : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the ReinforcementAccessories category group;
		/// ManufacturerHelper reads it at startup.
		/// </summary>
		public ValidForReinforcementAccessory()
		{
		}
	}
}
