/*
 * Declares a converter that maps one resource string to another string.
 */
namespace LormeNix.Materials.ModelAccess.Converter
{
    public interface IConvertResource
    {
        string Convert(string resource);
    }
}
