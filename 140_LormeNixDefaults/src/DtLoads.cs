// A namespace that the truss basics (AlmedexBasics.cs) import and of which they use no type; this
// empty holder makes the namespace exist.
namespace LormeNix.Defaults.DtLoads
{
	public static class NamespaceDoc { }
}
