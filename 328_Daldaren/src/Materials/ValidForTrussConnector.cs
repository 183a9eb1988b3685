using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForTrussConnector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForTrussConnector : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the TrussConnectors category group;
		/// ManufacturerHelper reads it at startup.
		/// </summary>
		public ValidForTrussConnector()
		{
		}
	}
}
