/*
 * Declares a converter that turns a float value into a string.
 */
namespace LormeNix.Materials.ModelAccess.Converter
{
    public interface IConvertGenericReal
    {
        string Convert(float value);
    }
}
