namespace Daldaren.Materials
{
    public interface IGeneralHardware : IMetalConnector
    {
    }
}
