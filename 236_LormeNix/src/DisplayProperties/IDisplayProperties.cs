using LormeNix.Utilities;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This is the base interface for property grid-related items, defining the minimal
	/// functionality for such items.
	/// </summary>
	public interface IDisplayProperties
	{
		/// <summary>
		/// Returns the textual representation of the display name for the
		/// displayed property.
		/// </summary>
		string DisplayPropertyName { get; }

		/// <summary>
		/// Returns the textual representation of the display type for the
		/// displayed property.
		/// </summary>
		/// <remarks>
		/// Note that such a name should not include assembly-specific information.
		/// </remarks>
		string DisplayPropertyTypeName { get; }

		/// <summary>
		/// Indicates whether the item should be displayed in any property grid.
		/// </summary>
		/// <remarks>
		/// This provides a mechanism to set the default visibility of any property within
		/// any property grid.  Note that cleanly supporting this method requires querying this
		/// behavior first and foremost.
		/// </remarks>
		bool Browsable { get; }

		/// <summary>
		/// Returns the state of the property grid properties.
		/// </summary>
		/// <remarks>
		/// This is particularly important for items not explicitly contained
		/// within a collection instance, where practices can vary.
		/// </remarks>
		DisplayPropertiesState PropertyState { get; set; }

		/// <summary>
		/// Returns the persisted properties instance for this object.
		/// </summary>
		/// <returns></returns>
		IPersistedProperties GetPersistedProperties();

		/// <summary>
		/// Returns or sets the caption text that is displayed in associated property grids.
		/// </summary>
		string CaptionText { get; set; }

		/// <summary>
		/// Accessor to the facility accessor for this item
		/// </summary>
		IFacilityAccessor FacilityAccessor { get; }

		/// <summary>
		/// Set's the facility accessor in this instance
		/// </summary>
		/// <param name="facilityAcc"></param>
		void RecursivelySetFacilityAccessor(IFacilityAccessor facilityAcc);
	}
}
