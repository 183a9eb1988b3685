namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that hands its member problem to the analysis (part 209 reads the loading
    /// standard data on it).
    /// </summary>
    public interface IExposesMemberProblem
    {
        IMemberProblem MemberProblem { get; }
    }
}
