using System.Threading.Tasks;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Enumeration of connection angle types. Name given by WDCheck as defined in CheckConnIHandler.cs
    /// MIN, MAX, PAR, PARC, CROSS, SIDE, BUTT
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// None describes that there is no connection.
        /// </summary>
        None = -1,
        /// <summary>
        /// Butt describes that there is a butt connection.
        /// </summary>
        Butt = 0,
        /// <summary>
        /// Cross describes that there is a cross connection.
        /// </summary>
        Cross,
        /// <summary>
        /// Parallel describes that there is a parallel connection.
        /// </summary>
        Parallel,
        /// <summary>
        /// ParallelCross describes that there is a parallel cross connection.
        /// </summary>
        ParallelCross,
        /// <summary>
        /// Side describes that there is a side connection.
        /// </summary>
        Side,
        /// <summary>
        /// Maximum pre-defined connect types. This is not an actual connection type to be used.
        /// </summary>
        Max,
        Girder = Max + 1,
        Cleat,
        Padstud,
        CleatOnWall,
        IHanger,
        JHanger,
        THanger,
        LHanger,
        cttGlb,
        cttPly,
        // Read by part 108 (connection design of a truss's hangers).
        Standard,
        Multi,
        TopChordConnection,
        BottomChordConnection,
        // The connections the connection design engine (part 106) and its data (part 037) tell
        // apart by what they join or hold: truss to truss, timber to timber or to concrete, a hanger,
        // a hold-down and a tie-down; each a type of its own.
        TrussToTruss = 20,
        TimberToTimber = 21,
        TimberToConcrete = 22,
        Hanger = 23,
        HoldDown = 24,
        TieDown = 25,
    }
}
