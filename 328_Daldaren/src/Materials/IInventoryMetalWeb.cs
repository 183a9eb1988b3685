namespace Daldaren.Materials
{
    public interface IInventoryMetalWeb : IInventoryMaterial
    {
    }
}
