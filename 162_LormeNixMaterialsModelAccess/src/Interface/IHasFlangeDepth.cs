/*
 * A read-only float flange depth for materials that have flanges.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasFlangeDepth
    {
        float FlangeDepth { get; }
    }
}
