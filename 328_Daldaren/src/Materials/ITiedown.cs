namespace Daldaren.Materials
{
    public interface ITiedown : IMetalConnector
    {
    }
}
