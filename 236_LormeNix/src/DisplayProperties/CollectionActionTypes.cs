using System;

namespace LormeNix.DisplayProperties
{
	#region CollectionActionDeleteTypes
	/// <summary>
	/// Identifies the primary action to be taken when an item is marked for deletion in an
	/// property grid collection display context.
	/// </summary>
	public enum CollectionActionDeleteTypes
	{
		/// <summary>
		/// Indicates that the primary action intended is to delete the item in the collection.
		/// </summary>
		Delete,
		/// <summary>
		/// Indicates that the primary action intended is to mark the item in the collection as invalid.
		/// </summary>
		MarkAsDeleted
	}
	#endregion

	#region CollectionActionTypes
	/// <summary>
	/// Describes what management interface operations are supported for a collection of properties.
	/// </summary>
	/// <remarks>
	/// This enumeration is additive; multiple values may be OR'd to support multiple management interface
	/// operations for the grid.
	/// </remarks>
	[Flags]
	public enum CollectionActionTypes
	{
		/// <summary>
		/// Indicates that all editing actions controlled by this bit field should be disabled.
		/// </summary>
		None = 0,
		/// <summary>
		/// Indicates that new items can be created in the collection.
		/// </summary>
		New = 1,
		/// <summary>
		/// Indicates that items in the collection can be copied.
		/// </summary>
		Copy = 4,
		/// <summary>
		/// Indicates that items in the collection can be deleted.
		/// </summary>
		Delete = 8,
		/// <summary>
		/// Indicates all actions allowed by this bit field
		/// </summary>
		All = 13
	}
	#endregion
}
