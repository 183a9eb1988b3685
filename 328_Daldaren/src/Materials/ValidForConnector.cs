using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForConnector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForConnector : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the FramingConnectors category group;
		/// ManufacturerHelper reads it at startup.
		/// </summary>
		public ValidForConnector()
		{
		}
	}
}
