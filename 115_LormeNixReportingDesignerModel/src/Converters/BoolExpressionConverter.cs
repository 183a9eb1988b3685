using System.Windows;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Provides a convenient standard values collection for a true/false expression. Useful for placing on a property that
    /// represents a boolean expression such as 'hidden' properties.
    /// </summary> 
    class BoolExpressionConverter : ExpressionStandardListConverter
    {
        private static StandardValuesCollection _standardValues;

        static BoolExpressionConverter()
        {
            // The stored values stay "True" and "False"; only the displayed names are localized.
            _standardValues = CreateLocalizedStringStandardValues(
                new string[,] {{"True", "DesignerModel_TrueText"}, {"False", "DesignerModel_FalseText"},});
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }

    }
}
