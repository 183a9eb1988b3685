/*
 * A read-only series string, shared by connector and hardware interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasSeries
    {
        string Series { get; }
    }
}
