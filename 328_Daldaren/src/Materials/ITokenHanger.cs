namespace Daldaren.Materials
{
    public interface ITokenHanger : ITokenMaterial
    {
    }
}
