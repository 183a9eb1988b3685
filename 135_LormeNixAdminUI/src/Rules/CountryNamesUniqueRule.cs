using System.Globalization;
using System.Windows.Controls;
using LormeNix.Admin.UI.SystemConfig.GlobalSettings;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    /// <summary>
    /// Rule for checking the uniqueness of Name when adding of editing Country.
    /// </summary>
    public class CountryNamesUniqueRule : RuleBase
    {
        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>Return ValidationResult.</returns>
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            LocalizationViewModel localizationVM = Context.DataSource as LocalizationViewModel;
            // A null value throws on Trim; surrounding spaces are ignored when comparing.
            string valStr = ((string)value).Trim();
            Country country = localizationVM.SelectedCountry;

            // Empty input, no selected country or no country list passes.
            if (!string.IsNullOrEmpty(valStr) && country != null && localizationVM.Countries != null)
            {
                foreach (Country item in localizationVM.Countries)
                {
                    // The selected country itself is skipped by identity, so keeping its current
                    // name passes.
                    if (valStr.Equals(item.Name, System.StringComparison.CurrentCultureIgnoreCase) && !ManagerBCHelper.HasSameIdentity(country, item))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
