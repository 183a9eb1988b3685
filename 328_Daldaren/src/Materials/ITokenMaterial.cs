using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Token break structure for generic materials
	/// </summary>
	public interface ITokenMaterial
	{
		/// <summary>
		/// Material guid for this material
		/// </summary>
		Guid MaterialID{get; set;}
		/// <summary>
		/// Name of material
		/// </summary>
		string Name {get; set;}
		/// <summary>
		/// An alternate id (NOT EQUAL TO ID above) used in creating unique names (in joined default polymorphs) 
		/// </summary>
		string AlternateID{get; set;}
		/// <summary>
		/// Application category of the respective material
		/// </summary>
		MaterialApplicationCategoryCollection ApplicationCategories{get;set;}
		/// <summary>
		/// Is the material instance in a business partners inventory
		/// </summary>
		bool InInventory {get; set;}
		/// <summary>
		/// Does the material (shape) have the ability to be rotated (applies largely to plate or lumber materials)
		/// </summary>
		bool CanBeRotated{get; set;}
		/// <summary>
		/// Flag for showing if the material should be displayed in LormeNix Software (not marked for obsoletion or defunct)
		/// </summary>
		bool NotDisplayed {get; set;}
		/// <summary>
		/// Return overall width (actual(height) when measured)
		/// </summary>
		float ActualWidth { get; set; }
		/// <summary>
		/// Return overall depth (actual(thickness) when measured)
		/// </summary>
		float ActualDepth { get; set; }

	}
}
