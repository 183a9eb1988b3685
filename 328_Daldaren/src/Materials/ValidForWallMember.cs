using System;



namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForWallMember.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForWallMember : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the WallMembers category group;
		/// ManufacturerHelper reads it at startup.
		/// </summary>
		public ValidForWallMember()
		{
		}
	}
}
