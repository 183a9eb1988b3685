/*
 * Offers the twelve legend positions as LegendPositionEnum values, each paired with a localization
 * key, through BaseNamedValueConverter rather than the expression list base the string converters
 * use. The static constructor builds the collection once, and GetStandardValues returns that same
 * object on every call.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class LegendPositionConverter : BaseNamedValueConverter
    {
        #region Private and internal variables
        /// <summary>
        /// One collection for the whole type, which GetStandardValues only reads.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static LegendPositionConverter()
        {
            // Twelve rows, three per edge (top, left, right, bottom), each edge giving its two
            // ends and its center. The top edge runs TopLeft to TopRight, but the bottom edge is
            // listed BottomRight before BottomLeft. The rows reach the helper in exactly this
            // order.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] 
                                                             {{LegendPositionEnum.TopLeft, "DesignerModel_LegendPosition_TopLeft"},
                                                              {LegendPositionEnum.TopCenter, "DesignerModel_LegendPosition_TopCenter"},
                                                              {LegendPositionEnum.TopRight, "DesignerModel_LegendPosition_TopRight"}, 
                                                              {LegendPositionEnum.LeftTop, "DesignerModel_LegendPosition_LeftTop"}, 
                                                              {LegendPositionEnum.LeftCenter, "DesignerModel_LegendPosition_LeftCenter"}, 
                                                              {LegendPositionEnum.LeftBottom, "DesignerModel_LegendPosition_LeftBottom"}, 
                                                              {LegendPositionEnum.RightTop, "DesignerModel_LegendPosition_RightTop"}, 
                                                              {LegendPositionEnum.RightCenter, "DesignerModel_LegendPosition_RightCenter"}, 
                                                              {LegendPositionEnum.RightBottom, "DesignerModel_LegendPosition_RightBottom"}, 
                                                              {LegendPositionEnum.BottomRight, "DesignerModel_LegendPosition_BottomRight"}, 
                                                              {LegendPositionEnum.BottomCenter, "DesignerModel_LegendPosition_BottomCenter"}, 
                                                              {LegendPositionEnum.BottomLeft, "DesignerModel_LegendPosition_BottomLeft"}});

        }

        #region TypeConverter overrides
        /// <summary>
        /// The context is not consulted.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
