// Namespaces that the truss model's files import and of which they use no type; one empty holder
// each makes the namespace exist in this assembly. LormeNix.ModeledTruss.Interface is the name of
// this assembly, which the truss classes and the Daldaren parts import.
namespace LormeNix.ModeledTruss.Interface
{
	public static class NamespaceDoc { }
}
namespace LormeNix.Metrics
{
	public static class NamespaceDoc { }
}
namespace LormeNix.FramingModel
{
	public static class NamespaceDoc { }
}
namespace LormeNix.BuildingCode.Loading
{
	public static class NamespaceDoc { }
}
namespace LormeNix.Common.IndustryItems
{
	public static class NamespaceDoc { }
}
namespace LormeNix.Common.IndustryUIControl
{
	public static class NamespaceDoc { }
}
namespace LormeNix.Common.UIControl
{
	public static class NamespaceDoc { }
}
