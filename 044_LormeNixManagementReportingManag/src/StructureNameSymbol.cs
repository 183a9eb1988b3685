/*
 * Returns the structure name for the symbol "StructureName", under the structure group. Evaluate
 * corrects the selection, then fetches an EntityToken by running DataProviderBC's
 * GetStructureDetails_ByPath through the default transaction manager with the Job object type. It
 * reads the token's Name. The base lists six context types, and neither Structure nor Root is
 * among them.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Data Provider Symbol for Structure Name
    /// </summary>
    public sealed class StructureNameSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureNameSymbol"/> class.
        /// </summary>
        public StructureNameSymbol()
            : base(
            ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"),
            "StructureName",
            ResourceHelper.GetResourceString("DataContextSymbol_StructureName"),
            false,
            new List<DataContextType>() { DataContextType.HomeFacility, 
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
            // The corrected selection is passed to the lookup in place of the original.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            EntityToken entityToken = null;
            // The Job object type is requested here, as it is for the job number and structure
            // reference symbols.
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection,  LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Job);
            // A missing token keeps value empty.
            if (entityToken != null)
            {
                value = entityToken.Name;
            }
            // Returns false when the name is null, empty or whitespace only.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
