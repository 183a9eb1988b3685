/*
 * Yields the second site-address line for the symbol "StructureSiteAddressLine2", grouped under
 * the structure group string. Evaluate corrects the selection and runs DataProviderBC's
 * GetStructureDetails_ByPath through the default transaction manager for a Job-typed token. It
 * then copies SiteAddressStreet2, the field that sets it apart from the line-one symbol, which
 * reads SiteAddressStreet.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    ///  Data Provider Symbol for Structure Site Address Line2
    /// </summary>
    public sealed class StructureSiteAddressLine2Symbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureSiteAddressLine2Symbol"/> class.
        /// </summary>
        public StructureSiteAddressLine2Symbol()
            : base(
            ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"),
            "StructureSiteAddressLine2",
            ResourceHelper.GetResourceString("DataContextSymbol_StructureSiteAddressLine2"),
            false,
            new List<DataContextType>(){DataContextType.HomeFacility,
                DataContextType.Facility,
                DataContextType.JobTypeProperty,
                 DataContextType.PropertyFolder, 
                DataContextType.Property,
                DataContextType.Job })
        {
        }

        /// <summary>
        /// Evaluates with the specified current data selection.
        /// </summary>
        /// <param name="currentDataSelection">The current data selection.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override bool Evaluate(System.Collections.ObjectModel.ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // The corrected collection, not the caller's, is what the lookup receives.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            EntityToken entityToken = null;
            // The Job object type is passed here, as in the other site-address symbols.
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Job);
            // A null token leaves value as the empty string set above.
            if (entityToken != null)
            {
                value = entityToken.SiteAddressStreet2;
            }
            // An address line that is missing or holds only spaces makes the symbol report false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
