namespace Daldaren.Materials
{
	/// <summary>
	/// The public interface to general Material Application Category Data
	/// </summary>
	public interface IMaterialAppCatData
	{
		/// <summary>
		/// The ID of the material application
		/// </summary>
		MaterialApplicationCategory ID{get; set;}
		/// <summary>
		/// The string name of the application
		/// </summary>
		string Name{get; set;}
		/// <summary>
		/// The string display name (what the user will see) of the application
		/// </summary>
		string DisplayName{get; set;}
		/// <summary>
		/// The ID of the parent application category (if any; i.e., a sub-category)
		/// </summary>
		MaterialApplicationCategory Parent{get; set;}
		/// <summary>
		/// Is the material application category obsolete (i.e., being replaced) or historical - see replacement
		/// </summary>
		bool IsObsolete{get; set;}
		/// <summary>
		/// The ID of the application category that should be used in place of this category
		/// </summary>
		MaterialApplicationCategory Replacement{get; set;}
		/// <summary>
		/// Is the application an offical category (i.e., should it be displayed to the average user...either because of its obsolete status or its actual official status)
		/// </summary>
		bool NotDisplayed{get; set;}
	}
}
