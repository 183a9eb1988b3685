namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A component of a wall that carries load and is designed through its member problem (a wood
    /// wall header): an opening assembly reports each one it holds with that member problem.
    /// </summary>
    public interface ILoadedComponent : IExposesMemberProblem
    {
    }
}
