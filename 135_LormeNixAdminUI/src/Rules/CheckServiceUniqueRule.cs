using System.Globalization;
using System.Windows.Controls;
using System.Linq;
using LormeNix.Admin.UI.FacilityConfig.Products;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for checking the uniqueness Name of Service.
    /// </summary>
    public class CheckServiceUniqueRule : RuleBase
    {
        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>Return ValidationResult.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // A name clash is ignored when the matching service has the same identity as the one
            // being edited, so renaming a service to its own name passes. The comparison ignores
            // case and culture.
            if (Context.DataSource is ServiceViewModel viewModel && (ManagerBCMapper.Instance.GetManagerBC<ServiceManagerBC, Service>().GetAllItems().Cast<Service>().Any((s) => s.Name.Equals(value.ToString(), System.StringComparison.InvariantCultureIgnoreCase) && !ManagerBCHelper.HasSameIdentity(s, viewModel.Service))))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
