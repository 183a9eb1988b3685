namespace LormeNix.Serialization.Truss
{
    public enum MechZoneACAppliedLocation
    {
        /// <summary>
        /// Create a load set on the top chord.
        /// </summary>
        TopChord,

        /// <summary>
        /// Create a load set on the bottom chord.
        /// </summary>
        BottomChord,

        /// <summary>
        /// Create a loadset on the internal chord.
        /// </summary>
        InternalChord
    }
}
