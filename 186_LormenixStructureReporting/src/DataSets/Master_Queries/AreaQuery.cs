/*
 * Builds the "Area_Master" report table, with one row for each sheet member found under the
 * supplied parts. DoQuery first reads the job, then stores its unit converter and the costing type
 * in fields that every fill helper reads. Next it builds a per-wall list of cut-list sheet members
 * sorted by SheathingSorter, so each row can record its position within its wall. Each row is then
 * filled by the general, costing and geometric helpers, in that order, and added to the table. The
 * volume system setting is loaded on first use and cached for the rest of the query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Reporting.Utils;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Master_Panel = LormeNix.Structure.Reporting.DataSets.DataSet.AreaMasterTable;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.General.Utils;
using SystemSettings = LormeNix.Administration.BusinessEntities.SystemConfiguration.SystemSettings;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    class AreaQuery : BaseQuery
    {
        /// <summary>
        /// Assigned at the start of DoQuery and read by every Fill helper for unit conversion, so
        /// those helpers depend on DoQuery having run first.
        /// </summary>
        private Units units;
        /// <summary>
        /// Nullable costing type taken from the query Parameters; it is passed through to the
        /// board-footage and inventory-cost lookups.
        /// </summary>
        private CostingType? costType;
        /// <summary>
        /// Backing cache for VolumeSetting; it stays null until the first successful lookup.
        /// </summary>
        private SystemSettings manVolumeSystemSetting;

        public override string ReportingEngineKey
        {
            get
            {
                return "Area_Master";
            }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[] { DataContextType.MasterReportsMap };
            }
        }

        public override IReportingTable CreateTable()
        {
            return new Master_Panel();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            Master_Panel table = dataTable as Master_Panel;
            // Get the static information
            IJob job;
            string connectionString;
            IJobPortalEx portal;
            JobUtils.GetJobInfo(out portal, out job, out connectionString);
            // Stored in the field rather than a local because FillGeneralInfo, FillGeometricInfo
            // and the conversions after them all read it.
            units = job.UnitConvert;

            costType = GeneralUtils.GetCostingType(Parameters);

            // Maps each wall ID to that wall's sheet members, sorted into sheathing order; a
            // panel's index in this list becomes its SortOrder.
            Dictionary<Guid, EntityCollection> sortingLookup = new Dictionary<Guid, EntityCollection>();
            EntityCollection allWalls = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(Daldaren.Entity.IWoodWall)).Select(e => e.Item1));
            foreach (Daldaren.Entity.IWoodWall wall in allWalls)
            {
                // Dictionary.Add throws ArgumentException if the same wall ID occurs twice in
                // allWalls.
                sortingLookup.Add(wall.ID, wall.GetAllEntitiesInCutlistOfType(true, typeof(Daldaren.Entity.SheetZones.ISheetMember)));
                sortingLookup[wall.ID].Sort(new SheathingSorter());
            }

            // Panels are gathered from the parts on their own, separately from the walls, so a
            // panel's wall may or may not have an entry in sortingLookup.
            EntityCollection panels = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(ISheetMember)).Select(e => e.Item1));

            foreach (ISheetMember panel in panels)
            {
                AreaMasterRow row = new AreaMasterRow();
                FillGeneralInfo(row, panel, job);
                // Must come after FillGeneralInfo because the SquareFoot and BoardFoot cases read
                // row.Area and row.NominalBoardFootage, which FillGeneralInfo writes.
                FillCostingInfo(row, panel);
                FillGeometricInfo(row, panel);

                FacilityAccessor facilityAccessor = job.FacilityAccessor;
                // The material-list length is stored in report-internal units, so it is converted
                // back to a distance before the part code lookup.
                row.PartCode = Daldaren.SuiteHelpers.Materials.GetPartCode(panel.MaterialSelection.SelectedInventoryMaterial, facilityAccessor, ConvertUtils.ConvertReportInternalToDistance(units, panel.MaterialListEntry.length));

                // SortOrder is set only when the panel's wall is in the lookup; otherwise it keeps
                // the row's default value.
                if (sortingLookup.ContainsKey((panel.FindParent(typeof(IWoodWall)) as IWoodWall).ID))
                {
                    EntityCollection objects = sortingLookup[(panel.FindParent(typeof(IWoodWall)) as IWoodWall).ID];
                    // The loop does not stop at the first match, so if an ID appeared more than
                    // once the last index would win. For example, a panel third in its wall's
                    // sorted list gets SortOrder 2.
                    for (int i = 0; i < objects.Count; i++)
                    {
                        if (objects[i].ID.Equals(panel.ID))
                        {
                            row.SortOrder = i;
                        }
                    }
                }
                table.Add(row);
            }
        }

        private void FillGeneralInfo(AreaMasterRow row, ISheetMember sheet, IJob job)
        {
            bool memberverical;
            float width, height, length, topLeftX, topLeftY, topLeftZ;
            WallUtils.GetSheetDimensions(sheet, out width, out height, out length, out topLeftX, out topLeftY, out topLeftZ, out memberverical);
            // Area uses the cut piece's width times height from GetSheetDimensions, whereas
            // AreaOfFullMember, Height and Width describe the full sheet.
            row.Area = ConvertUtils.ConvertDistanceToReportInternal(units, width * height);
            row.AreaOfFullMember = ConvertUtils.ConvertDistanceToReportInternal(units, WallUtils.AreaOfFullSheet(sheet));
            row.Full = sheet.IsFullSheet;
            row.Height = ConvertUtils.ConvertDistanceToReportInternal(units, WallUtils.HeightOfFullSheet(sheet));
            row.ID = sheet.ID;
            row.Label = GetLabel(sheet, ((sheet.FindParent(typeof(ISheetZone)) as ISheetZone).ParentWall as IWoodWall));
            // An offset below ToleranceDistance gives layer 1 and anything larger gives layer 2;
            // SheathingSorter uses the same test, so layer numbers and sort order agree.
            row.Layer = sheet.Offset < Units.ToleranceDistance ? 1 : 2;
            row.LevelID = sheet.ContainingLevel.ID;
            row.MaterialID = sheet.SheetMaterial.ID;
            row.MaterialName = sheet.SheetMaterialName;
            row.OriginalMaterialName = GeneralUtils.GetMaterialName(sheet.MaterialSelection.SelectedInventoryMaterial);
            row.MaterialType = sheet.SheetMaterial.InventoryMaterial.MaterialType;
            row.MemberIsVertical = memberverical;
            // Guid.Empty marks a sheet that is not inside a reference unit.
            row.MFRefUnitID = sheet.ContainedInReferenceUnit ? sheet.ContainingReferenceUnit.ID : Guid.Empty;
            row.ParentID = (sheet.Parent as IEntity).ID;
            row.Thickness = ConvertUtils.ConvertDistanceToReportInternal(units, sheet.Thickness);
            row.Type = sheet.MemberType;
            row.TypeEnum = sheet.MaterialListEntry.type;
            row.TypeName = sheet.MaterialListEntry.type.ToString();
            row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, WallUtils.WidthOfFullSheet(sheet));

            InventoryCost invCost;
            // Besides the board footage, this call returns invCost through its out parameter, and
            // its StockLength feeds NominalLinearFootage.
            float nominalBoardFootage = WallUtils.GetMemberBoardFootage(sheet.GetMaterialSelection(), sheet.MaterialListEntry.length, out invCost, sheet.ContainingJob, costType);
            row.NominalBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, nominalBoardFootage);
            row.NominalLinearFootage = ConvertUtils.ConvertDistanceToReportInternal(units, invCost.StockLength);

            // Bounding-box area of SheetPolygon multiplied by quantity. A polygon spanning 4 by 8
            // with quantity 2 gives 64 before conversion.
            float sqft = (sheet.SheetPolygon.Right() - sheet.SheetPolygon.Left()) * (sheet.SheetPolygon.Top() - sheet.SheetPolygon.Bottom());
            sqft *= sheet.MaterialListEntry.quantity;
            row.SquareFootage = ConvertUtils.ConvertDistanceToReportInternal(units, sqft);

            float outVolume = 0;
            // The same volume call runs twice, differing only in its final flag: false produces
            // the nominal volume and true the actual one. Neither result goes through the unit
            // converter.
            WallUtils.CalculateActualAndNominalVolumes(sheet.GetMaterialSelection(), sheet.GetLongestLength(), sheet.FindParent(typeof(IWoodWall)) as IWoodWall, job, VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation, out outVolume, false);
            row.NominalCubicVolume = outVolume;
            WallUtils.CalculateActualAndNominalVolumes(sheet.GetMaterialSelection(), sheet.GetLongestLength(), sheet.FindParent(typeof(IWoodWall)) as IWoodWall, job, VolumeSetting.IsStockLengthUsedForActualVolumeCalculation, VolumeSetting.IsStockLengthUsedForNominalVolumeCalculation, VolumeSetting.IsRoundedNominalSizesUsedForNominalVolumeCalculation, out outVolume, true);
            row.CubicVolume = outVolume;
        }

        /// <summary>
        /// Fetched lazily. If the fetched entity is not a SystemSettings, the field stays null and
        /// the fetch is tried again on the next access.
        /// </summary>
        private SystemSettings VolumeSetting
        {
            get
            {
                if (manVolumeSystemSetting == null)
                {
                    // The Id of a newly constructed SystemSettings serves as the key for the Get
                    // call.
                    Guid dummyGuid = new SystemSettings().Id;
                    var entity = new Daldaren.Shared.ManagementGlobalSystemSettingBC().Get(dummyGuid);
                    if (entity is SystemSettings)
                    {
                        manVolumeSystemSetting = entity as SystemSettings;
                    }
                }
                return manVolumeSystemSetting;
            }
        }

        /// <summary>
        /// Chooses a per-unit rate and a piece price from the inventory cost method. Each case
        /// scales ItemCost by a power of ten and then divides the same factor back out when
        /// computing PriceEach.
        /// </summary>
        private void FillCostingInfo(AreaMasterRow row, ISheetMember sheet)
        {
            InventoryCost costing = WallUtils.GetInventoryCost(sheet.GetMaterialSelection(), sheet.ContainingJob, costType);
            switch (costing.Method)
            {
                case CostMethod.SquareFoot:
                    // With ItemCost 2 and TolInchToInternal 10, the rate is 20, and an Area of 5
                    // gives PriceEach 5 × 0.2 = 1.
                    row.PricePerCostMethod = costing.ItemCost * 100 / Units.TolInchToInternal;
                    row.PriceEach = row.Area * (row.PricePerCostMethod / 100);
                    row.PricingMethod = "/Sq.Ft";
                    break;
                case CostMethod.Each1:
                case CostMethod.Each2:
                    row.PriceEach = costing.ItemCost;
                    row.PricingMethod = "Piece";
                    break;
                case CostMethod.LinearFoot:
                    // The factor 10 cancels the same way, so PriceEach equals the longest length ×
                    // ItemCost / TolInchToInternal.
                    row.PricePerCostMethod = costing.ItemCost * 10 / Units.TolInchToInternal;
                    row.PriceEach = sheet.GetLongestLength() * (row.PricePerCostMethod / 10);
                    row.PricingMethod = "/Ln.Ft";
                    break;
                case CostMethod.LinearCubicUnit:
                    // Dividing by TolInchToInternal squared here, and once more in cubicVolume,
                    // turns internal lengths into the cost's cubic unit; the factor 1000 cancels
                    // when computing PriceEach.
                    row.PricePerCostMethod = costing.ItemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
                    float cubicVolume = sheet.MaterialSelection.SelectedInstanceMaterial.ActualDepth * sheet.MaterialSelection.SelectedInstanceMaterial.ActualWidth * sheet.GetLongestLength() / Units.TolInchToInternal;
                    row.PriceEach = cubicVolume * (row.PricePerCostMethod / 1000);
                    row.PricingMethod = "/kFt";
                    break;
                case CostMethod.BoardFoot:
                    row.PricePerCostMethod = costing.ItemCost * 1000 / (float)Math.Pow(Units.TolInchToInternal, 2);
                    // Uses the nominal board footage that FillGeneralInfo has already converted to
                    // report units.
                    row.PriceEach = row.NominalBoardFootage * (row.PricePerCostMethod / 1000);
                    row.PricingMethod = "/kBF";
                    break;
                // Unknown methods set only the label, so PricePerCostMethod and PriceEach keep
                // their defaults.
                default:
                    row.PricingMethod = "Piece";
                    break;
            }
        }

        private void FillGeometricInfo(AreaMasterRow row, ISheetMember sheet)
        {
            string overlapString;
            float overlapDistance;
            WallUtils.GetSheathingBottomLap(sheet, sheet.FindParent(typeof(IWoodWall)) as IWoodWall, out overlapString, out overlapDistance);
            row.OverlapDistance = ConvertUtils.ConvertDistanceToReportInternal(units, overlapDistance);
            row.OverlapString = overlapString;

            float left, bottom, right, top;
            // CalcBounds returns its values in left, right, bottom, top order, unlike the order of
            // the declaration above.
            sheet.ElevationViewPolygon.CalcBounds(out left, out right, out bottom, out top);
            left = ConvertUtils.ConvertDistanceToReportInternal(units, left);
            right = ConvertUtils.ConvertDistanceToReportInternal(units, right);
            bottom = ConvertUtils.ConvertDistanceToReportInternal(units, bottom);
            top = ConvertUtils.ConvertDistanceToReportInternal(units, top);
            // The Rect is anchored at the bottom-left corner. For example, left 2, right 10,
            // bottom 1, top 5 gives Rect(2, 1, 8, 4).
            row.Rect = new Rect(left, bottom, right - left, top - bottom);

            string startModifier;
            float height;
            // Hold information comes from the parent wall, not the sheet, so every sheet on a wall
            // gets the same StartDistance and StartModifier.
            WallUtils.GetSheathingHoldInformation(sheet.FindParent(typeof(IWoodWall)) as IWoodWall, true, out startModifier, out height);
            row.StartDistance = ConvertUtils.ConvertDistanceToReportInternal(units, height);
            row.StartModifier = startModifier;
        }

        /// <summary>
        /// Returns an empty string when the member is null or the wall gives no label. When the
        /// member is non-null, wall must be non-null.
        /// </summary>
        private string GetLabel(IDisplayInWallCutList wallMember, IWoodWall wall)
        {
            if (wallMember != null)
            {
                string result = wall.GetCutListMemberLabel(wallMember);
                if (result != null)
                {
                    return result;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Orders sheets by layer first (1 before 2), then by left edge, then by bottom edge when
        /// the left edges lie within ToleranceDistance. It is used through the non-generic
        /// IComparer by EntityCollection.Sort.
        /// </summary>
        private class SheathingSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                // Returns early for the same reference, before any casts or polygon reads.
                if (x == y)
                {
                    return 0;
                }

                ISheetMember panelX = x as ISheetMember;
                ISheetMember panelY = y as ISheetMember;

                float locXX = panelX.ElevationViewPolygon.Left();
                float locXY = panelY.ElevationViewPolygon.Left();
                int layerOrderX = (panelX.Offset < Units.ToleranceDistance ? 1 : 2);
                int layerOrderY = (panelY.Offset < Units.ToleranceDistance ? 1 : 2);

                if (layerOrderX != layerOrderY)
                {
                    if (layerOrderX < layerOrderY)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else if (Math.Abs(locXX - locXY) < Units.ToleranceDistance)
                {
                    float locYX = panelX.ElevationViewPolygon.Bottom();
                    float locYY = panelY.ElevationViewPolygon.Bottom();
                    if (locYX.IsLessThan(locYY, Units.ToleranceDistance))
                    {
                        return -1;
                    }
                    else if (locYX.IsGreaterThan(locYY, Units.ToleranceDistance))
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else if (locXX.IsLessThan(locXY, Units.ToleranceDistance))
                {
                    return -1;
                }
                else if (locXX.IsGreaterThan(locXY, Units.ToleranceDistance))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
