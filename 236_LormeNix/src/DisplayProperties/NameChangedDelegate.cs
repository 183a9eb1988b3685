namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Communicates to a client that the structure name has changed.  This is so the UI tree can be updated when the Name Property changes.
	/// </summary>
	public delegate void NameChangedDelegate(string newName, string oldName);
}
