/*
 * Holds three optional section values for one member, each null until set.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class GeomProp
    {
        public GeomProp()
        {
        }

        public GeomProp(float? rArea, float? rMomOfIner, float? shearFormFactor)
        {
            // The this. prefix is required because the parameters share the property names;
            // without it each parameter would be assigned to itself.
            this.rArea = rArea;
            this.rMomOfIner = rMomOfIner;
            ShearFormFactor = shearFormFactor;
        }

        public float? rArea { get; set; }

        public float? rMomOfIner { get; set; }

        // Ratio of gross area to shear area
        public float? ShearFormFactor { get; set; }
    }
}
