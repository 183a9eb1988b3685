using System;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Converter to run the color type property. 
    /// Note we only support RDL valid values, no RTF extensions
    /// </summary>
    class ColorConverter : ExpressionStandardListConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // A new collection is built on every call, from the shared colour list.
            return new StandardValuesCollection(DesignerUtility.StaticLists.ColorList);
        }

    }
}
