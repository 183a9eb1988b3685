using System.Collections.Generic;
using System.Linq;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The solution at one node of a member analog: its location (feet), the reaction forces and
    /// moment there, and its vertical displacement and rotation. RemovedSupports lists the indices
    /// of the nodes that the analysis let go of.
    /// </summary>
    public class AnalysisNodeSolution
    {
        public AnalysisNodeSolution(float location, float forceX, float forceY, float moment, float forceNormal, float displacement, float rotation, List<int> supportsRemoved = null)
        {
            Location = location;
            ForceX = forceX;
            ForceY = forceY;
            Moment = moment;
            ForceNormal = forceNormal;
            Displacement = displacement;
            Rotation = rotation;
            RemovedSupports = supportsRemoved ?? new List<int>();
        }

        public float Location { get; private set; }

        public float ForceX { get; private set; }

        public float ForceY { get; private set; }

        public float Moment { get; private set; }

        public float ForceNormal { get; private set; }

        public float Displacement { get; private set; }

        public float Rotation { get; private set; }

        public IEnumerable<int> RemovedSupports { get; private set; }

        internal AnalysisNodeSolution Scaled(float scale)
        {
            return new AnalysisNodeSolution(Location, ForceX * scale, ForceY * scale, Moment * scale, ForceNormal * scale, Displacement * scale, Rotation * scale, RemovedSupports.ToList());
        }

        internal AnalysisNodeSolution Plus(AnalysisNodeSolution other)
        {
            return new AnalysisNodeSolution(Location, ForceX + other.ForceX, ForceY + other.ForceY, Moment + other.Moment, ForceNormal + other.ForceNormal,
                Displacement + other.Displacement, Rotation + other.Rotation, RemovedSupports.Union(other.RemovedSupports).ToList());
        }
    }
}
