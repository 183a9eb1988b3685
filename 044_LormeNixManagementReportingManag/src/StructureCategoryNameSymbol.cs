/*
 * Supplies the report engine with the category name of a structure as a named symbol. The
 * constructor registers it in the structure group with resource-based captions and six context
 * types, omitting ItemImagePart and ItemResourcePart. Evaluate corrects the selection through
 * DataProviderManagerBC, then asks DataProviderBC, through the transaction manager, for an
 * EntityToken of the Structure business type. It returns the token's CategoryName. No state is
 * kept, so each call repeats the lookup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// Represents StructureCategoryName data context symbol.
    /// </summary>
    public sealed class StructureCategoryNameSymbol : DataContextSymbol
    {
        #region Constructor

        /// <summary>
        /// Passes the base symbol the localized structure group caption, the fixed key
        /// "StructureCategoryName", its localized caption, a false flag and six DataContextType
        /// values.
        /// </summary>
        public StructureCategoryNameSymbol()
            : base(ResourceHelper.GetResourceString("DataContextSymbolGroup_Structure"),
                   "StructureCategoryName",
                   ResourceHelper.GetResourceString("DataContextSymbol_StructureCategoryName"),
                   false,
                   new List<DataContextType>
                   {
                       DataContextType.TransactionPart,
                       DataContextType.FaceResourcePart,
                       DataContextType.FaceUsagePart,
                       DataContextType.OutputView,
                       DataContextType.ItemDefinitionPart,
                       DataContextType.ItemCellPartEmptyTrussAreaEquipmentPart
                   })
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Evaluates data context symbol.
        /// </summary>
        /// <param name="currentDataSelection">Current data selection</param>
        /// <param name="value">Returns symbol value</param>
        /// <returns>True if symbol was succesfully evaluated, otherwise false.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Only this method's parameter is rebound; the corrected selection feeds the lookup,
            // and the caller's reference stays unchanged.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

            // Set first because the out parameter must be assigned; a null token leaves it empty.
            value = string.Empty;
            // The Structure business type argument is what sets this call apart from the project
            // and order-transaction requests.
            EntityToken entityToken = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<EntityToken, DataProviderBC>(DataProviderBC.CustomFunction.GetDataContextSymbol, currentDataSelection, LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.Structure);
            if (entityToken != null)
            {
                // A null CategoryName makes value null.
                value = entityToken.CategoryName;
            }

            // A category name that is null, "" or only spaces returns false.
            return !string.IsNullOrWhiteSpace(value);
        }

        #endregion
    }
}
