/*
 * Describes one truss end (its overhang, cuts, heel settings, bearing size, cantilever values and
 * end condition) as nullable values that are only stored, never computed or checked.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class TrussEndInfo
    {
        public Overhang Overhang { get; set; }

        public float? SeatCut { get; set; }

        public float? ButtCut { get; set; }

        public HeelReductionMethod? HeelReductionType { get; set; }

        public float? BearingSize { get; set; }

        public float? HeelMatch { get; set; }

        public float? HeelHeight { get; set; }

        public int? CantileverWebOption { get; set; }

        /// <summary>
        /// Cantilever is a double, while the other lengths here are float.
        /// </summary>
        public double? Cantilever { get; set; }

        /// <summary>
        /// EndCondition is a nullable byte, so it holds null or a value from 0 to 255. A wider
        /// integer needs a cast, and an unchecked cast wraps, so 300 becomes 44.
        /// </summary>
        public byte? EndCondition { get; set; }

        public float? HeelDropTopDistance { get; set; }

        public bool? LockedHeel { get; set; }

        public TrussEndInfo() { }

        public TrussEndInfo(Overhang overhang, float? seatCut, float? buttCut, HeelReductionMethod? heelReductionType, float? bearingSize, float? heelMatch, float? heelHeight, int? cantileverWebOption, double? cantilever, byte? endCondition, float? heelDropTopDistance, bool? lockedHeel)
        {
            Overhang = overhang;
            SeatCut = seatCut;
            ButtCut = buttCut;
            HeelReductionType = heelReductionType;
            BearingSize = bearingSize;
            HeelMatch = heelMatch;
            HeelHeight = heelHeight;
            CantileverWebOption = cantileverWebOption;
            Cantilever = cantilever;
            EndCondition = endCondition;
            HeelDropTopDistance = heelDropTopDistance;
            LockedHeel = lockedHeel;
        }
    }
}
