namespace Daldaren.Materials
{
    /// <summary>
    /// A placed angle or strap, with the sizes of its inventory material.
    /// </summary>
    public interface IInstanceAngleAndStrap : IMetalConnector, IAngleAndStrap
    {
    }
}
