/*
 * Checks that the name typed for the selected tracking point definition or definition group is not
 * used by another item of the same kind in the tracking points view model. Names are trimmed and
 * lowercased before comparing. Only two levels are searched: the top-level groups and their direct
 * subgroups. Any path that does not reach a unique-name success falls through to the invalid
 * result.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Foundation.UI.Validation.Rules;
using Infrastructure = LormeNix.Infrastructure;

namespace LormeNix.Admin.UI.Rules
{
    internal class TrackingDefinitionFieldUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            ConfigureTrackingPointsViewModel context = Context.DataSource as ConfigureTrackingPointsViewModel;
            if (context != null)
            {
                // For example, "  Weight " becomes "weight" and clashes with an existing "WEIGHT".
                string name = value.ToString().Trim().ToLower();
                TrackingPointDefinitionGroup selectedGroup;
                TrackingPointDefinition selectedDefinition;
                if (context.SelectedDefinition != null)
                {
                    if (context.SelectedDefinition is TrackingPointDefinition)
                    {
                        selectedDefinition = context.SelectedDefinition as TrackingPointDefinition;

                        // A definition is compared, by id, against the definitions in top-level
                        // groups and in their direct subgroups, excluding its own id.
                        if (!context.TrackingPointGroups.SelectMany(x => x.TrackingPointDefinitions)
                            .Any(x => x.Id != selectedDefinition.Id && x.Name.Trim().ToLower().Equals(name))
                            && !context.TrackingPointGroups.SelectMany(x => x.SubGroups).SelectMany(x => x.TrackingPointDefinitions)
                            .Any(x => x.Id != selectedDefinition.Id && x.Name.Trim().ToLower().Equals(name)))
                        {
                            return ValidationResult.ValidResult;
                        }
                    }
                    else if (context.SelectedDefinition is TrackingPointDefinitionGroup)
                    {
                        selectedGroup = context.SelectedDefinition as TrackingPointDefinitionGroup;

                        // A group is compared only against top-level groups and subgroups, so a
                        // group name never clashes with a definition name.
                        if (!context.TrackingPointGroups.Any(x => x.Id != selectedGroup.Id && x.Name.Trim().ToLower().Equals(name))
                            && !context.TrackingPointGroups.SelectMany(x => x.SubGroups).Any(x => x.Id != selectedGroup.Id && x.Name.Trim().ToLower().Equals(name)))
                        {
                            return ValidationResult.ValidResult;
                        }
                    }
                }
            }

            return new ValidationResult(false, Message);
        }
    }
}
