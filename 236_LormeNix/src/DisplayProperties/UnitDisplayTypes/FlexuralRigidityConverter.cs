using System.ComponentModel;

namespace LormeNix.DisplayProperties.UnitDisplayTypes {
  /// <summary>
  /// Turns a typed expression into a FlexuralRigidity, or returns null when the interpreted value
  /// falls outside the min/max range.
  /// </summary>
  public class FlexuralRigidityConverter : UnitsConverterBase<Foundation.Units.FlexuralRigidityMeasurementUnit> {
    protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue) {
      FlexuralRigidity measurement = null;
      // Calculate a valid value from the string
      float value = MeasurementExpressionInterpreter<LormeNix.Foundation.Units.FlexuralRigidityMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);
      // Zero tolerance, so the range check below is exactly [minValue, maxValue].
      float minMeasurementValue = 0;

      // Check the value against the allowed range
      if (value >= (minValue - minMeasurementValue) && value <= (maxValue + minMeasurementValue)) {
        // The range check above runs in internal units; only the accepted value and its limits are
        // converted afterwards.
        if (convertFromMeasurementUnit) {
          // Convert the value from InternalUnit to ExternalUnit. The values must be in ExternalUnit
          // before being passed to the CreateNewFlexuralRigidity method
          var convertedValue = ConvertToExternal(value);
          var convertedMinValue = ConvertToExternal(minValue);
          var convertedMaxValue = ConvertToExternal(maxValue);
          measurement = CreateNewFlexuralRigidity(convertedValue, convertedMinValue, convertedMaxValue, measurementUnit);
        } else {
          measurement = new FlexuralRigidity(value, minValue, maxValue);
        }
      }

      return measurement;
    }

    /// <summary>
    /// Override point for subclasses that need a different FlexuralRigidity construction for the
    /// external unit.
    /// </summary>
    protected virtual FlexuralRigidity CreateNewFlexuralRigidity(float dataValue, float dataMinValue, float dataMaxValue, LormeNix.Foundation.Units.FlexuralRigidityMeasurementUnit measurementUnit) {
      return new FlexuralRigidity(dataValue, dataMinValue, dataMaxValue, measurementUnit);
    }
  }
}
