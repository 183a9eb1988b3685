namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This is the item delete delegate which will serve as a callback to serve the delete command in the
	/// collection active actions.
	/// </summary>
	public delegate void ItemDeletedDelegate(IDisplayProperties props);
}
