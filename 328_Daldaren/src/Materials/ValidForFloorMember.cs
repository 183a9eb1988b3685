using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForFloorMember.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForFloorMember : System.Attribute
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the FloorMembers category group;
		/// ManufacturerHelper reads it at startup.
		/// </summary>
		public ValidForFloorMember()
		{
		}
	}
}
