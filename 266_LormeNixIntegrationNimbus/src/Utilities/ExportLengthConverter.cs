/*
 * Turns a length in the suite's internal unit into a decimal number of metres for export. The
 * float overload does the work in two steps, from the internal value to a distance and then to
 * metres; the double and decimal overloads first narrow to float, so they share its precision.
 */
using Daldaren.Shared;
using static Daldaren.Shared.UnitsFactory;
using LormeNix.Foundation.Units;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public class ExportLengthConverter : IExportLengthConverter
  {
    public decimal ConvertToExportLength(float suiteInternalLength)
    {
      var lengthMetersValue = DefaultInstance.DistanceFromSuite(suiteInternalLength);
      var exportValue = DefaultInstance.InternalToDistance(lengthMetersValue, LengthMeasurementUnit.Meter);
      return System.Convert.ToDecimal(exportValue);
    }
    public decimal ConvertToExportLength(double suiteInternalLength)
    {
      return ConvertToExportLength(System.Convert.ToSingle(suiteInternalLength));
    }
    public decimal ConvertToExportLength(decimal suiteInternalLength)
    {
      return ConvertToExportLength(System.Convert.ToSingle(suiteInternalLength));
    }
  }
}
