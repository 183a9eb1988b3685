using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to the properties of a Material Category
	/// </summary>
	public interface IMaterialCategory
	{
		/// <summary>
		/// The guid of the material category
		/// </summary>
		Guid Id {get;}
		/// <summary>
		/// Visibility to the user of the category name
		/// </summary>
		string Name {get;}
		/// <summary>
		/// Is the category flagged as defined by the user (custom category)
		/// </summary>
		bool IsUserDefined {get;}
		/// <summary>
		/// Indicates if the category has pre-defined stock length(s) - required for component spacing rules
		/// </summary>
		bool HasStockLengths {get;}
	}
}
