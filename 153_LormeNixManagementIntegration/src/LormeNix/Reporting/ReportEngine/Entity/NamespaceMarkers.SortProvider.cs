// The management sort provider (Production/ManagementSortProvider.cs) imports this namespace, which
// no part that is built holds, and uses none of its types; it holds one empty class so that the
// using directive compiles.
namespace LormeNix.Reporting.ReportEngine.Entity
{
    internal static class NamespaceMarker
    {
    }
}
