/*
 * Describes a material costing data set to the reporting layer. GetDataSetItems lists each field's
 * name, description and display string IDs, CLR type and default value. The properties give the
 * data set's name, its one row interface IReportOnMaterialCosting, five named query parameters,
 * and the string IDs for its display name, description and category. No member keeps state, and
 * each member that returns a list builds a new one on every call. A caller that edits a returned
 * list therefore cannot change what the next caller gets. Licensing and visibility are both fixed
 * to true.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Implements IDataSetCreator purely by declaration. The class has no fields, takes no
    /// constructor arguments and reads no outside state, so instances can be created and queried in
    /// any order and any number of times. Every query gives the same answers, and no setup call is
    /// needed first.
    /// </summary>
    public class GlobalMaterialCostingDataSet : IDataSetCreator
    {
        #region IDataSetCreator implementation

        /// <summary>
        /// Returns the full field catalogue in the fixed order written below. Each DataSetField
        /// gets, in turn, the field name as a string literal, a ReportStrings.ID for its
        /// description, another for its display text, the field's CLR type and a default value. The
        /// names are plain literals that the compiler checks against nothing. Their spelling and
        /// case must be kept exactly when editing, and so must their order if any consumer depends
        /// on position.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // Amounts and measurements default to 0.0F: Length, ListPrice, Price, the tax and
            // additional charge values, the depths, and unit and total cost and price. Every Hide
            // flag defaults to true, while the RowContains flags and the four MaterialCosting_
            // unit/total flags default to false. Taxes come as four parallel slots, One to Four,
            // each with a Name string, a Value float and a HideTax flag.
            // WallFramingLengthColumnHeader is the only string whose default is not empty: it is
            // the literal "Length", not a ReportStrings.ID. typeof(Boolean) and typeof(bool) both
            // name System.Boolean, so the mixed spellings make no difference.
            return new List<DataSetField>
            {
                new DataSetField(
                    "PlotID",
                    ReportStrings.ID.materialCosting_PlotIDDescription,
                    ReportStrings.ID.materialCosting_PlotIDDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "Length",
                    ReportStrings.ID.materialCosting_LengthDescription,
                    ReportStrings.ID.materialCosting_LengthDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "Product",
                    ReportStrings.ID.materialCosting_ProductDescription,
                    ReportStrings.ID.materialCosting_ProductDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "Plies",
                    ReportStrings.ID.materialCosting_PliesDescription,
                    ReportStrings.ID.materialCosting_PliesDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "NetQty",
                    ReportStrings.ID.materialCosting_NetQtyDescription,
                    ReportStrings.ID.materialCosting_NetQtyDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "ListPrice",
                    ReportStrings.ID.materialCosting_ListPriceDescription,
                    ReportStrings.ID.materialCosting_ListPriceDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "Price",
                    ReportStrings.ID.materialCosting_PriceDescription,
                    ReportStrings.ID.materialCosting_PriceDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "TopNails",
                    ReportStrings.ID.materialCosting_TopNailsDescription,
                    ReportStrings.ID.materialCosting_TopNailsDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "FaceNails",
                    ReportStrings.ID.materialCosting_FaceNailsDescription,
                    ReportStrings.ID.materialCosting_FaceNailsDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "MemberNails",
                    ReportStrings.ID.materialCosting_MemberNailsDescription,
                    ReportStrings.ID.materialCosting_MemberNailsDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "HidePrice",
                    ReportStrings.ID.materialCosting_HidePriceDescription,
                    ReportStrings.ID.materialCosting_HidePriceDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "HideListPrice",
                    ReportStrings.ID.materialCosting_HideListPriceDescription,
                    ReportStrings.ID.materialCosting_HideListPriceDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "HideTaxes",
                    ReportStrings.ID.materialCosting_HideTaxesDescription,
                    ReportStrings.ID.materialCosting_HideTaxesDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "HideAdditionalCharges",
                    ReportStrings.ID.materialCosting_HideAdditionalChargesDescription,
                    ReportStrings.ID.materialCosting_HideAdditionalChargesDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "ReportTitle",
                    ReportStrings.ID.materialCosting_ReportTitleDescription,
                    ReportStrings.ID.materialCosting_ReportTitleDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "TypeName",
                    ReportStrings.ID.materialCosting_TypeNameDescription,
                    ReportStrings.ID.materialCosting_TypeNameDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "Category",
                    ReportStrings.ID.materialCosting_CategoryDescription,
                    ReportStrings.ID.materialCosting_CategoryDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "Level",
                    ReportStrings.ID.materialCosting_LevelDescription,
                    ReportStrings.ID.materialCosting_LevelDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "LevelSortNumber",
                    ReportStrings.ID.materialCosting_LevelSortNumberDescription,
                    ReportStrings.ID.materialCosting_LevelSortNumberDisplay,
                    typeof(string),
                    0),
                new DataSetField(
                    "CategorySortNumber",
                    ReportStrings.ID.materialCosting_CategorySortNumberDescription,
                    ReportStrings.ID.materialCosting_CategorySortNumberDisplay,
                    typeof(string),
                    0),
                new DataSetField(
                    "EntityTypeSortNumber",
                    ReportStrings.ID.materialCosting_EntityTypeSortNumberDescription,
                    ReportStrings.ID.materialCosting_EntityTypeSortNumberDisplay,
                    typeof(string),
                    0),
                new DataSetField(
                    "TaxOneName",
                    ReportStrings.ID.materialCosting_TaxOneNameDescription,
                    ReportStrings.ID.materialCosting_TaxOneNameDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "TaxOneValue",
                    ReportStrings.ID.materialCosting_TaxOneValueDescription,
                    ReportStrings.ID.materialCosting_TaxOneValueDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "TaxTwoName",
                    ReportStrings.ID.materialCosting_TaxTwoNameDescription,
                    ReportStrings.ID.materialCosting_TaxTwoNameDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "TaxTwoValue",
                    ReportStrings.ID.materialCosting_TaxTwoValueDescription,
                    ReportStrings.ID.materialCosting_TaxTwoValueDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "TaxThreeName",
                    ReportStrings.ID.materialCosting_TaxThreeNameDescription,
                    ReportStrings.ID.materialCosting_TaxThreeNameDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "TaxThreeValue",
                    ReportStrings.ID.materialCosting_TaxThreeValueDescription,
                    ReportStrings.ID.materialCosting_TaxThreeValueDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "TaxFourName",
                    ReportStrings.ID.materialCosting_TaxFourNameDescription,
                    ReportStrings.ID.materialCosting_TaxFourNameDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "TaxFourValue",
                    ReportStrings.ID.materialCosting_TaxFourValueDescription,
                    ReportStrings.ID.materialCosting_TaxFourValueDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "AdditionalChargeName",
                    ReportStrings.ID.materialCosting_AdditionalChargeNameDescription,
                    ReportStrings.ID.materialCosting_AdditionalChargeNameDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "AdditionalChargeValue",
                    ReportStrings.ID.materialCosting_AdditionalChargeValueDescription,
                    ReportStrings.ID.materialCosting_AdditionalChargeValueDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "HideTaxOne",
                    ReportStrings.ID.materialCosting_HideTaxOneDescription,
                    ReportStrings.ID.materialCosting_HideTaxOneDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "HideTaxTwo",
                    ReportStrings.ID.materialCosting_HideTaxTwoDescription,
                    ReportStrings.ID.materialCosting_HideTaxTwoDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "HideTaxThree",
                    ReportStrings.ID.materialCosting_HideTaxThreeDescription,
                    ReportStrings.ID.materialCosting_HideTaxThreeDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "HideTaxFour",
                    ReportStrings.ID.materialCosting_HideTaxFourDescription,
                    ReportStrings.ID.materialCosting_HideTaxFourDisplay,
                    typeof(Boolean),
                    true),
                new DataSetField(
                    "RowContainsTaxInfo",
                    ReportStrings.ID.materialCosting_RowContainsTaxInfoDescription,
                    ReportStrings.ID.materialCosting_RowContainsTaxInfoDisplay,
                    typeof(bool),
                    false),
                new DataSetField(
                    "RowContainsAdditionalChargeInfo",
                    ReportStrings.ID.materialCosting_RowContainsAdditionalChargeInfoDescription,
                    ReportStrings.ID.materialCosting_RowContainsAdditionalChargeInfoDisplay,
                    typeof(bool),
                    false),
                new DataSetField(
                    "HideCurrentSubtotal",
                    ReportStrings.ID.materialCosting_HideCurrentSubtotalDescription,
                    ReportStrings.ID.materialCosting_HideCurrentSubtotalDisplay,
                    typeof(bool),
                    true),
                new DataSetField(
                    "RowContainsHangerInfo",
                    ReportStrings.ID.materialCosting_RowContainsHangerInfoDescription,
                    ReportStrings.ID.materialCosting_RowContainsHangerInfoDisplay,
                    typeof(bool),
                    false),
                new DataSetField(
                    "HideHangers",
                    ReportStrings.ID.materialCosting_HideHangersDescription,
                    ReportStrings.ID.materialCosting_HideHangersDisplay,
                    typeof(bool),
                    true),
                new DataSetField(
                    "WallFramingLengthColumnHeader",
                    ReportStrings.ID.materialCosting_WallFramingLengthColumnHeaderDescription,
                    ReportStrings.ID.materialCosting_WallFramingLengthColumnHeaderDisplay,
                    typeof(string),
                    "Length"),
                new DataSetField(
                    "HideWallFramingPlyColumn",
                    ReportStrings.ID.materialCosting_HideWallFramingPlyColumnDescription,
                    ReportStrings.ID.materialCosting_HideWallFramingPlyColumnDisplay,
                    typeof(bool),
                    true),
                new DataSetField(
                    "HideWallFraming",
                    ReportStrings.ID.materialCosting_HideWallFramingDescription,
                    ReportStrings.ID.materialCosting_HideWallFramingDisplay,
                    typeof(bool),
                    true),
                new DataSetField(
                    "MaterialSortID",
                    ReportStrings.ID.materialCosting_MaterialSortIDDescription,
                    ReportStrings.ID.materialCosting_MaterialSortIDDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "SupportedMemberFasteners",
                    ReportStrings.ID.materialCosting_SupportedMemberFastenersDescription,
                    ReportStrings.ID.materialCosting_SupportedMemberFastenersDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "SupportingMemberFasteners",
                    ReportStrings.ID.materialCosting_SupportingMemberFastenersDescription,
                    ReportStrings.ID.materialCosting_SupportingMemberFastenersDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "Fasteners",
                    ReportStrings.ID.materialCosting_FastenersDescription,
                    ReportStrings.ID.materialCosting_FastenersDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "ProductType",
                    ReportStrings.ID.materialCosting_ProductTypeDescription,
                    ReportStrings.ID.materialCosting_ProductTypeDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "ActualDepth",
                    ReportStrings.ID.materialCosting_ActualDepthDescription,
                    ReportStrings.ID.materialCosting_ActualDepthDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "NominalDepth",
                    ReportStrings.ID.materialCosting_NominalDepthDescription,
                    ReportStrings.ID.materialCosting_NominalDepthDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "ConnectorManufacturer",
                    ReportStrings.ID.materialCosting_ConnectorManufacturerDescription,
                    ReportStrings.ID.materialCosting_ConnectorManufacturerDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "LormenixEquivalent",
                    ReportStrings.ID.materialCosting_LormenixEquivalentDescription,
                    ReportStrings.ID.materialCosting_LormenixEquivalentDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "Flange",
                    ReportStrings.ID.materialCosting_FlangeDescription,
                    ReportStrings.ID.materialCosting_FlangeDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "TypeID",
                    ReportStrings.ID.materialCosting_TypeIDDescription,
                    ReportStrings.ID.materialCosting_TypeIDDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "SubTypeID",
                    ReportStrings.ID.materialCosting_SubTypeIDDescription,
                    ReportStrings.ID.materialCosting_SubTypeIDDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "MaterialCosting_UnitByPrice",
                    ReportStrings.ID.materialCosting_MaterialCosting_UnitByPriceDescription,
                    ReportStrings.ID.materialCosting_MaterialCosting_UnitByPriceDisplay,
                    typeof(bool),
                    false),
                new DataSetField(
                    "MaterialCosting_UnitByCost",
                    ReportStrings.ID.materialCosting_MaterialCosting_UnitByCostDescription,
                    ReportStrings.ID.materialCosting_MaterialCosting_UnitByCostDisplay,
                    typeof(bool),
                    false),
                new DataSetField(
                    "MaterialCosting_TotalByCost",
                    ReportStrings.ID.materialCosting_MaterialCosting_TotalByCostDescription,
                    ReportStrings.ID.materialCosting_MaterialCosting_TotalByCostDisplay,
                    typeof(bool),
                    false),
                new DataSetField(
                    "MaterialCosting_TotalByPrice",
                    ReportStrings.ID.materialCosting_MaterialCosting_TotalByPriceDescription,
                    ReportStrings.ID.materialCosting_MaterialCosting_TotalByPriceDisplay,
                    typeof(bool),
                    false),
                new DataSetField(
                    "PartCode",
                    ReportStrings.ID.materialCosting_PartCodeDescription,
                    ReportStrings.ID.materialCosting_PartCodeDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "UnitCost",
                    ReportStrings.ID.materialCosting_UnitCostDescription,
                    ReportStrings.ID.materialCosting_UnitCostDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "TotalMaterialCost",
                    ReportStrings.ID.materialCosting_TotalMaterialCostDescription,
                    ReportStrings.ID.materialCosting_TotalMaterialCostDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "UnitPrice",
                    ReportStrings.ID.materialCosting_UnitPriceDescription,
                    ReportStrings.ID.materialCosting_UnitPriceDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "TotalMaterialPrice",
                    ReportStrings.ID.materialCosting_TotalMaterialPriceDescription,
                    ReportStrings.ID.materialCosting_TotalMaterialPriceDisplay,
                    typeof(float),
                    0.0F),
                new DataSetField(
                    "Skew",
                    ReportStrings.ID.materialCosting_SkewDescription,
                    ReportStrings.ID.materialCosting_SkewDisplay,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "Slope",
                    ReportStrings.ID.materialCosting_SlopeDescription,
                    ReportStrings.ID.materialCosting_SlopeDisplay,
                    typeof(string),
                    string.Empty)
            };
        }

        /// <summary>
        /// The identifying name of this data set is a constant literal, so every read returns the
        /// same "GlobalMaterialCosting". It is separate from DisplayName, which supplies a string
        /// ID for text shown to users rather than this fixed identifier.
        /// </summary>
        public String DataSetName { get { return "GlobalMaterialCosting"; } }
        /// <summary>
        /// Returns an empty list because this data set names no table-level interface, only the row
        /// interface below. A new empty list is created on each read, so adding to it has no
        /// lasting effect.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }
        /// <summary>
        /// Holds exactly one entry, typeof(IReportOnMaterialCosting), which is the interface this
        /// data set declares for its rows. The list is rebuilt on every read, like the other list
        /// properties here.
        /// </summary>
        public List<Type> RowInterfaces { get { return new List<Type> { typeof(IReportOnMaterialCosting) }; } }
        /// <summary>
        /// Declares the five parameters a query on this data set can take. Unlike DataSetField
        /// entries, each QueryParameterField is given only a name and its description and display
        /// string IDs, with no CLR type or default value.
        /// </summary>
        public List<QueryParameterField> QueryParameters
        {
            // The getter constructs the parameter list afresh each time it is accessed. Two reads
            // therefore return distinct list objects with equal contents, so callers may modify
            // what they receive.
            get
            {
                // The parameters are listed in this order: OutputSetting, MaterialListReportType,
                // OutputCostingAs, UseJobSettings and UseJobSelection. The trailing comma after
                // the last entry is valid collection-initializer syntax and adds no element.
                return new List<QueryParameterField> 
                { 
                        new QueryParameterField(
                        "OutputSetting", 
                        ReportStrings.ID.materialCosting_QueryParameter_OutputSettingDescription,
                        ReportStrings.ID.materialCosting_QueryParameter_OutputSettingDisplay),

                        new QueryParameterField(
                        "MaterialListReportType", 
                        ReportStrings.ID.materialCosting_QueryParameter_MaterialListReportTypeDescription,
                        ReportStrings.ID.materialCosting_QueryParameter_MaterialListReportTypeDisplay),

                        new QueryParameterField(
                        "OutputCostingAs", 
                        ReportStrings.ID.materialCosting_QueryParameter_OutputCostingAsDescription,
                        ReportStrings.ID.materialCosting_QueryParameter_OutputCostingAsDisplay),

                        new QueryParameterField(
                        "UseJobSettings", 
                        ReportStrings.ID.materialCosting_QueryParameter_UseJobSettingsDescription,
                        ReportStrings.ID.materialCosting_QueryParameter_UseJobSettingsDisplay),

                        new QueryParameterField(
                        "UseJobSelection", 
                        ReportStrings.ID.materialCosting_QueryParameter_UseJobSelectionDescription,
                        ReportStrings.ID.materialCosting_QueryParameter_UseJobSelectionDisplay),
                };
            }
        }
        /// <summary>
        /// Supplies the ReportStrings.ID for the user-facing name rather than the text itself.
        /// Changing the wording is therefore done where that ID is defined, not here.
        /// </summary>
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.materialCosting_DisplayName; } }
        /// <summary>
        /// Supplies the ReportStrings.ID of the data set's description, with the same split between
        /// identifier and text as DisplayName above.
        /// </summary>
        public ReportStrings.ID Description { get { return ReportStrings.ID.materialCosting_Description; } }
        /// <summary>
        /// Supplies the ReportStrings.ID of the category this data set is grouped under.
        /// </summary>
        public ReportStrings.ID Category { get { return ReportStrings.ID.materialCosting_Category; } }
        /// <summary>
        /// Always true: unlike JobEstimationDataSet, no licence flag is consulted, so this data set
        /// is available under every licence.
        /// </summary>
        public bool ValidLicensing { get { return true; } }
        /// <summary>
        /// Always true, and independent of ValidLicensing, since both are fixed constants here.
        /// </summary>
        public bool IsVisible { get { return true; } }



        #endregion IDataSetCreator implementation
    }
}
