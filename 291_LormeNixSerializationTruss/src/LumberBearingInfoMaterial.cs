/*
 * Pairs an allowable value with the lumber Material it applies to; both are stored as given and
 * either may be null.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class LumberBearingInfoMaterial
    {
        public LumberBearingInfoMaterial()
        {
        }

        public LumberBearingInfoMaterial(float? allowable, Material lumber)
        {
            Allowable = allowable;
            Lumber = lumber;
        }

        public float? Allowable { get; set; }

        public Material Lumber { get; set; }
    }
}
