namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that holds a member problem and reports its messages (parts 134, 185).
    /// </summary>
    public partial interface IExposesMemberProblem : IEngErrorsAndWarnings
    {
        IMemberProblem MemberProblem { get; }
    }
}
