namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Indicates the function prototype for a callback to the item checked callback function.
	/// </summary>
	public delegate void ItemCheckedDelegate(int state);
}
