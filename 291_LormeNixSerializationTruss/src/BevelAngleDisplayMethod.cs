/*
 * Whether bevel angles are shown as a slope or as an angle.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BevelAngleDisplayMethod
    {
        Slope,
        Angle
    }
}
