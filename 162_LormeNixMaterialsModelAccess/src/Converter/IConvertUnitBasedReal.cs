/*
 * Declares a float-to-string converter, handed out by the factory for an integer units value.
 */
namespace LormeNix.Materials.ModelAccess.Converter
{
    public interface IConvertUnitBasedReal
    {
        string Convert(float value);
    }
}
