/*
 * Offers the three TextTrimming values as list entries with localization keys, built once by the
 * static constructor and returned unchanged by GetStandardValues.
 */
using System.ComponentModel;
using System.Windows;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class TextTrimmingConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static TextTrimmingConverter()
        {
            // The enum values themselves are passed, not strings, and the key names differ from
            // them. CharacterEllipsis pairs with the ByCharacter key and WordEllipsis with the
            // ByWord key, so searching by member name will not find these keys.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,]
                                                                  {
                                                                      {TextTrimming.None, "DesignerModel_TextTrimming_None"}, 
                                                                      {TextTrimming.CharacterEllipsis, "DesignerModel_TextTrimming_ByCharacter"}, 
                                                                      {TextTrimming.WordEllipsis, "DesignerModel_TextTrimming_ByWord"}
                                                                  });
        }

        #region TypeConverter overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
