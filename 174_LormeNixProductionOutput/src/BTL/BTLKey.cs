/*
 * Exposes a fixed set of processing keys as static shared instances, each pairing a code with a
 * readable designation. The private constructor allows no other instances.
 */
namespace LormeNix.Production.Output.BTL
{
    public class BTLKey
    {
        /// <summary>
        /// The constructor always assigns Key, so this default is never what is seen.
        /// </summary>
        public string Key { get; } = string.Empty;

        public string Designation { get; } = string.Empty;

        private BTLKey(string key, string designation)
        {
            Key = key;
            Designation = designation;
        }

        /// <summary>
        /// Codes are not unique. "010" is shared by Cut and RippedCut, "020" by BirdsMouth,
        /// TaperCut and ButterflyCut, and "250" by FreeContour and NailingLine. Telling entries
        /// apart therefore needs the instance or its Designation, not the Key.
        /// </summary>
        public static BTLKey Cut { get; } = new BTLKey("010", "Cut");

        public static BTLKey DoubleCut { get; } = new BTLKey("011", "Double Cut");

        public static BTLKey Marking { get; } = new BTLKey("060", "Marking/Labeling");

        public static BTLKey Text { get; } = new BTLKey("061", "Text");

        public static BTLKey RawPart { get; } = new BTLKey("300", "Raw Part");

        public static BTLKey DrillHole { get; } = new BTLKey("040", "Drill Hole");

        public static BTLKey LapJoint { get; } = new BTLKey("030", "Lap Joint");

        public static BTLKey FreeContour { get; } = new BTLKey("250", "Free Contour");

        public static BTLKey BirdsMouth { get; } = new BTLKey("020", "Birds Mouth");

        public static BTLKey RippedCut { get; } = new BTLKey("010", "Ripped Cut");

        public static BTLKey TaperCut { get; } = new BTLKey("020", "Taper Cut");

        public static BTLKey ButterflyCut { get; } = new BTLKey("020", "Butterfly Cut");

        public static BTLKey NailingLine { get; } = new BTLKey("250", "Nailing line");
    }
}
