// Files of this part (ManagerEngineeringProcess.dll) import this namespace, which no part holds,
// and use none of its types; it holds one empty class so that the using directives compile.
namespace Daldaren.Entities
{
    internal static class NamespaceMarker
    {
    }
}
