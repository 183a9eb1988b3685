// LormeNix.TrussDesign, which no part holds: two entity type comparers (part 240) import the namespace and call none of its types; this class only lets it exist.
namespace LormeNix.TrussDesign
{
    public static class TrussDesignNamespace
    {
    }
}
