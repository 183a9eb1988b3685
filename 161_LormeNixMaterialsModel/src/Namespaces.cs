// Namespaces of this part that its files (Resources) or its callers (parts 162, 163: Difference,
// Exceptions, Extensions) import and of which they use no type; each holder only makes the
// namespace exist so the using compiles.
namespace LormeNix.Materials.Model.Resources { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Difference { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Exceptions { public static class NamespaceDoc { } }
namespace LormeNix.Materials.Model.Extensions { public static class NamespaceDoc { } }
