/*
 * A read-only float gauge, shared by several connector interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasGauge
    {
        float Gauge { get; }
    }
}
