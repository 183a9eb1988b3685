/*
 * Offers the report regions an item may target, as TargetRegion values from the report definition
 * entities paired with localization keys. The static constructor builds the list once, and
 * GetStandardValues returns it.
 */
using System.ComponentModel;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class TargetRegionConverter : BaseNamedValueConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static TargetRegionConverter()
        {
            // Four rows: AnyRegion first, then the three concrete regions in page order (header,
            // body, footer).
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] {
                {TargetRegion.AnyRegion, "DesignerModel_TargetRegion_AnyRegion"},
                {TargetRegion.PageHeader, "DesignerModel_TargetRegion_PageHeader"},
                {TargetRegion.Body, "DesignerModel_TargetRegion_Body"},
                {TargetRegion.PageFooter, "DesignerModel_TargetRegion_PageFooter"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
