namespace Daldaren.Materials
{
	/// <summary>
	/// The Public Interface Schema of a Miscelaneous Material Component Type
	/// </summary>
	public interface IPropertyType
	{
		/// <summary>
		/// The Public Name of the Component Type
		/// </summary>
		string Name{get;}
		/// <summary>
		/// Indicates if this Component Type is available as a search criteria
		/// </summary>
		bool UseInFiltering{get;}
		/// <summary>
		/// The list order in which this Component Type is reference in Component Data
		/// </summary>
		int Index{get;}
	}
}
