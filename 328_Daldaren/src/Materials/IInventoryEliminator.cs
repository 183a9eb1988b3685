namespace Daldaren.Materials
{
    public interface IInventoryEliminator : IInventoryMaterial, IEliminator
    {
    }
}
