// The material handles (part 162) import these namespaces and call none of their types. Each holder
// only makes its namespace exist so the using compiles.
namespace LormeNix.Materials.Model.BusinessInterface { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Interface { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Cost { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Truss.LinearMember { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Results { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.ProductAlternativesProject { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Pricing { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Enums { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Data { public static class NamespaceDoc { } }
