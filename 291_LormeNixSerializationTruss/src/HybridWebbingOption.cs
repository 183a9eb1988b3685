/*
 * Hybrid webbing choices in steps of ten starting with None at 10, so 0 names no member.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HybridWebbingOption
    {
        None = 10,
        EndsOnly = 20,
        EndsAndChase = 30,
    }
}
