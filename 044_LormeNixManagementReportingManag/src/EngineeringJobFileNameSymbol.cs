/*
 * Resolves the EngineeringJobFileName report symbol as the engineering job path of the current
 * selection, for six context types from delivery group to dispatch. Unlike the customer symbols,
 * it makes no transaction call. After normalizing the selection, it builds a StructurePathProvider
 * from the first selection part and reads its EngineeringJobPath.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Holds the FileName function.
    /// </summary>
    public sealed class EngineeringJobFileNameSymbol : DataContextSymbol
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineeringJobFileNameSymbol"/> class.
        /// </summary>
        public EngineeringJobFileNameSymbol()
            : base(
                "EngineeringJobFileName",
                ResourceHelper.GetResourceString("DataContextSymbol_EngineeringJobFileName"),
                false,
                new List<DataContextType>
                {
                    DataContextType.DeliveryGroup,
                    DataContextType.CutSheetElement,
                    DataContextType.CheckSheetElement,
                    DataContextType.CustomerAccount,
                    DataContextType.EngineeringJob,
                    DataContextType.Dispatch
                })
        {
        }

        #endregion

        /// <summary>
        /// Function to return FileName.
        /// </summary>
        /// <param name="currentDataSelection">Data Provider Selection.</param>
        /// <param name="value">Out Param for FileName.</param>
        /// <returns>Based on value.</returns>
        public override bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value)
        {
            // Normalization runs first, so the part taken below is the first part of the corrected
            // selection, not of the raw input.
            currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);
            value = string.Empty;

            // Only the first part is used; any further parts of a multi-part selection are
            // ignored.
            var dataSelection = currentDataSelection.FirstOrDefault();

            // An empty corrected selection yields no part, so value stays empty and false is
            // returned.
            if (dataSelection != null)
            {
                // The path is worked out from that single part alone; nothing else from the
                // selection reaches the provider.
                StructurePathProvider provider = new StructurePathProvider(dataSelection);
                value = provider.EngineeringJobPath;
            }

            // A blank path counts as not found.
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
