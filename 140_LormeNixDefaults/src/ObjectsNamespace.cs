// The namespace of this assembly's name, which parts 167, 168, 189, 275 and 276 import and of
// which they use no type; this empty holder makes the namespace exist.
namespace LormeNix.Defaults.Objects
{
	public static class NamespaceDoc { }
}
