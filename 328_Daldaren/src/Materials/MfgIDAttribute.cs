/*
 * Marks a Manufacturer enum member with a fixed Guid, parsed from a string, that
 * ManufacturerHelper reads by reflection.
 */
using System;



namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for MfgIDAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class MfgIDAttribute : System.Attribute 
	{
		private Guid id;

		internal MfgIDAttribute(string ID)
		{
			id = new Guid(ID);
		}

		internal Guid MfgID
		{
			set { id = value; }
			get { return id; }
		}
	}
}
