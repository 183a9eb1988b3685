/*
 * Returns the job number for the symbol "JobNumber", listed under the structure group string.
 * Evaluate corrects the current selection and runs DataProviderBC's GetStructureDetails_ByPath
 * custom function through the default transaction manager with the Job object type. It then reads
 * JobNumber from the returned EntityToken. The structure name, reference and site-address symbols
 * make the same Job-typed call and differ only in which token field they read.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    ///  Data Provider Symbol for Structure Job Number
    /// </summary>
    public sealed class StructureJobNumberSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureJobNumberSymbol"/> class.
        /// </summary>
        public StructureJobNumberSymbol() 
            : base(
            ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"), 
            "JobNumber", 
            ResourceHelper.GetResourceString("DataContextSymbol_StructureJobNumber"), false,
            new List<DataContextType>() { DataContextType.HomeFacility, 
                DataContextType.Facility, 
                DataContextType.JobTypeProperty, 
                DataContextType.PropertyFolder, 
                DataContextType.Property, 
                DataContextType.Job})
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
            // The lookup receives the corrected selection, not the caller's original one.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            EntityToken entityToken = null;
            // Job is the object type requested here; the order-transaction symbols call the same
            // function with OrderTransaction instead.
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Job);
            // If no token comes back, value stays empty.
            if (entityToken != null)
            {
                value = entityToken.JobNumber;
            }
            // An all-whitespace job number such as " " is treated the same as a missing one.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
