/*
 * Converts internal suite lengths to decimal export lengths, with overloads for float, double and
 * decimal input.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Integration.Nimbus.Utilities
{
    public interface IExportLengthConverter
    {
        decimal ConvertToExportLength(float suiteInternalLength);

        decimal ConvertToExportLength(double suiteInternalLength);
        
        decimal ConvertToExportLength(decimal suiteInternalLength);
    }
}
