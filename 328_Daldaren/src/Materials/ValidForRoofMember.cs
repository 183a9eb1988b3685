using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForRoofMember.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForRoofMember : System.Attribute
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the RoofMembers category group;
		/// ManufacturerHelper reads it at startup.
		/// </summary>
		public ValidForRoofMember()
		{
		}
	}
}
