/*
 * Declares a settable row contract for nailing-region report data on top of IDataRow, with label,
 * name, field spacing, field row count, row spacing and fastener material.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public interface IReportOnNailingRegionInfo : IDataRow
    {
        string NailingRegionLabel { set; get; }
        string NailingRegionName { set; get; }
        float NailingRegionMaxFieldSpacing { set; get; }
        /// <summary>
        /// The field row count is an integer, while both spacings are floats.
        /// </summary>
        int NailingRegionFieldRows { set; get; }
        float NailingRegionRowSpacing { set; get; }
        string NailingRegionFastenerMaterial { set; get; }
    }
}
