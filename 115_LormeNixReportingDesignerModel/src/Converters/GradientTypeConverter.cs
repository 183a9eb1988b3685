/*
 * Offers the gradient type choices as a string list that the static constructor builds once and
 * GetStandardValues returns unchanged, ignoring its context argument.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class GradientTypeConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        /// <summary>
        /// Shared across instances. It is set before any instance exists, because the static
        /// constructor runs first.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static GradientTypeConverter()
        {
            // Eight rows in the order shown, with None first. Each row pairs the string value with
            // a key whose last segment repeats it, so None pairs with
            // DesignerModel_GradientTypeEnum_None. A name outside these eight is not offered in
            // the list.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {{"None", "DesignerModel_GradientTypeEnum_None"}, 
                                                              {"LeftRight", "DesignerModel_GradientTypeEnum_LeftRight"}, 
                                                              {"TopBottom", "DesignerModel_GradientTypeEnum_TopBottom"}, 
                                                              {"Center", "DesignerModel_GradientTypeEnum_Center"}, 
                                                              {"DiagonalLeft", "DesignerModel_GradientTypeEnum_DiagonalLeft"}, 
                                                              {"DiagonalRight", "DesignerModel_GradientTypeEnum_DiagonalRight"}, 
                                                              {"HorizontalCenter", "DesignerModel_GradientTypeEnum_HorizontalCenter"},
															  {"VerticalCenter", "DesignerModel_GradientTypeEnum_VerticalCenter"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
