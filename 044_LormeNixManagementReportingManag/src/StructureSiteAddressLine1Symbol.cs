/*
 * Yields the first site-address line for the symbol "StructureSiteAddressLine1", under the
 * structure group string. Evaluate corrects the selection and runs DataProviderBC's
 * GetStructureDetails_ByPath through the default transaction manager with the Job object type. The
 * value is the token's SiteAddressStreet field, while the line-two symbol reads SiteAddressStreet2
 * from the same kind of token.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Data Provider Symbol for Structure Site Address Line1
    /// </summary>
    public sealed class StructureSiteAddressLine1Symbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureSiteAddressLine1Symbol"/> class.
        /// </summary>
        public StructureSiteAddressLine1Symbol()
            : base(
            ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"),
            "StructureSiteAddressLine1",
            ResourceHelper.GetResourceString("DataContextSymbol_StructureSiteAddressLine1"),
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
            // The lookup is handed the corrected selection, not the original one.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            EntityToken entityToken = null;
            // A Job-typed token is requested, the same as for the city and line-two symbols.
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Job);
            // If the lookup returns null, value stays empty.
            if (entityToken != null)
            {
                value = entityToken.SiteAddressStreet;
            }
            // Returns false for a street that is null, empty or only whitespace.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
