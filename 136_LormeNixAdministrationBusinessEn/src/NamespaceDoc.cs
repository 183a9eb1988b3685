// Namespaces of this part that its files import and of which they use no type; one empty holder
// each makes the namespace exist so the using directives compile.
namespace LormeNix.Administration.BusinessEntities.Attributes
{
	public static class NamespaceDoc
	{
	}
}

namespace LormeNix.Administration.BusinessEntities.SelectionLists
{
	public static class NamespaceDoc
	{
	}
}

namespace LormeNix.Administration.BusinessEntities.StartOfFiscalYear
{
	public static class NamespaceDoc
	{
	}
}

namespace LormeNix.Administration.BusinessEntities.DataManagementTools
{
	public static class NamespaceDoc
	{
	}
}

// Imported and not used by the project models' contexts (part 017).
namespace LormeNix.Administration.BusinessEntities.Extensions
{
	public static class NamespaceDoc
	{
	}
}
