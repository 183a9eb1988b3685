// Stand-in for Enterprise Library's Data block: its SQL Server namespace. The model files' data
// access (part 074) imports it and calls none of its types; this holder only makes it exist.
namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public static class NamespaceDoc
    {
    }
}
