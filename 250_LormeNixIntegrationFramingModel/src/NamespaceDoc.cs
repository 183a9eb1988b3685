// A namespace that the framing model's wall (Wall.cs) imports and of which it uses no type; this
// empty holder makes the namespace exist.
namespace LormeNix.EntityManagement.Defaults
{
	public static class NamespaceDoc { }
}
