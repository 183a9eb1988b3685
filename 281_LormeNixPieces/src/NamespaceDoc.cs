namespace LormeNix.Pieces.Objects
{
	/// <summary>
	/// The analysis (part 275), loading (part 278), parts (part 280) and the truss helper (part 189)
	/// import this assembly's name as a namespace and use none of its types: the pieces are in
	/// LormeNix.Pieces. This holder only makes the namespace exist.
	/// </summary>
	public static class NamespaceDoc
	{
	}
}
