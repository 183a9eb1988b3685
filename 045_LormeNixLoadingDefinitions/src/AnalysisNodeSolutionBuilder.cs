using System.Collections.Generic;
using System.Linq;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Sums the node solutions of several fragments node by node (the fragments of one analog
    /// share its nodes, in order), each scaled by its factor.
    /// </summary>
    public class AnalysisNodeSolutionBuilder : ILoadObjectBuilder<IEnumerable<AnalysisNodeSolution>>
    {
        private List<AnalysisNodeSolution> sum = new List<AnalysisNodeSolution>();

        public void Add(IEnumerable<IEnumerable<AnalysisNodeSolution>> loadObject, float scale)
        {
            foreach (IEnumerable<AnalysisNodeSolution> solutions in loadObject)
            {
                List<AnalysisNodeSolution> scaled = solutions.Select(solution => solution.Scaled(scale)).ToList();
                sum = sum.Count == 0 ? scaled : sum.Zip(scaled, (total, solution) => total.Plus(solution)).ToList();
            }
        }

        public void Add(IEnumerable<IEnumerable<AnalysisNodeSolution>> loadObject)
        {
            Add(loadObject, 1f);
        }

        public IEnumerable<AnalysisNodeSolution> Create()
        {
            List<AnalysisNodeSolution> result = sum;
            sum = new List<AnalysisNodeSolution>();
            return result;
        }

        public ILoadObjectBuilder<IEnumerable<AnalysisNodeSolution>> Copy()
        {
            return new AnalysisNodeSolutionBuilder();
        }
    }
}
