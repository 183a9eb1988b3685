namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A truss's repair gusset settings, as the add repair gusset command retrieves them.
	/// </summary>
	public class GussetInfo
	{
	}
}
