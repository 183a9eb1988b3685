using LormeNix.Engineering.BuildingCode.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    /// <summary>
    /// The NBCC snow importance factors: Is for strength (ULS) by importance category, and for
    /// serviceability (SLS), as part 226's Part 4 properties give them.
    /// </summary>
    public static class NBCCImportanceFactorLookup
    {
        public static float SnowULS(NBCCImportanceCategory importanceCategory)
        {
            switch (importanceCategory)
            {
                case NBCCImportanceCategory.CommercialLow:
                    return 0.8f;
                case NBCCImportanceCategory.CommercialEmergencyShelter:
                    return 1.15f;
                case NBCCImportanceCategory.CommercialPostDisaster:
                    return 1.25f;
                default:
                    return 1.0f;
            }
        }

        public static float SnowSLS
        {
            get { return 0.9f; }
        }

        public static float SnowSLS2025AndLater
        {
            get { return 0.9f; }
        }
    }
}
