/*
 * Carries the settings of a floor truss chase detail as nullable values: a strongback-vertical
 * flag, three placement enums, and the vertical counts on either side of the chase. It is filled
 * through setters after the parameterless constructor, or all at once through the full
 * constructor, and it implements ITrussDetailData.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorChaseData : ITrussDetailData
    {
        public bool? AddStrongbackVertical { get; set; }

        public StrongbackVerticalsChasePlacement? StrongbackVerticalChasePlacement { get; set; }

        public StrongbackVerticalsHorizontalPlacement? StrongbackVerticalHorizontalPlacement { get; set; }

        public StrongbackVerticalsVerticalPlacement? StrongbackVerticalVerticalPlacement { get; set; }

        /// <summary>
        /// The left and right counts are separate values. Nothing here bounds or links them, so
        /// negative or unequal counts are stored as given.
        /// </summary>
        public int? VerticalsLeftOfChase { get; set; }

        public int? VerticalsRightOfChase { get; set; }

        public ExchangeFloorChaseData()
        {
        }

        /// <summary>
        /// Parameters follow declaration order; each one is assigned unchanged.
        /// </summary>
        public ExchangeFloorChaseData(bool? addStrongbackVertical, StrongbackVerticalsChasePlacement? strongbackVerticalChasePlacement, StrongbackVerticalsHorizontalPlacement? strongbackVerticalHorizontalPlacement, StrongbackVerticalsVerticalPlacement? strongbackVerticalVerticalPlacement, int? verticalsLeftOfChase, int? verticalsRightOfChase)
        {
            AddStrongbackVertical = addStrongbackVertical;
            StrongbackVerticalChasePlacement = strongbackVerticalChasePlacement;
            StrongbackVerticalHorizontalPlacement = strongbackVerticalHorizontalPlacement;
            StrongbackVerticalVerticalPlacement = strongbackVerticalVerticalPlacement;
            VerticalsLeftOfChase = verticalsLeftOfChase;
            VerticalsRightOfChase = verticalsRightOfChase;
        }
    }
}
