using System;


namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForSheathing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForSheathing : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the Sheathing category group;
		/// ManufacturerHelper reads it once when it starts up.
		/// </summary>
		public ValidForSheathing()
		{
		}
	}
}
