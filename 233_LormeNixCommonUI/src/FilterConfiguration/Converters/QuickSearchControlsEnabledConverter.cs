using System;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.SoftLocking.Entity;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class QuickSearchControlsEnabledConverter : OneWayToTargetMultiValueConverter
    {
        /// <summary>
        /// Expects values in order: query helper, mode, entity lock. The second must be a Mode,
        /// otherwise every button stays enabled.
        /// </summary>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter names which button is being evaluated; unknown options fall through to
            // enabled.
            if (parameter is QuickSearchInteractionOptions && values[1] is Mode)
            {
                QuickSearchInteractionOptions option = (QuickSearchInteractionOptions)parameter;
                QueryHelper queryHelper = null;

                if (values[0] is QueryHelper)
                {
                    queryHelper = (QueryHelper)values[0];
                }

                Mode mode = (Mode)values[1];
                EntityLock entityLock = null;
                if (values[2] is EntityLock)
                {
                    entityLock = (EntityLock)values[2];
                }

                switch (option)
                {
                    case QuickSearchInteractionOptions.New:
                        //Save new button should be disabled if in create mode
                        if (mode == Mode.AddNew)
                        {
                            return false;
                        }

                        break;
                    case QuickSearchInteractionOptions.Save:
                        //Save button is disabled if query is null or if the mode is edit and the entity does not have a edit lock
                        if (queryHelper == null || (mode == Mode.Edit && entityLock != null && !entityLock.IsEditLock))
                        {
                            return false;
                        }

                        break;
                    case QuickSearchInteractionOptions.SaveAs:
                        //Save as button should be disabled if the query helper is null or in create mode
                        if (queryHelper == null || mode == Mode.AddNew)
                        {
                            return false;
                        }

                        break;
                    case QuickSearchInteractionOptions.Delete:
                        //Delete button is disabled if query is null or if the mode is create or if the mode is edit and the entity does not have a edit lock
                        if (queryHelper == null || mode == Mode.AddNew || (mode == Mode.Edit && entityLock != null && !entityLock.IsEditLock))
                        {
                            return false;
                        }

                        break;
                }
            }

            return true;
        }
    }
}
