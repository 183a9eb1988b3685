/*
 * Describes the report data set published as MaterialInformationMaster: the fields a report can
 * use, the query parameters it accepts, and the string identifiers for its display name,
 * description and category. GetDataSetItems builds the field list anew on every call. It tags most
 * fields with a flag built from IncludeMaterialCostingData, IncludeConnectorCostingData and
 * IncludePlanViewMaterialData, which reach this code through the static import of
 * MaterialInformationQuery below. QueryParameters declares parameters with those same three names
 * alongside four others. Nothing is cached here: the method and every list-valued property
 * allocate a new list each time, so the only state involved is whatever those imported members
 * hold.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;
using static LormeNix.Structure.Reporting.DataSets.Master_Queries.MaterialInformationQuery;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Declares no fields, so every instance behaves the same and can be created freely. Each
    /// member either computes a new list or returns a fixed value. To change which fields a report
    /// can see, edit GetDataSetItems. To change the inputs the data set declares, edit
    /// QueryParameters. Neither reads the other, so keeping their names in step is a manual task.
    /// </summary>
    public class MasterMaterialInformationDataSet : IDataSetCreator
    {
        /// <summary>
        /// Every entry passes the same leading arguments in the same order: a field name string, a
        /// CID identifier, the matching PID identifier, the CLR type, a default of that type, and
        /// true. The defaults follow the type: string.Empty for strings, false for bools,
        /// Guid.Empty for the Guid field and 0 for floats. Most entries add a seventh boolean taken
        /// from the imported flags. When adding a field, copy a neighbour of the same type so the
        /// default stays consistent with the declared type.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            // The seventh argument is evaluated while this list is built, so it reflects the
            // imported flags at the moment of the call, not when the class was loaded. For
            // example, suppose IncludeMaterialCostingData is true and the other two flags are
            // false. AdditionalChargeName gets true || false = true, and Depth gets true.
            // FaceNails, which uses only the connector flag, gets false. Attachment, which uses
            // only the plan view flag, gets false. KingStud, the one entry combining the costing
            // and plan view flags, gets true. LevelID and the HoleSchedule entries pass no seventh
            // argument at all, so their flag is left to the shorter constructor form and does not
            // depend on any imported flag.
            return new List<DataSetField>
            {
                new DataSetField("Depth", ReportStrings.ID.CID_4371_Depth, ReportStrings.ID.PID_4372_Depth, typeof(float), 0, true, IncludeMaterialCostingData),
                new DataSetField("AdditionalChargeName", ReportStrings.ID.CID_4373_AdditionalChargeName, ReportStrings.ID.PID_4374_AdditionalChargeName, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("AdditionalChargeValue", ReportStrings.ID.CID_4375_AdditionalChargeValue, ReportStrings.ID.PID_4376_AdditionalChargeValue, typeof(float), 0, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("Attachment", ReportStrings.ID.CID_4377_Attachment, ReportStrings.ID.PID_4378_Attachment, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("BackerBlocks", ReportStrings.ID.CID_4379_BackerBlocks, ReportStrings.ID.PID_4380_BackerBlocks, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("Bundle", ReportStrings.ID.CID_4381_Bundle, ReportStrings.ID.PID_4382_Bundle, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("Category", ReportStrings.ID.CID_4383_Category, ReportStrings.ID.PID_4384_Category, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("CategorySortNumber", ReportStrings.ID.CID_4385_CategorySortNumber, ReportStrings.ID.PID_4386_CategorySortNumber, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("ChordType", ReportStrings.ID.CID_4387_ChordType, ReportStrings.ID.PID_4388_ChordType, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("ConnectorManufacturer", ReportStrings.ID.CID_4389_ConnectorManufacturer, ReportStrings.ID.PID_4390_ConnectorManufacturer, typeof(string), string.Empty, true, IncludeConnectorCostingData),
                new DataSetField("ConnectorUserDefined", ReportStrings.ID.CID_4391_ConnectorUserDefined, ReportStrings.ID.PID_4392_ConnectorUserDefined, typeof(bool), false, true, IncludePlanViewMaterialData),
                new DataSetField("DoorSwing", ReportStrings.ID.CID_4393_DoorSwing, ReportStrings.ID.PID_4394_DoorSwing, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("EntityTypeSortNumber", ReportStrings.ID.CID_4395_EntityTypeSortNumber, ReportStrings.ID.PID_4396_EntityTypeSortNumber, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("EstimateCalculation", ReportStrings.ID.CID_4397_EstimateCalculation, ReportStrings.ID.PID_4398_EstimateCalculation, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("EstimateFormula", ReportStrings.ID.CID_4399_EstimateFormula, ReportStrings.ID.PID_4400_EstimateFormula, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("EstimateMBAItem", ReportStrings.ID.CID_4401_EstimateMBAItem, ReportStrings.ID.PID_4402_EstimateMBAItem, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("EstimateName", ReportStrings.ID.CID_4403_EstimateName, ReportStrings.ID.PID_4404_EstimateName, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("EstimateSelection", ReportStrings.ID.CID_4405_EstimateSelection, ReportStrings.ID.PID_4406_EstimateSelection, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("Face", ReportStrings.ID.CID_4407_Face, ReportStrings.ID.PID_4408_Face, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("FaceNails", ReportStrings.ID.CID_4409_FaceNails, ReportStrings.ID.PID_4410_FaceNails, typeof(string), string.Empty, true, IncludeConnectorCostingData),
                new DataSetField("Fasteners", ReportStrings.ID.CID_4411_Fasteners, ReportStrings.ID.PID_4412_Fasteners, typeof(string), string.Empty, true, IncludeConnectorCostingData),
                new DataSetField("Flange", ReportStrings.ID.CID_4413_Flange, ReportStrings.ID.PID_4414_Flange, typeof(string), string.Empty, true, IncludeConnectorCostingData),
                new DataSetField("Header", ReportStrings.ID.CID_4415_Header, ReportStrings.ID.PID_4416_Header, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("HeaderHeight", ReportStrings.ID.CID_4417_HeaderHeight, ReportStrings.ID.PID_4418_HeaderHeight, typeof(float), 0, true, IncludePlanViewMaterialData),
                new DataSetField("HeaderMaterial", ReportStrings.ID.CID_4419_HeaderMaterial, ReportStrings.ID.PID_4420_HeaderMaterial, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("Height", ReportStrings.ID.CID_4421_Height, ReportStrings.ID.PID_4422_Height, typeof(float), 0, true, IncludePlanViewMaterialData),
                new DataSetField("HideAdditionalCharges", ReportStrings.ID.CID_4423_HideAdditionalCharges, ReportStrings.ID.PID_4424_HideAdditionalCharges, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideCurrentSubtotal", ReportStrings.ID.CID_4425_HideCurrentSubtotal, ReportStrings.ID.PID_4426_HideCurrentSubtotal, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideHangers", ReportStrings.ID.CID_4427_HideHangers, ReportStrings.ID.PID_4428_HideHangers, typeof(bool), false, true, IncludeConnectorCostingData),
                new DataSetField("HideListPrice", ReportStrings.ID.CID_4429_HideListPrice, ReportStrings.ID.PID_4430_HideListPrice, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HidePrice", ReportStrings.ID.CID_4431_HidePrice, ReportStrings.ID.PID_4432_HidePrice, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideTaxes", ReportStrings.ID.CID_4433_HideTaxes, ReportStrings.ID.PID_4434_HideTaxes, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideTaxFour", ReportStrings.ID.CID_4435_HideTaxFour, ReportStrings.ID.PID_4436_HideTaxFour, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideTaxOne", ReportStrings.ID.CID_4437_HideTaxOne, ReportStrings.ID.PID_4438_HideTaxOne, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideTaxThree", ReportStrings.ID.CID_4439_HideTaxThree, ReportStrings.ID.PID_4440_HideTaxThree, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideTaxTwo", ReportStrings.ID.CID_4441_HideTaxTwo, ReportStrings.ID.PID_4442_HideTaxTwo, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("HideTotalPrice", ReportStrings.ID.CID_4443_HideTotalPrice, ReportStrings.ID.PID_4444_HideTotalPrice, typeof(bool), false, true, IncludePlanViewMaterialData),
                new DataSetField("HideWallFraming", ReportStrings.ID.CID_4445_HideWallFraming, ReportStrings.ID.PID_4446_HideWallFraming, typeof(bool), false, true, IncludeMaterialCostingData),
                new DataSetField("HideWallFramingPlyColumn", ReportStrings.ID.CID_4447_HideWallFramingPlyColumn, ReportStrings.ID.PID_4448_HideWallFramingPlyColumn, typeof(bool), false, true, IncludeMaterialCostingData),
                new DataSetField("KingStud", ReportStrings.ID.CID_4451_KingStud, ReportStrings.ID.PID_4452_KingStud, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludePlanViewMaterialData),
                new DataSetField("Length", ReportStrings.ID.CID_4453_Length, ReportStrings.ID.PID_4454_Length, typeof(float), 0, true, IncludeMaterialCostingData),
                new DataSetField("Level", ReportStrings.ID.CID_4455_Level, ReportStrings.ID.PID_4456_Level, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("LevelID", ReportStrings.ID.CID_4457_LevelID, ReportStrings.ID.PID_4458_LevelID, typeof(Guid), Guid.Empty, true),
                new DataSetField("LevelSortNumber", ReportStrings.ID.CID_4459_LevelSortNumber, ReportStrings.ID.PID_4460_LevelSortNumber, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("ListName", ReportStrings.ID.CID_4461_ListName, ReportStrings.ID.PID_4462_ListName, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("ListPrice", ReportStrings.ID.CID_4463_ListPriceColumnHeader, ReportStrings.ID.PID_4464_ListPriceColumnHeader, typeof(float), 0, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("LoadBearing", ReportStrings.ID.CID_4465_LoadBearing, ReportStrings.ID.PID_4466_LoadBearing, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("Location", ReportStrings.ID.CID_4467_Location, ReportStrings.ID.PID_4468_Location, typeof(float), 0, true, IncludePlanViewMaterialData),
                new DataSetField("Manufacturer", ReportStrings.ID.CID_4469_Manufacturer, ReportStrings.ID.PID_4470_Manufacturer, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("MaterialCostingTotalByCost", ReportStrings.ID.CID_4471_MaterialCostingTotalByCost, ReportStrings.ID.PID_4472_MaterialCostingTotalByCost, typeof(bool), false, true, IncludeMaterialCostingData),
                new DataSetField("MaterialCostingTotalByPrice", ReportStrings.ID.CID_4473_MaterialCostingTotalByPrice, ReportStrings.ID.PID_4474_MaterialCostingTotalByPrice, typeof(bool), false, true, IncludeMaterialCostingData),
                new DataSetField("MaterialCostingUnitByCost", ReportStrings.ID.CID_4475_MaterialCostingUnitByCost, ReportStrings.ID.PID_4476_MaterialCostingUnitByCost, typeof(bool), false, true, IncludeMaterialCostingData),
                new DataSetField("MaterialCostingUnitByPrice", ReportStrings.ID.CID_4477_MaterialCostingUnitByPrice, ReportStrings.ID.PID_4478_MaterialCostingUnitByPrice, typeof(bool), false, true, IncludeMaterialCostingData),
                new DataSetField("MaterialListSortNumber", ReportStrings.ID.CID_4479_MaterialListSortNumber, ReportStrings.ID.PID_4480_MaterialListSortNumber, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("MaterialSortID", ReportStrings.ID.CID_4481_MaterialSortID, ReportStrings.ID.PID_4482_MaterialSortID, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("MaterialUserDefined", ReportStrings.ID.CID_4483_MaterialUserDefined, ReportStrings.ID.PID_4484_MaterialUserDefined, typeof(bool), false, true, IncludePlanViewMaterialData),
                new DataSetField("MemberNails", ReportStrings.ID.CID_4485_MemberNails, ReportStrings.ID.PID_4486_MemberNails, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("NetQuantity", ReportStrings.ID.CID_4489_NetQuantity, ReportStrings.ID.PID_4490_NetQuantity, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("NominalDepth", ReportStrings.ID.CID_4491_NominalDepth, ReportStrings.ID.PID_4492_NominalDepth, typeof(float), 0, true, IncludeMaterialCostingData),
                new DataSetField("OpeningLabel", ReportStrings.ID.CID_4493_OpeningLabel, ReportStrings.ID.PID_4494_OpeningLabel, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("PanelHeight", ReportStrings.ID.CID_4495_PanelHeight, ReportStrings.ID.PID_4496_PanelHeight, typeof(float), 0, true, IncludePlanViewMaterialData),
                new DataSetField("PanelLabel", ReportStrings.ID.CID_4497_PanelLabel, ReportStrings.ID.PID_4498_PanelLabel, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("PanelLength", ReportStrings.ID.CID_4499_PanelLength, ReportStrings.ID.PID_4500_PanelLength, typeof(float), 0, true, IncludePlanViewMaterialData),
                new DataSetField("PanelThickness", ReportStrings.ID.CID_4501_PanelThickness, ReportStrings.ID.PID_4502_PanelThickness, typeof(float), 0, true, IncludePlanViewMaterialData),
                new DataSetField("PartCode", ReportStrings.ID.CID_4503_PartCode, ReportStrings.ID.PID_4504_PartCode, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("Plies", ReportStrings.ID.CID_4505_Plies, ReportStrings.ID.PID_4506_Plies, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("PlotID", ReportStrings.ID.CID_4507_PlotID, ReportStrings.ID.PID_4508_PlotID, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("Price", ReportStrings.ID.CID_4509_PriceColumnHeader, ReportStrings.ID.PID_4510_PriceColumnHeader, typeof(float), 0, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("Product", ReportStrings.ID.CID_4511_Product, ReportStrings.ID.PID_4512_Product, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("ProductType", ReportStrings.ID.CID_4513_ProductType, ReportStrings.ID.PID_4514_ProductType, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("Quantity", ReportStrings.ID.CID_4515_Quantity, ReportStrings.ID.PID_4516_Quantity, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("ReportTitle", ReportStrings.ID.CID_4517_ReportTitle, ReportStrings.ID.PID_4518_ReportTitle, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("RowContainsAdditionalChargeInfo", ReportStrings.ID.CID_4519_RowContainsAdditionalChargeInfo, ReportStrings.ID.PID_4520_RowContainsAdditionalChargeInfo, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("RowContainsHangerInfo", ReportStrings.ID.CID_4521_RowContainsHangerInfo, ReportStrings.ID.PID_4522_RowContainsHangerInfo, typeof(bool), false, true, IncludeConnectorCostingData),
                new DataSetField("RowContainsTaxInfo", ReportStrings.ID.CID_4523_RowContainsTaxInfo, ReportStrings.ID.PID_4524_RowContainsTaxInfo, typeof(bool), false, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("Sheathing", ReportStrings.ID.CID_4525_Sheathing, ReportStrings.ID.PID_4526_Sheathing, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("ShowEstimateMBAItem", ReportStrings.ID.CID_4527_ShowEstimateMBAItem, ReportStrings.ID.PID_4528_ShowEstimateMBAItem, typeof(bool), false, true, IncludePlanViewMaterialData),
                new DataSetField("Skew", ReportStrings.ID.CID_4529_Skew, ReportStrings.ID.PID_4530_Skew, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("Slope", ReportStrings.ID.CID_4531_Slope, ReportStrings.ID.PID_4532_Slope, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("StudSize", ReportStrings.ID.CID_4533_StudSize, ReportStrings.ID.PID_4534_StudSize, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("SubTypeID", ReportStrings.ID.CID_4535_SubTypeID, ReportStrings.ID.PID_4536_SubTypeID, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("SupportedMaterial", ReportStrings.ID.CID_4537_SupportedMaterial, ReportStrings.ID.PID_4538_SupportedMaterial, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("SupportedMemberFasteners", ReportStrings.ID.CID_4539_SupportedMemberFasteners, ReportStrings.ID.PID_4540_SupportedMemberFasteners, typeof(string), string.Empty, true, IncludeConnectorCostingData),
                new DataSetField("SupportingMaterial", ReportStrings.ID.CID_4541_SupportingMaterial, ReportStrings.ID.PID_4542_SupportingMaterial, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("SupportingMemberFasteners", ReportStrings.ID.CID_4543_SupportingMemberFasteners, ReportStrings.ID.PID_4544_SupportingMemberFasteners, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxFourName", ReportStrings.ID.CID_4545_TaxFourName, ReportStrings.ID.PID_4546_TaxFourName, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxFourValue", ReportStrings.ID.CID_4547_TaxFourValue, ReportStrings.ID.PID_4548_TaxFourValue, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxOneName", ReportStrings.ID.CID_4549_TaxOneName, ReportStrings.ID.PID_4550_TaxOneName, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxOneValue", ReportStrings.ID.CID_4551_TaxOneValue, ReportStrings.ID.PID_4552_TaxOneValue, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxThreeName", ReportStrings.ID.CID_4553_TaxThreeName, ReportStrings.ID.PID_4554_TaxThreeName, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxThreeValue", ReportStrings.ID.CID_4555_TaxThreeValue, ReportStrings.ID.PID_4556_TaxThreeValue, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxTwoName", ReportStrings.ID.CID_4557_TaxTwoName, ReportStrings.ID.PID_4558_TaxTwoName, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TaxTwoValue", ReportStrings.ID.CID_4559_TaxTwoValue, ReportStrings.ID.PID_4560_TaxTwoValue, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TopNails", ReportStrings.ID.CID_4561_Nails, ReportStrings.ID.PID_4562_Nails, typeof(string), string.Empty, true, IncludeMaterialCostingData || IncludeConnectorCostingData),
                new DataSetField("TotalPrice", ReportStrings.ID.CID_4563_TotalPriceColumnHeader, ReportStrings.ID.PID_4564_TotalPriceColumnHeader, typeof(float)  , 0, true, IncludePlanViewMaterialData),
                new DataSetField("Trimmers", ReportStrings.ID.CID_4565_Trimmers, ReportStrings.ID.PID_4566_Trimmers, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("TypeID", ReportStrings.ID.CID_4567_TypeID, ReportStrings.ID.PID_4568_TypeID, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("TypeName", ReportStrings.ID.CID_4569_TypeName, ReportStrings.ID.PID_4570_TypeName, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("WallFramingLengthColumnHeader", ReportStrings.ID.CID_4571_WallFramingLengthColumnHeader, ReportStrings.ID.PID_4572_WallFramingLengthColumnHeader, typeof(string), string.Empty, true, IncludeMaterialCostingData),
                new DataSetField("WebStiffeners", ReportStrings.ID.CID_4573_WebStiffeners, ReportStrings.ID.PID_4574_WebStiffeners, typeof(string), string.Empty, true, IncludePlanViewMaterialData),
                new DataSetField("Width", ReportStrings.ID.CID_4575_Width, ReportStrings.ID.PID_4576_Width, typeof(float), 0, true, IncludePlanViewMaterialData),

                new DataSetField("HoleScheduleMemberLabel", ReportStrings.ID.CID_2545_MemberLabel, ReportStrings.ID.PID_2546_MemberLabel, typeof(string), string.Empty),
                new DataSetField("HoleScheduleDisplayQuantity", ReportStrings.ID.CID_2547_Quantity, ReportStrings.ID.PID_2548_Quantity, typeof(string), string.Empty),
                new DataSetField("HoleScheduleObstruction", ReportStrings.ID.CID_2549_Obstruction, ReportStrings.ID.PID_2550_Obstruction, typeof(string), string.Empty),
                new DataSetField("HoleScheduleShape", ReportStrings.ID.CID_2551_Shape, ReportStrings.ID.PID_2552_Shape, typeof(string), string.Empty),
                new DataSetField("HoleScheduleWidth", ReportStrings.ID.CID_2553_Width, ReportStrings.ID.PID_2554_Width, typeof(string), string.Empty),
                new DataSetField("HoleScheduleHeight", ReportStrings.ID.CID_2555_Height, ReportStrings.ID.PID_2556_Height, typeof(string), string.Empty),
                new DataSetField("HoleScheduleStartDistance", ReportStrings.ID.CID_2557_StartDistance, ReportStrings.ID.PID_2558_StartDistance, typeof(string), string.Empty),
                new DataSetField("HoleScheduleTopDistance", ReportStrings.ID.CID_2559_TopDistance, ReportStrings.ID.PID_2560_TopDistance, typeof(string), string.Empty),
            };

        }

        /// <summary>
        /// Fixed name under which this data set is exposed. Any report or lookup that refers to the
        /// data set by this string stops matching it if the literal changes.
        /// </summary>
        public string DataSetName => "MaterialInformationMaster";

        /// <summary>
        /// The expression body allocates a new empty list on every read. A caller that adds types
        /// to the returned list changes only its own copy, and the next read still returns an empty
        /// list.
        /// </summary>
        public List<Type> TableInterfaces => new List<Type>();

        /// <summary>
        /// Works like TableInterfaces: a new empty list on each read. Anything added by a caller is
        /// not kept between reads.
        /// </summary>
        public List<Type> RowInterfaces => new List<Type>();

        /// <summary>
        /// Declares seven parameters. Each has a name string, a CID identifier and a second
        /// identifier, mostly the matching PID. The list is rebuilt on every read, so callers
        /// cannot change what later readers see. The last three names match the flags imported from
        /// MaterialInformationQuery that gate the fields. However, GetDataSetItems reads those
        /// imported members directly and never reads this list. Renaming an entry here therefore
        /// does not change the field flags, and changing a flag's meaning does not update this
        /// list.
        /// </summary>
        public List<QueryParameterField> QueryParameters => new List<QueryParameterField>
        {
            new QueryParameterField("OutputSetting", ReportStrings.ID.CID_5414_OutputSetting, ReportStrings.ID.PID_5415_OutputSetting),
            new QueryParameterField("MaterialListReportType", ReportStrings.ID.CID_5416_MaterialListReportType, ReportStrings.ID.PID_5417_MaterialListReportType),
            new QueryParameterField("OutputCostingAs", ReportStrings.ID.CID_5418_OutputCostingAs, ReportStrings.ID.PID_5419_OutputCostingAs),
            new QueryParameterField("UseJobSettings", ReportStrings.ID.CID_5420_UseJobSettings, ReportStrings.ID.PID_5421_UseJobSettings),
            new QueryParameterField("IncludePlanViewMaterialData", ReportStrings.ID.CID_5422_IncludePlanViewMaterialData, ReportStrings.ID.PID_5423_IncludePlanViewMaterialData),
            new QueryParameterField("IncludeMaterialCostingData", ReportStrings.ID.CID_5424_IncludeMaterialCostingData, ReportStrings.ID.PID_5425_IncludeMaterialCostingData),
            new QueryParameterField("IncludeConnectorCostingData", ReportStrings.ID.CID_5426_IncludeConnectorCostingData, ReportStrings.ID.CID_5426_IncludeConnectorCostingData),
        };

        /// <summary>
        /// Returns an identifier of type ReportStrings.ID rather than display text. Whatever shows
        /// the name has to resolve it through ReportStrings.
        /// </summary>
        public ReportStrings.ID DisplayName => ReportStrings.ID.CID_Master_4368;

        /// <summary>
        /// A ReportStrings.ID identifier for the data set's description, resolved the same way as
        /// DisplayName.
        /// </summary>
        public ReportStrings.ID Description => ReportStrings.ID.CID_Master_Material_Information_Desc_4369;

        /// <summary>
        /// A ReportStrings.ID identifier for the data set's category. It is separate from the
        /// Category data field declared in GetDataSetItems, which is a string column gated by
        /// IncludeMaterialCostingData.
        /// </summary>
        public ReportStrings.ID Category => ReportStrings.ID.CID_Master_4370;

        /// <summary>
        /// Always true. No licence check runs here, so this data set reports valid licensing in
        /// every case.
        /// </summary>
        public bool ValidLicensing => true;

        /// <summary>
        /// Always true, so this data set reports itself as visible whatever the flags or parameters
        /// are.
        /// </summary>
        public bool IsVisible => true;
    }
}
