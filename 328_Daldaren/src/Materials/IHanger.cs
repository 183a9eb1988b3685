namespace Daldaren.Materials
{
    public interface IHanger : IMetalConnector
    {
    }
}
