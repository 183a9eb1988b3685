namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Indicates the prototype for a callback to the NodeMouseDouble handler.
	/// </summary>
	public delegate void ItemDoubleClickedDelegate();
}
