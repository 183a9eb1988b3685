/*
 * Holds a pair of mitre lines tagged with a segment index and an end index; the private
 * constructor starts both lines as new default Line objects.
 */
using LormeNix.Geometry;

namespace LormeNix.Truss.CuttingVars
{
    public class Mitre
    {
        public int _iSegment = 0;
        public int _iEnd = 0;
        private Line[] _mitreLines;

        /// <summary>
        /// Constructor
        /// </summary>
        private Mitre()
        {
            _mitreLines = new Line[2] { new Line(), new Line() };
        }

        public Line[] MitreLines
        {
            get { return _mitreLines; }
            set { _mitreLines = value; }
        }

    }
}
