// Namespaces of this part that the administration business controllers (part 137) import and of
// which they use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Administration.BusinessEntities.ApplicationConfiguration
{
	public static class NamespaceDoc
	{
	}
}

namespace LormeNix.Administration.BusinessEntities.CommonEntities
{
	public static class NamespaceDoc
	{
	}
}
