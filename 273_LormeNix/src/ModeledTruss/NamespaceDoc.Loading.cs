// The load case (part 278) and the North American truss helper (part 189) import this namespace
// and use none of its types; the holder stands in the truss model's assembly, the lowest that fits.
namespace LormeNix.Truss.Model
{
	public static class NamespaceDoc { }
}
