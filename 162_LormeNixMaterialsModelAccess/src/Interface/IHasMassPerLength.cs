/*
 * A read-only float mass per length of a linear material.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasMassPerLength
    {
        float MassPerLength { get; }
    }
}
