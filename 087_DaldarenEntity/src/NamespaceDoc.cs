// Namespaces that the non-modelled solids' files import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly, the only one that imports them.
namespace Daldaren.MemberClassifications
{
	public static class NamespaceDoc { }
}
namespace Daldaren.BuildingCode.Concrete
{
	public static class NamespaceDoc { }
}
namespace Repetitive
{
	public static class NamespaceDoc { }
}
