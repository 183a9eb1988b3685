using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Provides a mechanism to access the common manager.
    /// </summary>
    public static class CommonModelAccess
    {
        #region Properties

        /// <summary>
        /// Gets the common model.
        /// </summary>
        /// <value>The common model.</value>
        public static ICommonModel CommonModel
        {
            get
            {
                // Registration happens on every read so the model interface is available even when
                // nothing registered an app model first.
                RegisterLocalModelIfNeeded();
                return AppModel.Instance.GetModelInterface<ICommonModel>();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Registers the common model with the configuration manager.
        /// </summary>
        public static void RegisterLocalModelIfNeeded()
        {
            if (AppModel.Instance == null)
            {
                AppModel.RegisterAppModel(new CommonModel());
            }
        }

        /// <summary>
        /// Looks for useIndparameterType value based on its unit type
        /// </summary>
        /// <param name="unitTypeId">Unit type Id</param>
        /// <returns>Return useIndparameterType value if it is found for registered unit type.</returns>
        public static string GetApplicationSelectionListValue(Guid unitTypeId)
        {
            string returnValue = string.Empty;
            ApplicationSelectionListItemManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            try
            {
                returnValue = managerBC.GetApplicationSelectionListValue(unitTypeId);
                // A null result triggers one reload of all selection list items and a second
                // lookup.
                if (returnValue == null)
                {
                    try
                    {
                        //hack to get PP4.5 to work. The teklibrary of applicationtypes does not get intialized in all cases, could be a load order issue.
                        foreach (ApplicationSelectionListCategory catitem in CommonModel.ApplicationSelectionListCategories)
                        {
                            List<ApplicationSelectionListItem> lstItems = new List<ApplicationSelectionListItem>();
                            // Every category is reloaded and the items not yet listed are
                            // appended, so repeated fallbacks add no item twice.
                            managerBC.GetByParent(catitem, lstItems);
                            foreach (ApplicationSelectionListItem newitem in lstItems)
                            {
                                if (!CommonModel.ApplicationSelectionListItems.Contains(newitem))
                                    CommonModel.ApplicationSelectionListItems.Add(newitem);
                            }
                        }
                        // Failures during the reload are swallowed, so the caller gets an empty
                        // string instead of an exception.
                        returnValue = managerBC.GetApplicationSelectionListValue(unitTypeId);
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            catch (Exception)
            {
                //hack to get PP4.5 to work. The teklibrary of applicationtypes does not get intialized in all cases, could be a load order issue.
                try
                {
                    // Same reload as the null path, taken when the first lookup throws; its own
                    // failures are also swallowed.
                    foreach (ApplicationSelectionListCategory catitem in CommonModel.ApplicationSelectionListCategories)
                    {
                        List<ApplicationSelectionListItem> lstItems = new List<ApplicationSelectionListItem>();
                        managerBC.GetByParent(catitem, lstItems);
                        foreach (ApplicationSelectionListItem newitem in lstItems)
                        {
                            if (!CommonModel.ApplicationSelectionListItems.Contains(newitem))
                                CommonModel.ApplicationSelectionListItems.Add(newitem);
                        }
                    }
                    returnValue = managerBC.GetApplicationSelectionListValue(unitTypeId);
                }
                catch (Exception)
                {
                }

            }

            // Never returns null: a value that is still missing becomes an empty string.
            return returnValue ?? string.Empty;
        }
        #endregion Methods
    }
}
