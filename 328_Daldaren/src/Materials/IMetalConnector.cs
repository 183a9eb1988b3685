namespace Daldaren.Materials
{
    /// <summary>
    /// A placed metal connector (hanger, tie-down, strap, …).
    /// </summary>
    public interface IMetalConnector : IMaterial
    {
    }
}
