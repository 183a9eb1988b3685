using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public interface to the information on material manufacturers
	/// </summary>
	public interface IMaterialManufacturer
	{
		/// <summary>
		/// The name of the material manufacturer
		/// </summary>
		string Name {get;}
		/// <summary>
		/// The guid of the material manufacturer
		/// </summary>
		Guid ID {get;}
	}
}
