namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This is the item move delegate which will serve as a callback to serve the cut and paste command in the
	/// collection active actions.
	/// </summary>
	public delegate bool ItemMovedDelegate(IDisplayProperties props, int prevIndex, int newIndex);
}
