/*
 * Names property types; plating galvanization is its only member.
 */
namespace LormeNix.TrussDesignEngine.Commands
{
    public enum PropertyType
    {
        PlatingGalvanization
    }
}
