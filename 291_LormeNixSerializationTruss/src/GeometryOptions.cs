/*
 * Carries a truss's geometry options as thirteen nullable values: a profile choice, left and right
 * ridge, slope and eave figures, two lengths and several flags. The empty constructor leaves every
 * property null, while the second constructor fills all of them in one call.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class GeometryOptions 
    {
        public bool? UseGeometryInfo { get; set; }

        public TrussProfEnum? TrussProfile { get; set; }

        /// <summary>
        /// The L and R values form independent pairs (ridge, slope, eave ridge); no code here keeps
        /// one side equal to or derived from the other.
        /// </summary>
        public float? RidgeL { get; set; }

        public float? RidgeR { get; set; }

        public float? SlopeL { get; set; }

        public float? SlopeR { get; set; }

        public float? Length1 { get; set; }

        public float? Length2 { get; set; }

        public float? EaveRidgeL { get; set; }

        public float? EaveRidgeR { get; set; }

        public bool? VGF { get; set; }

        public bool? ActivateTransversePitch { get; set; }

        public bool? IsUniqueTrussSetting { get; set; }

        public GeometryOptions()
        {
        }

        /// <summary>
        /// Arguments follow the property order, and many neighbours share a type (eight float?
        /// values in a row, three bool? at the end), so a swapped argument still compiles and
        /// silently lands in the wrong property.
        /// </summary>
        public GeometryOptions(
            bool? useGeometryInfo,
            TrussProfEnum? trussProfile,
            float? ridgeL,
            float? ridgeR,
            float? slopeL,
            float? slopeR, 
            float? length1, 
            float? length2, 
            float? eaveRidgeL, 
            float? eaveRidgeR, 
            bool? vGF, 
            bool? activateTransversePitch, 
            bool? isUniqueTrussSetting
        )
        {
            UseGeometryInfo = useGeometryInfo;
            TrussProfile = trussProfile;
            RidgeL = ridgeL;
            RidgeR = ridgeR;
            SlopeL = slopeL;
            SlopeR = slopeR;
            Length1 = length1;
            Length2 = length2;
            EaveRidgeL = eaveRidgeL;
            EaveRidgeR = eaveRidgeR;
            VGF = vGF;
            ActivateTransversePitch = activateTransversePitch;
            IsUniqueTrussSetting = isUniqueTrussSetting;
        }
    }
}
