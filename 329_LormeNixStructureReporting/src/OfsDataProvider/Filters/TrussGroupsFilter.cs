/*
 * Screens trusses by their delivery and production group membership against a two-choice setting.
 * A truss that belongs to both kinds of group, or to neither, always passes. A truss in only a
 * delivery group passes only when the delivery choice is configured, and one in only a production
 * group passes only when the production choice is configured. Anything that is not an IBasicTruss
 * is rejected.
 */
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.ServiceInterfaces.Truss;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
    class TrussGroupsFilter : BaseSingleSelectionFilter
    {
        /// <summary>
        /// Static localized texts, read once when the type is first used. The two category texts
        /// serve both as the choice labels and as the values IsTrussValid compares against with
        /// exact string equality.
        /// </summary>
        private static String filterName = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_TrussGroups_Name);

        private static String groupCategoryProduction = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_TrussGroups_Production);
        private static String groupCategoryDelivery = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_TrussGroups_Delivery);

        protected override String ConfigurationName
        {
            get { return filterName; }
        }

        private List<ViewableObject> _selectableItems;
        protected override List<ViewableObject> SelectableItems
        {
            get
            {
                // Rebuilt when null or empty, with production first and delivery second, both
                // using Guid.Empty.
                if (_selectableItems == null || _selectableItems.Count == 0)
                {
                    ViewableObject production = new ViewableObject(groupCategoryProduction, Guid.Empty, null);
                    ViewableObject delivery = new ViewableObject(groupCategoryDelivery, Guid.Empty, null);

                    _selectableItems = new List<ViewableObject>();
                    _selectableItems.Add(production);
                    _selectableItems.Add(delivery);
                }

                return _selectableItems;
            }
        }

        public TrussGroupsFilter()
            : base(new Guid("F390C300-E051-48A8-AC93-9183BF297119"), filterName, DataContextType.ServiceInterfacesIBasicTruss)
        {

        }

        protected override bool ValidItem(Object applicationData, String configuredValue)
        {
            // The type test runs first, so the cast in the second operand only ever sees trusses.
            return applicationData is IBasicTruss &&
                IsTrussValid(configuredValue, (IBasicTruss)applicationData);
        }

        /// <summary>
        /// For example, a truss with only a production group passes with the production choice but
        /// fails with the delivery choice or an empty configuration. A truss with no groups passes
        /// under any value.
        /// </summary>
        private Boolean IsTrussValid(String groupName, IBasicTruss truss)
        {
            if (truss.ParentDeliveryTrussGroup != null &&
                truss.ParentProductionTrussGroup != null)
            {
                //Both Non-Null
                return true;
            }
            else if (truss.ParentDeliveryTrussGroup != null)
            {
                if (groupName == groupCategoryDelivery)
                    return true;
                else
                    return false;
            }
            else if (truss.ParentProductionTrussGroup != null)
            {
                if (groupName == groupCategoryProduction)
                    return true;
                else
                    return false;
            }
            else
            {
                //Both Null
                return true;
            }
        }
    }
}
