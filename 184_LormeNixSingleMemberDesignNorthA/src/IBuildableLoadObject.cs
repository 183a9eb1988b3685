/*
 * Builds a load object of type T scaled by the given factor.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public interface IBuildableLoadObject<T>
    {
        T ScaledLoad(float scale);
    }
}
