namespace Daldaren.Shared
{
    public partial class Units
    {
        /// <summary>
        /// How far a report drawing keeps other primitives off a straight line, on each side of it
        /// (part 186's truss display makes a line's dead zone this deep either side): half an inch.
        /// </summary>
        public static float LineMaskMargin
        {
            get { return TolHalfInchToInternal; }
        }
    }
}
