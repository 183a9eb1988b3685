/*
 * Rejects a vehicle name that matches, ignoring case, the name of another vehicle in the trip
 * builder configuration view model. Any other data source passes.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
  public class VehicleNameUniqueForTypeRule : RuleBase
  {
    #region Public Methods

    public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
    {
      ValidationResult validationResult = ValidationResult.ValidResult;
      if (Context.DataSource is TripBuilderConfigurationViewModel viewModel)
      {
        var vehicleName = value.ToString().ToUpper();

        // Comparing by Id excludes the selected vehicle itself; for example, "van 1" fails against
        // another vehicle's "VAN 1", with the rule's Message.
        if (viewModel.Vehicles.Any(v => v.Id != viewModel.SelectedVehicle.Id && v.Name.ToUpper() == vehicleName))
        {
          validationResult = new ValidationResult(false, Message);
        }
      }

      return validationResult;
    }

    #endregion Public Methods
  }
}
