using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for ValidForPost.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class ValidForPost : System.Attribute 
	{
		/// <summary>
		/// Marks a Manufacturer enum field as covering the Post category group; ManufacturerHelper
		/// reads it once when it starts up.
		/// </summary>
		public ValidForPost()
		{
		}
	}
}
