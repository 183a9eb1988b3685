// Stand-in for the namespace DevExpress.Data.Extensions (DevExpress.Data.v22.1), which the materials
// consider lists (part 067) import and of which they call no type; this holder only makes the
// namespace exist.
namespace DevExpress.Data.Extensions
{
    public static class NamespaceDoc
    {
    }
}
