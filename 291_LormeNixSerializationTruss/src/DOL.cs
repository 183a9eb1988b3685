/*
 * Holds four optional double values and an optional flag. They are set either one at a time
 * through the setters or all at once through the five-argument constructor, and null marks a value
 * that was not given.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class DOL
    {
        public double? WoodWet { get; set; }
        public double? WoodDry { get; set; }
        public double? Nail { get; set; }
        public double? Plate { get; set; }
        public bool? UseLComb { get; set; }

        public DOL()
        {

        }
        public DOL(double? woodWet, double? woodDry, double? nail, double? plate, bool? useLComb)
        {
            WoodWet = woodWet;
            WoodDry = woodDry;
            Nail = nail;
            Plate = plate;
            UseLComb = useLComb;
        }
    }
}
