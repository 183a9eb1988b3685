/*
 * A read-only float mass per unit length, separate from IHasMassPerLength.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasMassPerUnitLength
    {
        float MassPerUnitLength { get; }
    }
}
