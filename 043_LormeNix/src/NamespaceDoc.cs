// Namespaces that no part holds and of which no type is used; one empty holder each makes the
// namespace exist in this assembly. LormeNix.IntegrationInterface is imported by the wall model and
// the wall design engine's contract; LormeNix.ModeledWall.Interface is the name of this assembly,
// which the Daldaren parts (186, 204, 323) import.
namespace LormeNix.IntegrationInterface
{
	public static class NamespaceDoc { }
}
namespace LormeNix.ModeledWall.Interface
{
	public static class NamespaceDoc { }
}
