/*
 * Turns an internal volume value into decimal cubic metres through the units API; the double and
 * decimal overloads narrow to float first and reuse the float path.
 */
using static LormeNix.Foundation.Units.UnitsAPI;
using LormeNix.Foundation.Units;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public class ExportVolumeConverter
  {
    public decimal ConvertToExportVolume(float internalArea)
    {
      var exportValue = ConvertToExternal<VolumeMeasurementUnit, float>(internalArea, VolumeMeasurementUnit.MeterCube);
      return System.Convert.ToDecimal(exportValue);
    }

    public decimal ConvertToExportVolume(double internalArea)
    {
      return ConvertToExportVolume(System.Convert.ToSingle(internalArea));
    }

    public decimal ConvertToExportVolume(decimal internalArea)
    {
      return ConvertToExportVolume(System.Convert.ToSingle(internalArea));
    }
  }
}
