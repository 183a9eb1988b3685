/*
 * Rejects a report group name that matches the name of any stored report group other than the one
 * selected in the configuration view model. Matching ignores case under the current culture. Every
 * report group is loaded from the report group manager on each call, before the input itself is
 * checked.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.SystemConfig.GlobalSettings;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class ReportGroupNamesUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ReportGroupConfigurationUCViewModel vm = Context.DataSource as ReportGroupConfigurationUCViewModel;
            string reportGroupNameTextboxInput = value as string;
            ReportGroup selectedReportGroup = vm.ReportGroup;
            var reportGroupCollection = ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>().GetAllItems().Cast<ReportGroup>().ToList();
            // An empty input, no selected group or no collection skips the comparison, and the
            // value passes.
            if (!string.IsNullOrEmpty(reportGroupNameTextboxInput) && selectedReportGroup != null && reportGroupCollection != null)
            {
                foreach (ReportGroup reportGroup in reportGroupCollection)
                {
                    // Identity, not reference, decides which stored group is the one being edited,
                    // so it never clashes with itself.
                    if (reportGroupNameTextboxInput.Equals(reportGroup.Name, StringComparison.CurrentCultureIgnoreCase) && !selectedReportGroup.HasSameIdentity(reportGroup))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
