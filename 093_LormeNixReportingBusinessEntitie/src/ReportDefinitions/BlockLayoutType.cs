using System.ComponentModel;
using LormeNix.Foundation.Core;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Designates how we lay out content blocks. Floating blocks are stacked in the normal
    /// order upon each other; Spanning blocks are placed next to each other like columns
    /// in a newspaper.
    /// </summary>
    public enum BlockLayoutType
    {
        /// <summary>
        /// Spanning is declared first, so it is the zero value and the default for an unset field,
        /// not Floating.
        /// </summary>
        [ResourceDescription("BlockLayout_Spanning", typeof(Resources))] Spanning,
        [ResourceDescription("BlockLayout_Floating", typeof(Resources))] Floating
    }
}
