using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public read-only interface for a generic Miscellaneous Material
	/// </summary>
	public interface IMiscellaneousMaterial : IMaterial
	{
		/// <summary>
		/// The Miscellaneous Material Type
		/// </summary>
		string ProductType {get;}
	}
}
