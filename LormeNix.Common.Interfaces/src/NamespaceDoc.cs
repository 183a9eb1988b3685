// Namespaces that the building code base (part 225) imports and of which it uses no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Common.Interfaces
{
    public static class NamespaceDoc { }
}
namespace LormeNix.Common.Software
{
    public static class NamespaceDoc { }
}
namespace LormeNix.Common.BuildingCode.Interfaces
{
    public static class NamespaceDoc { }
}
namespace LormeNix.Common.UnitOfMeasure
{
    public static class NamespaceDoc { }
}
namespace LormeNix.Common.Inputs.IA
{
    public static class NamespaceDoc { }
}
