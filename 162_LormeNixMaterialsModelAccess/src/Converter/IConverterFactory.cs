/*
 * Supplies each converter kind: the unit-based one takes an integer units value, and the resource
 * one takes a format string.
 */
namespace LormeNix.Materials.ModelAccess.Converter
{
    public interface IConverterFactory
    {
        IConvertGenericReal GetGenericRealConverter();

        IConvertUnitBasedReal GetUnitBasedRealConverter(int externalUnits);

        IConvertResource GetResourceConverter(string format);
    }
}
