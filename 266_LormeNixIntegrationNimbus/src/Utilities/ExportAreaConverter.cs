using LormeNix.Foundation.Units;

namespace LormeNix.Integration.Nimbus.Utilities
{
    /// <summary>
    /// Converter that specifically handles cloud inputs and expects cloud outputs.
    /// </summary>
    public class ExportAreaConverter
    {
        /// <summary>
        /// Converts job internal area (feet) to desired export system area (feet).
        /// </summary>
        /// <returns>area in export system</returns>
        public decimal ConvertToExportArea(float internalArea)
        {
            // Values are narrowed to float before conversion, so double and decimal inputs lose
            // precision past about seven significant digits.
            return System.Convert.ToDecimal(UnitsAPI.ConvertToExternal(internalArea, AreaMeasurementUnit.SquareFoot));
        }

        /// <summary>
        /// Converts double internal area (feet) to desired export system area (feet).
        /// </summary>
        /// <returns>area in export system</returns>
        public decimal ConvertToExportArea(double internalArea)
        {
            return ConvertToExportArea(System.Convert.ToSingle(internalArea));
        }

        /// <summary>
        /// Converts decimal internal area (feet) to desired export system area (feet).
        /// </summary>
        /// <returns>area in export system</returns>
        public decimal ConvertToExportArea(decimal internalArea)
        {
            return ConvertToExportArea(System.Convert.ToSingle(internalArea));
        }
    }
}
