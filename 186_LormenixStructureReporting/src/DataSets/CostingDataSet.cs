/*
 * Declares the Costing report data set entirely as fixed metadata: a typed column schema with
 * defaults, the table-level and row-level interface types tied to it, seven named query
 * parameters, three localized string IDs, a visibility flag and a licensing check. Nothing here
 * reads wall, material or job data. Every list is built anew from literals when its member is
 * read, and the class has no fields, so there is no shared state and no required order of calls.
 * The only value that can change at run time is ValidLicensing, which asks SecurityChecker on each
 * read. The DataField alias below names Reporting.Utils.DataSetField, so every column entry is one
 * of those objects.
 */
using System;
using System.Collections.Generic;

using Daldaren.Security;

using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;
using DataField = LormeNix.Structure.Reporting.Utils.DataSetField;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Implements Reporting.Utils.IDataSetCreator only through read-only members and keeps no
    /// instance state. Apart from ValidLicensing, two instances created at different times return
    /// equal content, so a new instance can be made wherever a creator is needed without carrying
    /// anything over from an earlier one.
    /// </summary>
    public class CostingDataSet : Reporting.Utils.IDataSetCreator
    {
        /// <summary>
        /// Builds the column schema from scratch on every call. A caller may add, remove or reorder
        /// entries in the returned list without affecting later calls or other callers. Entries
        /// keep their written order, which is mostly grouped by name prefix: wall and material
        /// costing, sheathing and strip bracing, Loose, FastenerCosting_, MaterialInfo_, Holdown,
        /// Shear, Portal, FTAOStripBracing, StudTie, ReceptacleInfo_ and CornerFiller. Field names
        /// and string IDs are paired by hand and not derived from each other. For example,
        /// WallLevelName uses IDS_COSTING_LEVELNAME and LooseLinearFootage uses
        /// IDS_COSTING_LOOSESTUDLINEARFOOTAGE, so renaming one side leaves the other unchanged.
        /// </summary>
        public List<DataField> GetDataSetItems()
        {
            // Each entry passes, in order, the field name string, a ReportStrings.ID for its
            // label, a ReportStrings.ID for its description, the column's Type and a boxed default
            // value. Defaults follow the type: 0f for float, string.Empty for string, false for
            // bool and Guid.Empty for MaterialInfo_MaterialID. Int columns differ: NumberOfSheets,
            // LooseTotalQuantity and FastenerCosting_Quantity default to -1, while both holdown
            // ply counts and StudTieQuantity default to 0. Keep each literal of the declared type,
            // because writing 0 instead of 0f for a float column boxes an int, not a float.
            return new List<DataField>
            {
                new DataField("WallLength", ReportStrings.ID.IDS_COSTING_WALLLENGTH, ReportStrings.ID.IDS_COSTING_WALLLENGTH_DESCRIPTION, typeof(float), 0f),
                new DataField("WallUnitCost", ReportStrings.ID.IDS_COSTING_WALLUNITCOST, ReportStrings.ID.IDS_COSTING_WALLUNITCOST_DESCRIPTION, typeof(float), 0f),
                new DataField("BundleName", ReportStrings.ID.IDS_COSTING_BUNDLENAME, ReportStrings.ID.IDS_COSTING_BUNDLENAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("MaterialName", ReportStrings.ID.IDS_COSTING_MATERIALNAME, ReportStrings.ID.IDS_COSTING_MATERIALNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("MaterialActLinearFootage", ReportStrings.ID.IDS_COSTING_MATERIALACTLINEARFOOTAGE, ReportStrings.ID.IDS_COSTING_MATERIALACTLINEARFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("MaterialActBoardFootage", ReportStrings.ID.IDS_COSTING_MATERIALACTBOARDFOOTAGE, ReportStrings.ID.IDS_COSTING_MATERIALACTBOARDFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("MaterialNomLinearFootage", ReportStrings.ID.IDS_COSTING_MATERIALNOMLINEARFOOTAGE, ReportStrings.ID.IDS_COSTING_MATERIALNOMLINEARFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("MaterialNomBoardFootageActualLength", ReportStrings.ID.IDS_COSTING_MATERIALNOMBOARDFOOTAGEACTUALLENGTH, ReportStrings.ID.IDS_COSTING_MATERIALNOMBOARDFOOTAGEACTUALLENGTH_DESCRIPTION, typeof(float), 0f),
                new DataField("MaterialNomBoardFootage", ReportStrings.ID.IDS_COSTING_MATERIALNOMBOARDFOOTAGE, ReportStrings.ID.IDS_COSTING_MATERIALNOMBOARDFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("WoodWallMemMaterialCost", ReportStrings.ID.IDS_COSTING_WOODWALLMEMMATERIALCOST, ReportStrings.ID.IDS_COSTING_WOODWALLMEMMATERIALCOST_DESCRIPTION, typeof(float), 0f),
                new DataField("WallTypeName", ReportStrings.ID.IDS_COSTING_WALLTYPENAME, ReportStrings.ID.IDS_COSTING_WALLTYPENAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("JobName", ReportStrings.ID.IDS_COSTING_JOBNAME, ReportStrings.ID.IDS_COSTING_JOBNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("WallLevelName", ReportStrings.ID.IDS_COSTING_LEVELNAME, ReportStrings.ID.IDS_COSTING_LEVELNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("WallTotalCost", ReportStrings.ID.IDS_COSTING_WALLTOTALCOST, ReportStrings.ID.IDS_COSTING_WALLTOTALCOST_DESCRIPTION, typeof(float), 0f),
                new DataField("MFBaseUnit", ReportStrings.ID.IDS_COSTING_MFBASEUNIT, ReportStrings.ID.IDS_COSTING_MFBASEUNIT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("MFRefUnit", ReportStrings.ID.IDS_COSTING_MFREFUNIT, ReportStrings.ID.IDS_COSTING_MFREFUNIT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("IsMaterialSheathing", ReportStrings.ID.IDS_COSTING_ISMATERIALSHEATHING, ReportStrings.ID.IDS_COSTING_ISMATERIALSHEATHING_DESCRIPTION, typeof(bool), false),
                new DataField("SheathingBoardFootage", ReportStrings.ID.IDS_COSTING_BOARDFOOTAGE, ReportStrings.ID.IDS_COSTING_BOARDFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("SheathingArea", ReportStrings.ID.IDS_COSTING_SHEATHINGAREA, ReportStrings.ID.IDS_COSTING_SHEATHINGAREA_DESCRIPTION, typeof(float), 0f),
                new DataField("SheathingCost", ReportStrings.ID.IDS_COSTING_SHEATHINGCOST, ReportStrings.ID.IDS_COSTING_SHEATHINGCOST_DESCRIPTION, typeof(float), 0f),
                new DataField("IsMaterialWoodWallMem", ReportStrings.ID.IDS_COSTING_ISMATERIALWOODWALLMEM, ReportStrings.ID.IDS_COSTING_ISMATERIALWOODWALLMEM_DESCRIPTION, typeof(bool), false),
                new DataField("IsMaterialStripBracing", ReportStrings.ID.IDS_COSTING_ISMATERIALSTRIPBRACING, ReportStrings.ID.IDS_COSTING_ISMATERIALSTRIPBRACING_DESCRIPTION, typeof(bool), false),
                new DataField("StripCost", ReportStrings.ID.IDS_COSTING_STRIPCOST, ReportStrings.ID.IDS_COSTING_STRIPCOST_DESCRIPTION, typeof(float), 0f),
                new DataField("StripLength", ReportStrings.ID.IDS_COSTING_STRIPLENGTH, ReportStrings.ID.IDS_COSTING_STRIPLENGTH_DESCRIPTION, typeof(float), 0f),
                new DataField("WallPricingMethod", ReportStrings.ID.IDS_COSTING_WALLPRICINGMETHOD, ReportStrings.ID.IDS_COSTING_WALLPRICINGMETHOD_DESCRIPTION, typeof(string), string.Empty),
                new DataField("BundleUniqueID", ReportStrings.ID.IDS_COSTING_BUNDLEUNIQUEID, ReportStrings.ID.IDS_COSTING_BUNDLEUNIQUEID_DESCRIPTION, typeof(string), string.Empty),
                new DataField("NumberOfSheets", ReportStrings.ID.IDS_COSTING_NUMBEROFSHEETS, ReportStrings.ID.IDS_COSTING_NUMBEROFSHEETS_DESCRIPTION, typeof(int), -1),
                new DataField("LooseMaterialName", ReportStrings.ID.IDS_COSTING_LOOSEMATERIALNAME, ReportStrings.ID.IDS_COSTING_LOOSEMATERIALNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("LooseEntityName", ReportStrings.ID.IDS_COSTING_LOOSEENTITYNAME, ReportStrings.ID.IDS_COSTING_LOOSEENTITYNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("LooseTotalQuantity", ReportStrings.ID.IDS_COSTING_LOOSETOTALQUANTITY, ReportStrings.ID.IDS_COSTING_LOOSETOTALQUANTITY_DESCRIPTION, typeof(int), -1),
                new DataField("LooseStockLength", ReportStrings.ID.IDS_COSTING_LOOSESTOCKLENGTH, ReportStrings.ID.IDS_COSTING_LOOSESTOCKLENGTH_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseLinearFootage", ReportStrings.ID.IDS_COSTING_LOOSESTUDLINEARFOOTAGE, ReportStrings.ID.IDS_COSTING_LOOSESTUDLINEARFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseBoardFootage", ReportStrings.ID.IDS_COSTING_LOOSEBOARDFOOTAGE, ReportStrings.ID.IDS_COSTING_LOOSEBOARDFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("LoosePriceEach", ReportStrings.ID.IDS_COSTING_LOOSEPRICEEACH, ReportStrings.ID.IDS_COSTING_LOOSEPRICEEACH_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseUnitPrice", ReportStrings.ID.IDS_COSTING_LOOSEUNITPRICE, ReportStrings.ID.IDS_COSTING_LOOSEUNITPRICE_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseCostingMethod", ReportStrings.ID.IDS_COSTING_LOOSECOSTINGMETHOD, ReportStrings.ID.IDS_COSTING_LOOSECOSTINGMETHOD_DESCRIPTION, typeof(string), string.Empty),
                new DataField("LooseTotalCost", ReportStrings.ID.IDS_COSTING_LOOSETOTALCOST, ReportStrings.ID.IDS_COSTING_LOOSETOTALCOST_DESCRIPTION, typeof(float), 0f),
                new DataField("RowContainsLooseInfo", ReportStrings.ID.IDS_COSTING_ROWCONTAINSLOOSEINFO, ReportStrings.ID.IDS_COSTING_ROWCONTAINSLOOSEINFO_DESCRIPTION, typeof(bool), false),
                new DataField("FastenerCosting_Quantity", ReportStrings.ID.IDS_COSTING_FASTENERNAMECOUNT, ReportStrings.ID.IDS_COSTING_FASTENERNAMECOUNT_DESCRIPTION, typeof(int), -1),
                new DataField("FastenerCosting_MaterialName", ReportStrings.ID.IDS_COSTING_FASTENERCOSTINGMATERIALNAME, ReportStrings.ID.IDS_COSTING_FASTENERCOSTINGMATERIALNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("FastenerCosting_IsLooseFasteners", ReportStrings.ID.IDS_COSTING_FASTENERCOSTINGISLOOSEFASTENERS, ReportStrings.ID.IDS_COSTING_FASTENERCOSTINGISLOOSEFASTENERS_DESCRIPTION, typeof(bool), false),
                new DataField("FastenerCosting_PriceEach", ReportStrings.ID.IDS_COSTING_FASTENERCOSTINGPRICEEACH, ReportStrings.ID.IDS_COSTING_FASTENERCOSTINGPRICEEACH_DESCRIPTION, typeof(float), 0f),
                new DataField("RowContainsSheathingFastenerCostingInfo", ReportStrings.ID.IDS_COSTING_ROWCONTAINSSHEATHINGFASTENERINFO, ReportStrings.ID.IDS_COSTING_ROWCONTAINSSHEATHINGFASTENERINFO_DESCRIPTION, typeof(bool), false),
                new DataField("LooseActualLinearFootage", ReportStrings.ID.IDS_COSTING_LOOSEACTUALLINEARFOOTAGE, ReportStrings.ID.IDS_COSTING_LOOSEACTUALLINEARFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseActualBoardFootage", ReportStrings.ID.IDS_COSTING_LOOSEACTUALBOARDFOOTAGE, ReportStrings.ID.IDS_COSTING_LOOSEACTUALBOARDFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseSheathingBoardFootage", ReportStrings.ID.IDS_COSTING_LOOSESHEATHINGBOARDFOOTAGE, ReportStrings.ID.IDS_COSTING_LOOSESHEATHINGBOARDFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseSheathingSqFootage", ReportStrings.ID.IDS_COSTING_LOOSESHEATHINGSQFOOTAGE, ReportStrings.ID.IDS_COSTING_LOOSESHEATHINGSQFOOTAGE_DESCRIPTION, typeof(float), 0f),
                new DataField("LooseIsSheathing", ReportStrings.ID.IDS_COSTING_LOOSEISSHEATING, ReportStrings.ID.IDS_COSTING_LOOSEISSHEATING_DESCRIPTION, typeof(bool), false),
                new DataField("MaterialInfo_MaterialID", ReportStrings.ID.IDS_COSTING_MATERIALINFOMATERIALID, ReportStrings.ID.IDS_COSTING_MATERIALINFOMATERIALID_DESCRIPTION, typeof(Guid), Guid.Empty),
                new DataField("MaterialInfo_StockLength", ReportStrings.ID.IDS_COSTING_MATERIALINFOSTOCKLENGTH, ReportStrings.ID.IDS_COSTING_MATERIALINFOSTOCKLENGTH_DESCRIPTION, typeof(float), 0f),
                new DataField("MaterialInfo_PanelType", ReportStrings.ID.IDS_COSTING_MATERIALINFOPANELTYPE, ReportStrings.ID.IDS_COSTING_MATERIALINFOPANELTYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("MaterialInfo_ActualBoardLength", ReportStrings.ID.IDS_COSTING_MATERIALINFOACTUALBOARDLENGTH, ReportStrings.ID.IDS_COSTING_MATERIALINFOACTUALBOARDLENGTH_DESCRIPTION, typeof(float), 0f),
                new DataField("MaterialInfo_IsPrecut", ReportStrings.ID.IDS_COSTING_MATERIALINFOISPRECUT, ReportStrings.ID.IDS_COSTING_MATERIALINFOISPRECUT_DESCRIPTION, typeof(bool), false),
                new DataField("PriceEach", ReportStrings.ID.IDS_COSTING_PRICEEACH, ReportStrings.ID.IDS_COSTING_PRICEEACH_DESCRIPTION, typeof(float), 0f),
                new DataField("WallName", ReportStrings.ID.IDS_COSTING_WALLNAME, ReportStrings.ID.IDS_COSTING_WALLNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("WallGUID", ReportStrings.ID.IDS_COSTING_WALLGUID, ReportStrings.ID.IDS_COSTING_WALLGUID_DESCRIPTION, typeof(string), string.Empty),
                new DataField("OriginalMaterialName", ReportStrings.ID.IDS_COSTING_ORIGINALMATERIALNAME, ReportStrings.ID.IDS_COSTING_ORIGINALMATERIALNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("IsHoldown", ReportStrings.ID.IDS_COSTING_ISHOLDOWN, ReportStrings.ID.IDS_COSTING_ISHOLDOWN_DESCRIPTION, typeof(bool), false),
                new DataField("HoldownMaterial", ReportStrings.ID.IDS_COSTING_HOLDOWNMATERIAL, ReportStrings.ID.IDS_COSTING_HOLDOWNMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("HoldownMirrored", ReportStrings.ID.IDS_COSTING_HOLDOWNMIRRORED, ReportStrings.ID.IDS_COSTING_HOLDOWNMIRRORED_DESCRIPTION, typeof(bool), false),
                new DataField("HoldownLocation", ReportStrings.ID.IDS_COSTING_HOLDOWNLOCATION, ReportStrings.ID.IDS_COSTING_HOLDOWNLOCATION_DESCRIPTION, typeof(string), string.Empty),
                new DataField("HoldownVerticalOffset", ReportStrings.ID.IDS_COSTING_HOLDOWNVERTICALOFFSET, ReportStrings.ID.IDS_COSTING_HOLDOWNVERTICALOFFSET_DESCRIPTION, typeof(float), 0f),
                new DataField("HoldownMinimumClearance", ReportStrings.ID.IDS_COSTING_HOLDOWNMINIMUMCLEARANCE, ReportStrings.ID.IDS_COSTING_HOLDOWNMINIMUMCLEARANCE_DESCRIPTION, typeof(float), 0f),
                new DataField("HoldownPlaceAdjacentStuds", ReportStrings.ID.IDS_COSTING_HOLDOWNPLACEADJACENTSTUDS, ReportStrings.ID.IDS_COSTING_HOLDOWNPLACEADJACENTSTUDS_DESCRIPTION, typeof(bool), false),
                new DataField("HoldownAdjacentStudPlies", ReportStrings.ID.IDS_COSTING_HOLDOWNADJACENTSTUDPLIES, ReportStrings.ID.IDS_COSTING_HOLDOWNADJACENTSTUDPLIES_DESCRIPTION, typeof(int), 0),
                new DataField("HoldownAdjacentStudMaterial", ReportStrings.ID.IDS_COSTING_HOLDOWNADJACENTSTUDMATERIAL, ReportStrings.ID.IDS_COSTING_HOLDOWNADJACENTSTUDMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("HoldownPlaceOppositeStuds", ReportStrings.ID.IDS_COSTING_HOLDOWNPLACEOPPOSITESTUDS, ReportStrings.ID.IDS_COSTING_HOLDOWNPLACEOPPOSITESTUDS_DESCRIPTION, typeof(bool), false),
                new DataField("HoldownOppositeStudPlies", ReportStrings.ID.IDS_COSTING_HOLDOWNOPPOSITESTUDPLIES, ReportStrings.ID.IDS_COSTING_HOLDOWNOPPOSITESTUDPLIES_DESCRIPTION, typeof(int), 0),
                new DataField("HoldownPieceCostPrice", ReportStrings.ID.IDS_COSTING_HOLDOWNPIECECOSTPRICE, ReportStrings.ID.IDS_COSTING_HOLDOWNPIECECOSTPRICE_DESCRIPTION, typeof(float), 0f),
                new DataField("IsShearPanelMember", ReportStrings.ID.IDS_COSTING_ISSHEARPANELMEMBER, ReportStrings.ID.IDS_COSTING_ISSHEARPANELMEMBER_DESCRIPTION, typeof(bool), false),
                new DataField("ShearComponentType", ReportStrings.ID.IDS_COSTING_SHEARCOMPONENTTYPE, ReportStrings.ID.IDS_COSTING_SHEARCOMPONENTTYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ShearModel", ReportStrings.ID.IDS_COSTING_SHEARMODEL, ReportStrings.ID.IDS_COSTING_SHEARMODEL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ShearPlacementType", ReportStrings.ID.IDS_COSTING_SHEARPLACEMENTTYPE, ReportStrings.ID.IDS_COSTING_SHEARPLACEMENTTYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ShearFabricationType", ReportStrings.ID.IDS_COSTING_SHEARFABRICATIONTYPE, ReportStrings.ID.IDS_COSTING_SHEARFABRICATIONTYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ShearStrappingAttachment", ReportStrings.ID.IDS_COSTING_SHEARSTRAPPINGATTACHMENT, ReportStrings.ID.IDS_COSTING_SHEARSTRAPPINGATTACHMENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ShearStrappingMaterial", ReportStrings.ID.IDS_COSTING_SHEARSTRAPPINGMATERIAL, ReportStrings.ID.IDS_COSTING_SHEARSTRAPPINGMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ShearCavityDirection", ReportStrings.ID.IDS_COSTING_SHEARCAVITYDIRECTION, ReportStrings.ID.IDS_COSTING_SHEARCAVITYDIRECTION_DESCRIPTION, typeof(string), string.Empty),
                new DataField("IsPortalMember", ReportStrings.ID.IDS_COSTING_ISPORTALMEMBER, ReportStrings.ID.IDS_COSTING_ISPORTALMEMBER_DESCRIPTION, typeof(bool), false),
                new DataField("PortalFabricationType", ReportStrings.ID.IDS_COSTING_PORTALFABRICATIONTYPE, ReportStrings.ID.IDS_COSTING_PORTALFABRICATIONTYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalWallSide", ReportStrings.ID.IDS_COSTING_PORTALWALLSIDE, ReportStrings.ID.IDS_COSTING_PORTALWALLSIDE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftComponent", ReportStrings.ID.IDS_COSTING_PORTALLEFTCOMPONENT, ReportStrings.ID.IDS_COSTING_PORTALLEFTCOMPONENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftComponentPlacementType", ReportStrings.ID.IDS_COSTING_PORTALLEFTCOMPONENTPLACEMENTTYPE, ReportStrings.ID.IDS_COSTING_PORTALLEFTCOMPONENTPLACEMENTTYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftPanelModel", ReportStrings.ID.IDS_COSTING_PORTALLEFTPANELMODEL, ReportStrings.ID.IDS_COSTING_PORTALLEFTPANELMODEL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftPanelStrappingAttachment", ReportStrings.ID.IDS_COSTING_PORTALLEFTPANELSTRAPPINGATTACHMENT, ReportStrings.ID.IDS_COSTING_PORTALLEFTPANELSTRAPPINGATTACHMENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftPanelStrappingMaterial", ReportStrings.ID.IDS_COSTING_PORTALLEFTPANELSTRAPPINGMATERIAL, ReportStrings.ID.IDS_COSTING_PORTALLEFTPANELSTRAPPINGMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftPostModel", ReportStrings.ID.IDS_COSTING_PORTALLEFTPOSTMODEL, ReportStrings.ID.IDS_COSTING_PORTALLEFTPOSTMODEL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftPostPlies", ReportStrings.ID.IDS_COSTING_PORTALLEFTPOSTPLIES, ReportStrings.ID.IDS_COSTING_PORTALLEFTPOSTPLIES_DESCRIPTION, typeof(float), 0f),
                new DataField("PortalLeftBeamPocketTemplateName", ReportStrings.ID.IDS_COSTING_PORTALLEFTBEAMPOCKETTEMPLATENAME, ReportStrings.ID.IDS_COSTING_PORTALLEFTBEAMPOCKETTEMPLATENAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalLeftBeamPocketSupportTemplateName", ReportStrings.ID.IDS_COSTING_PORTALLEFTBEAMPOCKETSUPPORTTEMPLATENAME, ReportStrings.ID.IDS_COSTING_PORTALLEFTBEAMPOCKETSUPPORTTEMPLATENAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightComponent", ReportStrings.ID.IDS_COSTING_PORTALRIGHTCOMPONENT, ReportStrings.ID.IDS_COSTING_PORTALRIGHTCOMPONENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightComponentPlacementType", ReportStrings.ID.IDS_COSTING_PORTALRIGHTCOMPONENTPLACEMENTTYPE, ReportStrings.ID.IDS_COSTING_PORTALRIGHTCOMPONENTPLACEMENTTYPE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightPanelModel", ReportStrings.ID.IDS_COSTING_PORTALRIGHTPANELMODEL, ReportStrings.ID.IDS_COSTING_PORTALRIGHTPANELMODEL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightPanelStrappingAttachment", ReportStrings.ID.IDS_COSTING_PORTALRIGHTPANELSTRAPPINGATTACHMENT, ReportStrings.ID.IDS_COSTING_PORTALRIGHTPANELSTRAPPINGATTACHMENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightPanelStrappingMaterial", ReportStrings.ID.IDS_COSTING_PORTALRIGHTPANELSTRAPPINGMATERIAL, ReportStrings.ID.IDS_COSTING_PORTALRIGHTPANELSTRAPPINGMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightPostModel", ReportStrings.ID.IDS_COSTING_PORTALRIGHTPOSTMODEL, ReportStrings.ID.IDS_COSTING_PORTALRIGHTPOSTMODEL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightPostPlies", ReportStrings.ID.IDS_COSTING_PORTALRIGHTPOSTPLIES, ReportStrings.ID.IDS_COSTING_PORTALRIGHTPOSTPLIES_DESCRIPTION, typeof(float), 0f),
                new DataField("PortalRightBeamPocketTemplateName", ReportStrings.ID.IDS_COSTING_PORTALRIGHTBEAMPOCKETTEMPLATENAME, ReportStrings.ID.IDS_COSTING_PORTALRIGHTBEAMPOCKETTEMPLATENAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalRightBeamPocketSupportTemplateName", ReportStrings.ID.IDS_COSTING_PORTALRIGHTBEAMPOCKETSUPPORTTEMPLATENAME, ReportStrings.ID.IDS_COSTING_PORTALRIGHTBEAMPOCKETSUPPORTTEMPLATENAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalHeaderMaterial", ReportStrings.ID.IDS_COSTING_PORTALHEADERMATERIAL, ReportStrings.ID.IDS_COSTING_PORTALHEADERMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("PortalHeaderMaterialPly", ReportStrings.ID.IDS_COSTING_PORTALHEADERMATERIALPLY, ReportStrings.ID.IDS_COSTING_PORTALHEADERMATERIALPLY_DESCRIPTION, typeof(float), 0f),
                new DataField("PortalHeaderHeight", ReportStrings.ID.IDS_COSTING_PORTALHEADERHEIGHT, ReportStrings.ID.IDS_COSTING_PORTALHEADERHEIGHT_DESCRIPTION, typeof(float), 0f),
                new DataField("PortalLabel", ReportStrings.ID.IDS_COSTING_PORTALLABEL, ReportStrings.ID.IDS_COSTING_PORTALLABEL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("FTAOStripBracingReferenceSide", ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGREFERENCESIDE, ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGREFERENCESIDE, typeof(string), string.Empty),
                new DataField("FTAOStripBracingAttachment", ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGATTACHMENT, ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGATTACHMENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("FTAOStripBracingMaterial", ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGMATERIAL, ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("FTAOStripBracingAppliedAgainst", ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGAPPLIEDAGAINST, ReportStrings.ID.IDS_COSTING_FTAOSTRIPBRACINGAPPLIEDAGAINST_DESCRIPTION, typeof(string), string.Empty),
                new DataField("IsStudTie", ReportStrings.ID.IDS_COSTING_ISSTUDTIE, ReportStrings.ID.IDS_COSTING_ISSTUDTIE_DESCRIPTION, typeof(bool), false),
                new DataField("StudTieGenerateAutomatic", ReportStrings.ID.IDS_COSTING_STUDTIEGENERATEAUTOMATIC, ReportStrings.ID.IDS_COSTING_STUDTIEGENERATEAUTOMATIC_DESCRIPTION, typeof(string), string.Empty),
                new DataField("StudTieSpacing", ReportStrings.ID.IDS_COSTING_STUDTIESPACING, ReportStrings.ID.IDS_COSTING_STUDTIESPACING_DESCRIPTION, typeof(float), 0f),
                new DataField("StudTieMaterial", ReportStrings.ID.IDS_COSTING_STUDTIEMATERIAL, ReportStrings.ID.IDS_COSTING_STUDTIEMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("StudTieQuantity", ReportStrings.ID.IDS_COSTING_STUDTIEQUANTITY, ReportStrings.ID.IDS_COSTING_STUDTIEQUANTITY_DESCRIPTION, typeof(int), 0),
                new DataField("StudTieAttachment", ReportStrings.ID.IDS_COSTING_STUDTIEATTACHMENT, ReportStrings.ID.IDS_COSTING_STUDTIEATTACHMENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("StudTieElevationLocation", ReportStrings.ID.IDS_COSTING_STUDTIEELEVATIONLOCATION, ReportStrings.ID.IDS_COSTING_STUDTIEELEVATIONLOCATION_DESCRIPTION, typeof(string), string.Empty),
                new DataField("StudTiePieceCostPrice", ReportStrings.ID.IDS_COSTING_STUDTIEPIECECOSTPRICE, ReportStrings.ID.IDS_COSTING_STUDTIEPIECECOSTPRICE_DESCRIPTION, typeof(float), 0f),
                new DataField("ReceptacleInfo_PartCode", ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOPARTCODE, ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOPARTCODE_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ReceptacleInfo_Material", ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOMATERIAL, ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ReceptacleInfo_Attachment", ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOATTACHMENT, ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOATTACHMENT_DESCRIPTION, typeof(string), string.Empty),
                new DataField("IsReceptacle", ReportStrings.ID.IDS_COSTING_ISRECEPTACLE, ReportStrings.ID.IDS_COSTING_ISRECEPTACLE_DESCRIPTION, typeof(bool), false),
                new DataField("ReceptacleInfo_PartTypeName", ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOPARTTYPENAME, ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOPARTTYPENAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ReceptacleInfo_PartTypeDisplayName", ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOPARTTYPEDISPLAYNAME, ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOPARTTYPEDISPLAYNAME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("ReceptacleInfo_ShiftToNearestMember", ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOSHIFTTONEARESTMEMBER, ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOSHIFTTONEARESTMEMBER_DESCRIPTION, typeof(bool), false),
                new DataField("ReceptacleInfo_ShiftTolerance", ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOSHIFTTOLERANCE, ReportStrings.ID.IDS_COSTING_RECEPTACLEINFOSHIFTTOLERANCE_DESCRIPTION, typeof(float), 0f),
                new DataField("CornerFillerCurrentScheme", ReportStrings.ID.IDS_COSTING_CORNERFILLERCURRENTSCHEME, ReportStrings.ID.IDS_COSTING_CORNERFILLERCURRENTSCHEME_DESCRIPTION, typeof(string), string.Empty),
                new DataField("CornerFillerMaterial", ReportStrings.ID.IDS_COSTING_CORNERFILLERMATERIAL, ReportStrings.ID.IDS_COSTING_CORNERFILLERMATERIAL_DESCRIPTION, typeof(string), string.Empty),
                new DataField("CornerFillerTopHeight", ReportStrings.ID.IDS_COSTING_CORNERFILLERTOPHEIGHT, ReportStrings.ID.IDS_COSTING_CORNERFILLERTOPHEIGHT_DESCRIPTION, typeof(float), 0f),
                new DataField("CornerFillerBottomHeight", ReportStrings.ID.IDS_COSTING_CORNERFILLERBOTTOMHEIGHT, ReportStrings.ID.IDS_COSTING_CORNERFILLERBOTTOMHEIGHT_DESCRIPTION, typeof(float), 0f),
                new DataField("CornerFillerLabel", ReportStrings.ID.IDS_COSTING_CORNERFILLERLABEL, ReportStrings.ID.IDS_COSTING_CORNERFILLERLABEL_DESCRIPTION, typeof(string), string.Empty),
            };
        }
        /// <summary>
        /// Fixed key string for the data set, kept separate from the localized DisplayName ID
        /// further down. It returns the same literal on every read, so editing it changes the
        /// identifier this creator reports for the set. The localized label stays the same unless
        /// DisplayName is edited too.
        /// </summary>
        public string DataSetName { get { return "Costing"; } }
        /// <summary>
        /// Names the two table-level interface types associated with the data set,
        /// ICreateLooseMemberRows and ICreateSheathingFastenerCostingRows. By name they line up
        /// with the Loose-prefixed columns and the FastenerCosting_ columns of GetDataSetItems,
        /// including the RowContainsLooseInfo and RowContainsSheathingFastenerCostingInfo flags.
        /// </summary>
        public List<Type> TableInterfaces
        {
            // Allocates a new two-element list on each read instead of caching one, so no two
            // callers share or can alter a common instance.
            get
            {
                // Both entries are Type objects obtained with typeof, so nothing here creates or
                // calls an implementation of either interface. The list only names the types for
                // whoever reads it.
                return new List<Type>
                {
                    typeof(ICreateLooseMemberRows),
                    typeof(ICreateSheathingFastenerCostingRows)
                };
            }
        }
        /// <summary>
        /// Names the nine row-level interface types tied to the data set. They cover loose members,
        /// sheathing fastener costing, material info, FTAO members, holdowns, stud ties and
        /// receptacles. Holdowns and stud ties each appear twice, once for info and once for
        /// pricing, matching the HoldownPieceCostPrice and StudTiePieceCostPrice columns that sit
        /// beside their descriptive fields.
        /// </summary>
        public List<Type> RowInterfaces
        {
            // As with TableInterfaces, a new list is built on every read and never stored.
            get
            {
                // These entries and the columns in GetDataSetItems are declared separately. The
                // list names no type for the shear, portal or corner-filler column groups, and
                // adding an entry here adds no column by itself. The trailing comma after the last
                // typeof is allowed by collection initializer syntax and adds no element.
                return new List<Type>
                {
                    typeof(IReportOnLooseMembersRow),
                    typeof(IReportOnSheathingFastenerCosting),
                    typeof(IReportOnMaterialInfoRow),
                    typeof(IReportOnFTAOMemberInfo),
                    typeof(IReportOnHoldownInfo),
                    typeof(IReportOnHoldownPricingInfo),
                    typeof(IReportOnStudTieInfo),
                    typeof(IReportOnStudTiePricingInfo),
                    typeof(IReportOnReceptacleInfo),
                };
            }
        }
        /// <summary>
        /// Declares the seven query parameters the data set accepts. Each has a name string plus
        /// two ReportStrings IDs for label and description. Unlike the DataField columns, no Type
        /// or default value is given here, so nothing in this class says what values a parameter
        /// takes.
        /// </summary>
        public List<Reporting.Utils.QueryParameterField> QueryParameters
        {
            // Returns a freshly built list per read, like the other list-valued properties, so
            // callers may modify it freely.
            get
            {
                // Order runs labor work types, waste factor, wall types, beams, posts, bundle
                // grouping and the output form. GroupByBundle lines up by name with the BundleName
                // and BundleUniqueID columns. OutputCostingAs uses the
                // IDS_COSTING_QUERYPARAM_OUTPUTENTITYAS IDs, so its label and description come
                // from those IDs rather than from a name-matched one. The parameter names are
                // plain strings, so renaming one here only changes this declaration.
                return new List<Reporting.Utils.QueryParameterField>
                {
                    new Reporting.Utils.QueryParameterField("IncludeLaborWorkTypes", ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDELABOR, ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDELABOR_DESCRIPTION),
                    new Reporting.Utils.QueryParameterField("IncludeWasteFactor", ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDEWASTE, ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDEWASTE_DESCRIPTION),
                    new Reporting.Utils.QueryParameterField("WallTypes", ReportStrings.ID.IDS_COSTING_QUERYPARAM_WALLTYPES, ReportStrings.ID.IDS_COSTING_QUERYPARAM_WALLTYPES),
                    new Reporting.Utils.QueryParameterField("IncludeBeams", ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDEBEAMS, ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDEBEAMS_DESCRIPTION),
                    new Reporting.Utils.QueryParameterField("IncludePosts", ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDEPOSTS, ReportStrings.ID.IDS_COSTING_QUERYPARAM_INCLUDEPOSTS_DESCRIPTION),
                    new Reporting.Utils.QueryParameterField("GroupByBundle", ReportStrings.ID.IDS_COSTING_QUERYPARAM_GROUPBYBUNDLE, ReportStrings.ID.IDS_COSTING_QUERYPARAM_GROUPBYBUNDLE_DESCRIPTION),
                    new Reporting.Utils.QueryParameterField("OutputCostingAs", ReportStrings.ID.IDS_COSTING_QUERYPARAM_OUTPUTENTITYAS, ReportStrings.ID.IDS_COSTING_QUERYPARAM_OUTPUTENTITYAS_DESCRIPTION)
                };
            }
        }
        /// <summary>
        /// Localized label for the data set, returned as a ReportStrings.ID rather than text, so
        /// turning it into a display string happens outside this class. DataSetName remains the
        /// fixed, non-localized key.
        /// </summary>
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.IDS_COSTING_DATASETDISPLAYNAME; } }
        /// <summary>
        /// Localized description ID. It is a constant enum value on every read, with no lookup or
        /// condition.
        /// </summary>
        public ReportStrings.ID Description { get { return ReportStrings.ID.IDS_COSTING_DATASETDESCRIPTION; } }
        /// <summary>
        /// Category ID for the data set. Like DisplayName and Description, it is a fixed enum value
        /// and does not depend on licensing or on any query parameter.
        /// </summary>
        public ReportStrings.ID Category { get { return ReportStrings.ID.IDS_COSTING_DATASETCATEGORY; } }
        /// <summary>
        /// Not cached: each read calls SecurityChecker.IsOptionSelected with
        /// LicenseCategory.Pricing. The value therefore follows whatever that check returns at the
        /// moment of reading and can differ between two reads of the same instance. This is the
        /// only member of the class whose result is not fixed by literals.
        /// </summary>
        public bool ValidLicensing { get { return SecurityChecker.IsOptionSelected(LicenseCategory.Pricing); } }
        /// <summary>
        /// Always returns true and consults nothing. Unlike ValidLicensing, visibility is not tied
        /// to the Pricing license option anywhere in this class.
        /// </summary>
        public bool IsVisible { get { return true; } }
    }
}
