/*
 * Validates an edited axis value in a matrix, reading the axis definition and the value being
 * edited from a two-item DataItem list. Date axes, the single-layer value and values not in the
 * definition pass without checks. A numeric axis needs a decimal within ±10,000,000,000 that is
 * unique by number. A string axis is limited to 255 characters. Other values must be unique
 * ignoring case. Each failure sets MessageId to the resource name of its message.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
  public class ValidateAxisValueRule : RuleBase
  {
    #region Public Methods

    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      ValidationResult result = ValidationResult.ValidResult;

      // A list without exactly two items, or with items of other types, counts as valid.
      if (DataItem is IList<object> dataItems && dataItems.Count == 2)
      {
        if (dataItems[0] is AxisDefinition axisDefinition && dataItems[1] is AxisValue axisValue && axisDefinition.DataType != AxisDataType.Date)
        {
          if (axisValue == MatricesService.SingleLayerValue || !axisDefinition.AxisValues.Contains(axisValue))
          {
            return result;
          }

          if (axisDefinition.DataType == AxisDataType.Numeric)
          {
            // The parse uses value.ToString() with the current culture, not the cultureInfo
            // argument.
            if (!decimal.TryParse(value.ToString(), out decimal newNumeric))
            {
              result = new ValidationResult(false, Resource.Matrix_AxisValueDataFormatValidationError);
              MessageId = nameof(Resource.Matrix_AxisValueDataFormatValidationError);
            }
            else if (newNumeric > _maxNumericRange || newNumeric < _minNumericRange)
            {
              result = new ValidationResult(false, Resource.Matrix_AxisValueOutOfRangeValidationError);
              MessageId = nameof(Resource.Matrix_AxisValueOutOfRangeValidationError);
            }
            else if (axisDefinition.AxisValues.Any(av => decimal.TryParse(av.Value, out decimal axisValueNumber) && axisValueNumber == newNumeric && av.Id != axisValue.Id))
            {
              result = new ValidationResult(false, Resource.Matrix_UniqueAxisValueValidationError);
              MessageId = nameof(Resource.Matrix_UniqueAxisValueValidationError);
            }
          }
          else if (axisDefinition.DataType == AxisDataType.String && value.ToString().Length > 255)
          {
            result = new ValidationResult(false, Resource.Matrix_AxisValueOutOfLengthValidationError);
            MessageId = nameof(Resource.Matrix_AxisValueOutOfLengthValidationError);
          }
          else if (axisDefinition.AxisValues.Any(av => av.Value.ToLower() == value.ToString().ToLower() && av.Id != axisValue.Id))
          {
            result = new ValidationResult(false, Resource.Matrix_UniqueAxisValueValidationError);
            MessageId = nameof(Resource.Matrix_UniqueAxisValueValidationError);
          }
        }
      }

      return result;
    }

    #endregion Public Methods

    #region Fields

    /// <summary>
    /// The bounds are inclusive, so exactly 10,000,000,000 passes.
    /// </summary>
    private readonly long _minNumericRange = -10_000_000_000;
    private readonly long _maxNumericRange = 10_000_000_000;

    #endregion Fields
  }
}
