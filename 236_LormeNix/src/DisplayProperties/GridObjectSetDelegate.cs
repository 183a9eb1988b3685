namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Describes the function prototype for being able to receive a callback indicating the
	/// collection object has been set in the property grid.
	/// </summary>
	public delegate void GridObjectSet(IDisplayProperties obj);
}
