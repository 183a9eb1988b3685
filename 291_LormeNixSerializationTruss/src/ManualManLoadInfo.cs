/*
 * Places one manually entered load on a chord by its distance from an end to the load's centre,
 * with FromLeft choosing which end is measured from.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ManualManLoadInfo
    {
        public bool? FromLeft { get; set; }
        /// <summary>
        /// Unlike the other fields, ChordType is not nullable, so a default-constructed instance
        /// holds the enum's zero value.
        /// </summary>
        public ChordType ChordType { get; set; }
        public double? DistFromEndToLoadCtr { get; set; }

        public ManualManLoadInfo() { }

        public ManualManLoadInfo(bool? fromLeft, ChordType chordType, double? distFromEndToLoadCtr)
        {
            FromLeft = fromLeft;
            ChordType = chordType;
            DistFromEndToLoadCtr = distFromEndToLoadCtr;
        }
    }
}
