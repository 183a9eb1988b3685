namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that holds a member problem (parts 134, 185).
    /// </summary>
    public interface IExposesMemberProblem
    {
        IMemberProblem MemberProblem { get; }
    }
}
