using System;
using LormeNix.Infrastructure.Serialization;

namespace LormeNix.Materials.Model
{
	/// <summary>
	/// List Type Value and Meanings.
	/// 
	/// 0 - NotDefined		- Default to force selection/initialization to explicit intent.
	/// 1 - Application     - List used to indicate use in UI Screens.
	/// 2 - MaterialCategory- List used to indicate materials that are in the same "Materials" category, and are understood as specialized versions to other materials in the category.
	/// </summary>
	public enum MaterialListType : int
	{
		/// <summary>
		/// Zero is the default value, so a list whose type was never set reads as NotDefined.
		/// </summary>
		NotDefined = 0,
		Application = 1,
		/// <summary>
		/// The integer values are explicit, so keep them when adding members.
		/// </summary>
		MaterialCategory=2,
		// A material category scheme's list (part 135's material service reads its key), appended.
		MaterialCategoryScheme = 3,
		ApplicationCategory,
		Material,
		Materials,
		User
	}
}
