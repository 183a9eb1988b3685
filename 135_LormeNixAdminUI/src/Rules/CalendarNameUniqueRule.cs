/*
 * Checks that a cloned calendar's name is not already used by another cached calendar. Before
 * comparing, it writes the value being validated into the selected clone calendar, so this rule
 * changes the view model.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Rules
{
    public class CalendarNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var validationResult = ValidationResult.ValidResult;
            // The rule passes without any check when the data source is another type, or when
            // either the clone calendar or the cache is null.
            if (Context.DataSource is ConfigureCalendarViewModel viewModel && viewModel.SelectedCloneCalendar != null && viewModel.CachedCalendars != null)
            {
                // A value that is not a string becomes a null CalendarName, because of the as
                // cast.
                viewModel.SelectedCloneCalendar.CalendarName = value as string;
                foreach (LormeNix.Administration.BusinessEntities.Scheduling.Calendar cachedCalendar in viewModel.CachedCalendars)
                {
                    // The comparison uses the current culture and ignores case, so "Main" clashes
                    // with "main". The clone's own cached entry is skipped by identity.
                    if (string.Equals(cachedCalendar.CalendarName, viewModel.SelectedCloneCalendar.CalendarName, StringComparison.CurrentCultureIgnoreCase) &&
                        !ManagerBCHelper.HasSameIdentity(viewModel.SelectedCloneCalendar, cachedCalendar))
                    {
                        return new ValidationResult(false, Message);
                    }
                }
            }

            return validationResult;
        }
    }
}
