using System.Collections.Generic;
using LormeNix.Support;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The analysis of one load fragment: the solution at each node, the shear diagram along the
    /// member and the bending stiffness (EI) it was solved with.
    /// </summary>
    public class AnalysisSolution
    {
        public AnalysisSolution(List<AnalysisNodeSolution> nodeSolutions, Diagram<Polynomial> shear, float ei)
        {
            NodeSolutions = nodeSolutions;
            Shear = shear;
            EI = ei;
        }

        public List<AnalysisNodeSolution> NodeSolutions { get; private set; }

        public Diagram<Polynomial> Shear { get; private set; }

        public float EI { get; private set; }
    }
}
