namespace Daldaren.Materials
{
    /// <summary>
    /// A placed eliminator, with the sizes of its inventory material.
    /// </summary>
    public interface IInstanceEliminator : IMaterial, IEliminator
    {
    }
}
