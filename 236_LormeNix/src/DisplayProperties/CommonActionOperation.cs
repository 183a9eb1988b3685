namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the list of available actions that may be associated with the grid.
	/// </summary>
	public enum CommonActionOperation
	{
		/// <summary>
		/// No action.
		/// </summary>
		None = 0,
		/// <summary>
		/// Indicates a new property is being requested.
		/// </summary>
		New = 1,
		/// <summary>
		/// Indicates a new property from an existing property is being requested.
		/// </summary>
		Copy = 2,
		/// <summary>
		/// Indicates the property is marked for deletion.
		/// </summary>
		Delete = 3
	}
}
