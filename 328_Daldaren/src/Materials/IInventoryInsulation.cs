namespace Daldaren.Materials
{
    public interface IInventoryInsulation : IInventoryMaterial, IInsulation
    {
    }
}
