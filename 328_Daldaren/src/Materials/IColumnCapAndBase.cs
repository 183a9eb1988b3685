namespace Daldaren.Materials
{
    public interface IColumnCapAndBase : IMetalConnector
    {
    }
}
