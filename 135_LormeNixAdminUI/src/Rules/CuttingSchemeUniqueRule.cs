/*
 * Rejects a cutting scheme file name that another cutting scheme of the facility in the overview
 * settings view model already uses. Names are trimmed and compared without regard to case.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for checking the uniqueness of Cutting Schemes.
    /// </summary>
    public class CuttingSchemeUniqueRule: RuleBase
    {
        /// <summary>
        /// Validates the specified culture.
        /// </summary>
        /// <param name="value">The Facility Cutting Scheme.</param>
        /// <param name="cultureInfo">culture info.</param>
        /// <returns>ValidationResult.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // The data source, the value and DataItem are cast directly, so any type other than
            // this view model, a string and a CuttingScheme throws InvalidCastException.
            FacilityOverviewSettingsViewModel vm = (FacilityOverviewSettingsViewModel)Context.DataSource;
            var name = ((string)value).Trim();
            var currentItem = (CuttingScheme)DataItem;
            
            // For example, " plan.dxf " clashes with an existing "PLAN.DXF". The scheme being
            // edited and schemes with a null FileName are skipped.
            if (vm.Facility.CuttingSchemes.Any(f => !ManagerBCHelper.HasSameIdentity(f, currentItem) && f.FileName != null && f.FileName.Trim().Equals(name, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                return new ValidationResult(false, Message);
            }
            return ValidationResult.ValidResult;
        }
    }
}
