/*
 * Resolves the structure reference for the symbol "StructureReference", grouped under the
 * structure group string. After correcting the selection, Evaluate runs DataProviderBC's
 * GetStructureDetails_ByPath through the default transaction manager with the Job object type and
 * copies the token's Reference. The order-transaction reference symbol reads the same field but
 * requests an OrderTransaction-typed token, so the object type is the only thing that separates
 * the two.
 */
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    ///  Data Provider Symbol for Structure Reference
    /// </summary>
    public sealed class StructureReferenceSymbol : DataContextSymbol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureReferenceSymbol"/> class.
        /// </summary>
        public StructureReferenceSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"),
            "StructureReference",
            ResourceHelper.GetResourceString("DataContextSymbol_StructureReference"),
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
            // Every later step works on the corrected selection rather than the argument as passed
            // in.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;
            EntityToken entityToken = null;
            // The Job object type decides which token comes back, and Reference is read from that
            // token.
            entityToken = Infrastructure.ManagerBC.TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(Management.Reporting.DataAccess.DataProviderBC.CustomFunction.GetStructureDetails_ByPath, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Job);
            // When the lookup returns null, value keeps its empty start and the method reports
            // false.
            if (entityToken != null)
            {
                value = entityToken.Reference;
            }
            // A reference made only of spaces counts as absent, just like null or an empty string.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
