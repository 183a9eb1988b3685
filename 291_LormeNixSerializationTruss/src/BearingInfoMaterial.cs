/*
 * Pairs a nullable allowable value and material type with a Material. The full constructor sets
 * Lumber to null when that argument is omitted.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class BearingInfoMaterial
    {
        public BearingInfoMaterial() { }

        public BearingInfoMaterial(float? allowable, BearingMaterialType? type, Material lumber = null)
        {
            Allowable = allowable;
            Type = type;
            Lumber = lumber;
        }
        public float? Allowable { get; set; }
        public BearingMaterialType? Type { get; set; }
        public Material Lumber { get; set; }
    }
}
