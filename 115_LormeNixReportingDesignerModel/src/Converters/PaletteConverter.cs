/*
 * Offers chart palette choices as string values, each paired with a localization key, in one
 * collection that the static constructor builds and GetStandardValues returns unchanged. The names
 * fall into three groups: Custom and Default, a set prefixed Data, and a set prefixed Legacy.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    internal class PaletteConverter : ExpressionStandardListConverter
    {
        #region Private and internal variables
        /// <summary>
        /// Static and shared; nothing here writes to it after the static constructor.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        static PaletteConverter()
        {
            // Twenty rows: Custom, Default, twelve Data entries and six Legacy entries. In the
            // Data rows the value and key differ, so the key cannot be formed by adding a prefix
            // to the value. For example, the value DataBright pairs with the key
            // DesignerModel_ChartPaletteEnum_DataVisBright. The Legacy rows and the first two keep
            // the value as the key's last segment, as LegacyExcel does with
            // DesignerModel_ChartPaletteEnum_LegacyExcel.
            _standardValues = CreateLocalizedStringStandardValues(new string[,] 
                                                             {{"Custom", "DesignerModel_ChartPaletteEnum_Custom"}, 
                                                              {"Default", "DesignerModel_ChartPaletteEnum_Default"}, 
                                                              {"DataBright", "DesignerModel_ChartPaletteEnum_DataVisBright"}, 
                                                              {"DataGrayScale", "DesignerModel_ChartPaletteEnum_DataVisGrayScale"}, 
                                                              {"DataExcel", "DesignerModel_ChartPaletteEnum_DataVisExcel"}, 
                                                              {"DataLight", "DesignerModel_ChartPaletteEnum_DataVisLight"}, 
                                                              {"DataPastel", "DesignerModel_ChartPaletteEnum_DataVisPastel"}, 
                                                              {"DataEarthTones", "DesignerModel_ChartPaletteEnum_DataVisEarthTones"}, 
                                                              {"DataSemiTransparent", "DesignerModel_ChartPaletteEnum_DataVisSemiTransparent"}, 
                                                              {"DataBerry", "DesignerModel_ChartPaletteEnum_DataVisBerry"}, 
                                                              {"DataChocolate", "DesignerModel_ChartPaletteEnum_DataVisChocolate"}, 
                                                              {"DataFire", "DesignerModel_ChartPaletteEnum_DataVisFire"}, 
                                                              {"DataSeaGreen", "DesignerModel_ChartPaletteEnum_DataVisSeaGreen"}, 
                                                              {"DataBrightPastel", "DesignerModel_ChartPaletteEnum_DataVisBrightPastel"},
                                                              {"LegacyEarthTones", "DesignerModel_ChartPaletteEnum_LegacyEarthTones"}, 
                                                              {"LegacyExcel", "DesignerModel_ChartPaletteEnum_LegacyExcel"}, 
                                                              {"LegacyGrayScale", "DesignerModel_ChartPaletteEnum_LegacyGrayScale"}, 
                                                              {"LegacyLight", "DesignerModel_ChartPaletteEnum_LegacyLight"}, 
                                                              {"LegacyPastel", "DesignerModel_ChartPaletteEnum_LegacyPastel"}, 
                                                              {"LegacySemiTransparent", "DesignerModel_ChartPaletteEnum_LegacySemiTransparent"}});
        }

        #region TypeConverter overrides
        /// <summary>
        /// Returns the same collection on each call; the context is ignored.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
