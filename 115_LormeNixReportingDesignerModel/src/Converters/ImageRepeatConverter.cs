/*
 * Offers the four image repeat modes, Repeat, RepeatX, RepeatY and NoRepeat, as string values. The
 * static constructor builds them into one collection, and GetStandardValues returns it.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class ImageRepeatConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static ImageRepeatConverter()
        {
            // These keys use the prefix DesignerModel_ImageRepeat_ without the Enum word that most
            // sibling converters include, so they cannot be built from the sibling pattern.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {{"Repeat", "DesignerModel_ImageRepeat_Repeat"}, 
                                                              {"RepeatX", "DesignerModel_ImageRepeat_RepeatX"}, 
                                                              {"RepeatY", "DesignerModel_ImageRepeat_RepeatY"}, 
                                                              {"NoRepeat", "DesignerModel_ImageRepeat_NoRepeat"}});
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
