using System.ComponentModel;
using System.Linq;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// The image types an image or background image may give for its data.
    /// </summary>
    internal class ImageMIMETypeConverter : ExpressionStandardListConverter
    {
        private static readonly StandardValuesCollection _standardValues = new StandardValuesCollection(
            new[] { "image/bmp", "image/jpeg", "image/gif", "image/png", "image/x-png" }.Select(t => new NamedSelectFromValue(t, t)).ToArray());

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
    }
}
