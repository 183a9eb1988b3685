using System;
using System.Collections.Generic;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The material list report's settings and the tables the material list hands to a report, which
// no part holds: written from the material report queries' calls (part 186).
namespace Daldaren.DisplayProperties
{
    /// <summary>
    /// A material list report's settings (a library report's properties): its title, the pricing
    /// and charge columns it shows, whether it consolidates, and its inclusion tables.
    /// </summary>
    [Serializable]
    public class MaterialReportProperties : MaterialListPropertiesBase, IMaterialInclusionProperties
    {
        public string ReportTitle { get; set; }

        public bool ShowTaxes { get; set; }

        public bool ShowAdditionalCharges { get; set; }

        /// <summary>
        /// How unit prices are shown; null hides the unit price column.
        /// </summary>
        public CostingType? ShowUnitPricing { get; set; }

        /// <summary>
        /// How total prices are shown; null hides the price column.
        /// </summary>
        public CostingType? ShowTotalPricing { get; set; }

        public bool Consolidate { get; set; }

        public List<MaterialInclusionTable> InclusionTables { get; } = new List<MaterialInclusionTable>();

        /// <summary>
        /// The report's own tables: one inclusion table per material type it lists.
        /// </summary>
        public ReportTableCollection GetReportData()
        {
            ReportTableCollection tables = new ReportTableCollection();
            tables.AddRange(InclusionTables);
            return tables;
        }
    }

    /// <summary>
    /// Which materials of one material type a report includes, and the category it lists them under.
    /// </summary>
    [Serializable]
    public class MaterialInclusionTable : IReportTable
    {
        public MaterialEntityType TypeID { get; set; }

        public string Category { get; set; }

        public bool IncludeDimensionLumber { get; set; }

        public bool IncludeEWP { get; set; }

        public bool IncludeUDM { get; set; }

        public bool IncludeSteel { get; set; }
    }

    /// <summary>
    /// One costed material line of a material list: a product of a material type on a level.
    /// </summary>
    public class MaterialCostTable : IReportTable
    {
        public float ActualDepth { get; set; }
        public string Label { get; set; }
        public float Length { get; set; }
        public string Level { get; set; }
        public float MaterialCost { get; set; }
        public MaterialTypeCategory MaterialTypeID { get; set; }
        public float NominalDepth { get; set; }
        public string PartCode { get; set; }
        public int Ply { get; set; }
        public string Product { get; set; }
        public int Quantity { get; set; }
        public string SortID { get; set; }
        public object SubTypeID { get; set; }
        public float TotalCost { get; set; }
        public float TotalMaterialCost { get; set; }
        public float TotalMaterialPrice { get; set; }
        public MaterialEntityType TypeID { get; set; }
        public float UnitCost { get; set; }
        public float UnitPrice { get; set; }
    }

    /// <summary>
    /// One costed connector line of a material list.
    /// </summary>
    public class ConnectorCostTable : IReportTable
    {
        public string ConnectorManufacturer { get; set; }
        public string FaceNails { get; set; }
        public string Fasteners { get; set; }
        public string Flange { get; set; }
        public string Level { get; set; }
        public string LormenixEquivalent { get; set; }
        public float MaterialCost { get; set; }
        public string MemberNails { get; set; }
        public string PartCode { get; set; }
        public string Product { get; set; }
        public ConnectorProductType ProductType { get; set; }
        public int Quantity { get; set; }
        public string Skew { get; set; }
        public string Slope { get; set; }
        public string SortID { get; set; }
        public string SupportedMemberFasteners { get; set; }
        public string SupportingMemberFasteners { get; set; }
        public string TopNails { get; set; }
        public float TotalCost { get; set; }
        public float TotalMaterialCost { get; set; }
        public float TotalMaterialPrice { get; set; }
        public MaterialEntityType TypeID { get; set; }
        public float UnitCost { get; set; }
        public float UnitPrice { get; set; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One line of a plan view material list (a printed list on a level).
    /// </summary>
    public class PrintListsDataTable : IReportTable
    {
        public string Attachment { get; set; }
        public string BackerBlocks { get; set; }
        public string BundleAssoc { get; set; }
        public string ChordType { get; set; }
        public bool ConnectorUserDefined { get; set; }
        public string DoorSwing { get; set; }
        public string EstimateCalculation { get; set; }
        public string EstimateFormula { get; set; }
        public string EstimateMbaItem { get; set; }
        public string EstimateName { get; set; }
        public string EstimateSelection { get; set; }
        public string Face { get; set; }
        public string FaceNails { get; set; }
        public string Flange { get; set; }
        public float HeaderHeight { get; set; }
        public string HeaderLabel { get; set; }
        public string HeaderMaterial { get; set; }
        public float Height { get; set; }
        public string HoleScheduleDisplayQuantity { get; set; }
        public string HoleScheduleHeight { get; set; }
        public string HoleScheduleMemberLabel { get; set; }
        public string HoleScheduleObstruction { get; set; }
        public string HoleScheduleShape { get; set; }
        public string HoleScheduleStartDistance { get; set; }
        public string HoleScheduleTopDistance { get; set; }
        public string HoleScheduleWidth { get; set; }
        public float InternalLocation { get; set; }
        public string IsPanelLoadBearing { get; set; }
        public string KingStudQuantity { get; set; }
        public float Length { get; set; }
        public string Level { get; set; }
        public string ListName { get; set; }
        public float ListPrice { get; set; }
        public string LormenixEquivalent { get; set; }
        public string Manufacturer { get; set; }
        public bool MaterialUserDefined { get; set; }
        public string MemberNails { get; set; }
        public string OpeningLabel { get; set; }
        public float PanelHeight { get; set; }
        public string PanelLabel { get; set; }
        public float PanelLength { get; set; }
        public float PanelThickness { get; set; }
        public string PartCode { get; set; }
        public string PlotID { get; set; }
        public int Ply { get; set; }
        public float Price { get; set; }
        public string Product { get; set; }
        public int Quantity { get; set; }
        public string SheathingType { get; set; }
        public bool ShowEstimateMbaItem { get; set; }
        public string Skew { get; set; }
        public string Slope { get; set; }
        public string StudSize { get; set; }
        public string SupportedMember { get; set; }
        public string SupportingMember { get; set; }
        public string TopNails { get; set; }
        public string TrimmerQuantity { get; set; }
        public string WebStiffeners { get; set; }
        public float Width { get; set; }
    }
}
