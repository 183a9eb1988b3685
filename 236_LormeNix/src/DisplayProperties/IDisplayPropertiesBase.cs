using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the interface that all property-centric classes that may display within a property
	/// grid must implement.
	/// </summary>
	public interface IDisplayPropertiesBase : IDisplayPropertiesCategorized, IDisplayPropertiesTree, IDisplayPropertiesVisual
	{
		/// <summary>
		/// Returns the unique identifier for a collection member.
		/// </summary>
		/// <remarks>
		/// This is primarily used for copying purposes control.  An
		/// property grid will not set this value under normal circumstances
		/// as copy and paste or import-type operations must set this value
		/// accordingly.
		/// Changed to allow set for Entity objects
		/// </remarks>
		Guid ID { get; set; }

		/// <summary>
		/// Returns the textual representation of the description for the
		/// displayed property.
		/// </summary>
		string DisplayPropertyDescription { get; }

		/// <summary>
		/// Returns the base property instance defining the property data.
		/// </summary>
		/// <returns></returns>
		PropertiesBase GetBaseProperties();
	}
}
