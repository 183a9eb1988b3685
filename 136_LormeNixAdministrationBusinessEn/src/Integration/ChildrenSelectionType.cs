namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// Defines how to select the children.
	/// </summary>
	public enum ChildrenSelectionType
	{
		/// <summary>
		/// Include the all the children.
		/// </summary>
		All,
		/// <summary>
		/// Exclude the selected children.
		/// </summary>
		ExcludeSelected,
		/// <summary>
		/// Include the selected children.
		/// </summary>
		IncludeSelectedOnly
	}
}
