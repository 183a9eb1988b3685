namespace Daldaren.Materials
{
    public interface IConcreteAndMasonry : IMetalConnector
    {
    }
}
