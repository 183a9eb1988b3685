// Stand-in for the namespace DevExpress.Data.Internal (DevExpress.Data.v22.1), which the member
// diagram style window (part 100) imports and of which it calls no type; this holder only makes the
// namespace exist.
namespace DevExpress.Data.Internal
{
    public static class NamespaceDoc
    {
    }
}
