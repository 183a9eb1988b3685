/*
 * Supplies the report symbol keyed "OTAttachmentPath", which resolves an order transaction's
 * attachment path for the current selection. Evaluate corrects the selection through
 * DataProviderManagerBC. It then runs DataProviderBC's GetStructureDetails_ByPath custom function
 * through the default transaction manager, passing the OrderTransaction object type, and copies
 * AttachmentPath from the returned token. The base receives seven context types, and Structure is
 * among them.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// OrderTransaction AttachmentPath symbol
    /// </summary>
    public sealed class OrderTransactionAttachmentPathSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderTransactionAttachmentPathSymbol"/> class.
        /// </summary>
        public OrderTransactionAttachmentPathSymbol()
            : base(
            "OTAttachmentPath",
            ResourceHelper.GetResourceString("DataContextSymbol_OrderTransactionAttachmentPath"),
            true,
            new List<DataContextType>() { DataContextType.HomeFacility, 
                DataContextType.Facility, 
                DataContextType.JobTypeProperty, 
                DataContextType.PropertyFolder, 
                DataContextType.Property, 
                DataContextType.Job, 
                DataContextType.Structure })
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
            // The corrected selection replaces the parameter, so the lookup below sees the
            // corrected list rather than the caller's.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // The out value must be assigned on every path; starting it empty means a null token
            // ends in false.
            value = string.Empty;
            EntityToken entityToken = null;
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection,  LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.OrderTransaction );
            // A null token leaves value empty, so the method returns false instead of throwing.
            if (entityToken != null)
            {
                value = entityToken.AttachmentPath;
            }
            // True only when the path has a non-whitespace character; an empty or all-space path
            // returns false.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
