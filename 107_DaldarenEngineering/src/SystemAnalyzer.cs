using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Analyses one member problem (part 204's truss header hands its own out as its Analyzer).
    /// </summary>
    public interface IAnalyzer
    {
        /// <summary>The member problem the analyzer analyses.</summary>
        IMemberProblem MemberProblem { get; }

        /// <summary>Analyses the member problem in the job; the kind of analysis that ran comes back.</summary>
        bool Analyze(IJobPortalEx jobPortal, IAnalysisBehavior analysisBehavior, bool outputToTrace, out AnalysisType executedAnalysisType);
    }

    /// <summary>Makes the analyzers of member problems.</summary>
    public static class AnalyzerFactory
    {
        /// <summary>The system's analyzer of the member problem: the suite's analysis interface (OIAInterface).</summary>
        public static IAnalyzer GetSystemAnalyzer(IMemberProblem memberProblem)
        {
            return new SystemAnalyzer(memberProblem);
        }

        private sealed class SystemAnalyzer : IAnalyzer
        {
            public SystemAnalyzer(IMemberProblem memberProblem)
            {
                MemberProblem = memberProblem;
            }

            public IMemberProblem MemberProblem { get; }

            public bool Analyze(IJobPortalEx jobPortal, IAnalysisBehavior analysisBehavior, bool outputToTrace, out AnalysisType executedAnalysisType)
            {
                OIAInterface analysis = new OIAInterface();
                analysis.Startup(outputToTrace);
                try
                {
                    return analysis.Analyze(MemberProblem, jobPortal, analysisBehavior, outputToTrace, out executedAnalysisType);
                }
                finally
                {
                    analysis.Shutdown();
                }
            }
        }
    }
}
