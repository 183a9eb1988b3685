/*
 * A read-only float length, shared by many material interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasLength
    {
        float Length { get; }
    }
}
