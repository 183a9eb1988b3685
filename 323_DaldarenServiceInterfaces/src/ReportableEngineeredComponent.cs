namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A designed component that a report lists (an opening's loaded header), with the member
    /// problem that designed it.
    /// </summary>
    public class ReportableEngineeredComponent
    {
        public ReportableEngineeredComponent(Daldaren.Shared.IReportable reportable, IMemberProblem memberProblem)
        {
            Reportable = reportable;
            MemberProblem = memberProblem;
        }

        public Daldaren.Shared.IReportable Reportable { get; }

        public IMemberProblem MemberProblem { get; }
    }
}
