using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Supplier Group reference.
    /// </summary>
    public sealed class SupplierGroupReferenceSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the SupplierGroupReference class.
        /// </summary>
        public SupplierGroupReferenceSymbol() :
            base("SupplierGroupReference", ResourceHelper.GetResourceString("DataContextSymbol_SupplierGroupReference"),
            false, new List<DataContextType> { DataContextType.SupplierGroup, DataContextType.Structure, DataContextType.ProcessLot })
        {
        }

        /// <summary>
        /// Evaluates the value of the data context symbol.
        /// </summary>
        /// <param name="value">Filled with the string value of the symbol.</param>
        /// <returns>True if the symbol value is determinable, false otherwise.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Correct the selection before resolving it so the group lookup sees the adjusted
            // hierarchy.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            // Empty by default, so a failed lookup yields an empty value and false.
            value = string.Empty;

            EntityToken entityToken = null;
            // Unlike the structure site fields, this resolves at the Group level, giving the
            // supplier group token rather than the entity one.
            entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextHierarchyEntityToken, new object[] { currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Group });

            if (entityToken != null)
            {
                value = entityToken.Reference;
            }

            // Null or whitespace references count as not determinable.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
