/*
 * Plain mutable line segment from a start point to a stop point in three coordinates, plus an
 * option index.
 */
namespace LormeNix.PlugIn.CDTCommon
{
    public class SLLine
    {
        public float XStart { get; set; }
        public float YStart { get; set; }
        public float ZStart { get; set; }

        /// <summary>
        /// There is no check tying the stop point to the start point.
        /// </summary>
        public float XStop { get; set; }
        public float YStop { get; set; }
        public float ZStop { get; set; }

        public int OptionIndex { get; set; }

    }
}
