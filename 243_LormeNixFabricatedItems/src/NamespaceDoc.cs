namespace LormeNix.FabricatedItems.Objects
{
	/// <summary>
	/// Part 280's bevel and part 189 import this namespace and use none of its types; this holder
	/// only makes the namespace exist.
	/// </summary>
	public static class NamespaceDoc
	{
	}
}
