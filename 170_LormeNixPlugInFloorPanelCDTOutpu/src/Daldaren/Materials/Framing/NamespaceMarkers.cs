// Namespaces that the part's files import and whose types they do not use; no part holds them.
namespace Daldaren.Materials.Framing { internal static class NamespaceMarker { } }
