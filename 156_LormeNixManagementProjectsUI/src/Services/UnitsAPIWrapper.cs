using LormeNix.Foundation.Units;

namespace LormeNix.Management.Projects.UI.Services
{
    /// <summary>
    /// Converts the pricing table's measurements from the suite's internal units to the user's units.
    /// </summary>
    public interface IUnitsAPIWrapper
    {
        double ConvertAreaToExternalUnits(double internalValue);

        double ConvertNominalVolumeToExternalUnits(double internalValue);

        double ConvertLinealLengthToExternalUnits(double internalValue);
    }

    /// <summary>
    /// Converts through <see cref="UnitsAPI"/> into the default external unit of the current unit scheme for each
    /// measurement type; with no unit scheme chosen the internal value is given back.
    /// </summary>
    public class UnitsAPIWrapper : IUnitsAPIWrapper
    {
        public double ConvertAreaToExternalUnits(double internalValue) => ConvertToExternal(MeasurementType.Area, internalValue);

        public double ConvertNominalVolumeToExternalUnits(double internalValue) => ConvertToExternal(MeasurementType.Volume, internalValue);

        public double ConvertLinealLengthToExternalUnits(double internalValue) => ConvertToExternal(MeasurementType.Length, internalValue);

        private static double ConvertToExternal(MeasurementType measurementType, double internalValue)
        {
            var externalUnit = UnitsAPI.Instance.CurrentUnitScheme?.GetDefaultExternalUnit(measurementType);
            if (externalUnit == null)
            {
                return internalValue;
            }

            return UnitsAPI.Instance.GetConverter<double>(measurementType).ConvertToExternal(internalValue, externalUnit.MeasurementUnit);
        }
    }
}
