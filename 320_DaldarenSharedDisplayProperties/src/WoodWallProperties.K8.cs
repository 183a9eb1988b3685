namespace Daldaren.Shared.DisplayProperties
{
    // The wood wall settings that the structure integration (part 185) and the wall cost reports
    // (part 186) read besides those part 204 sets.
    public partial class WoodWallProperties
    {
        /// <summary>
        /// The wall's labour cost, per board foot of its members or per foot of its length (as its
        /// pricing method says).
        /// </summary>
        public float Labor { get; set; }

        /// <summary>The wall's height as input: from its bottom to its top.</summary>
        public float InputWallHeight => TopHeight - BottomHeight;

        /// <summary>How the wall's labour is priced: per foot of its length or per board foot of its
        /// members.</summary>
        public PricingMethod PricingMethod { get; set; }
    }
}
