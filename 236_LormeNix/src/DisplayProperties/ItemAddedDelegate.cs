namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This is the item added delefate which will serve as a callback to servce the add new command in the
	/// collection active actions.
	/// </summary>
	public delegate void ItemAddedDelegate(IDisplayProperties props);
}
