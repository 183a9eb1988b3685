using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// ChangeDisplayPropertyName returns whether the proposed name was accepted.
	/// </summary>
	public interface IDisplayPropertiesBaseEx : IDisplayPropertiesBase
	{
		/// <summary>
		/// Propose changing property item name text
		/// </summary>
		/// <param name="proposedName"></param>
		/// <returns></returns>
		bool ChangeDisplayPropertyName(String proposedName);

		/// <summary>
		/// Returns the types of edit capabilities allowed for the collection.
		/// </summary>
		CollectionActionTypes AllowedDefaultActions { get; }
	}
}
