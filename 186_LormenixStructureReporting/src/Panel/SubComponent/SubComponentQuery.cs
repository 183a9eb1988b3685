/*
 * Fills the SubComponent reporting table with one row per cut member of each component of every
 * wood wall selected by the IncludeWallTypes parameter. DoQuery walks the walls, splits each into
 * components, and for two of the sorting modes orders them with WallComponentSorter. For each
 * component it fills a template row with job, bundle, wall and component data. PopulateMemberInfo
 * then builds one row from that template for each member, adds member, geometry and material data,
 * and adds those rows to the table. Component numbers count across all walls, so rows that share
 * one form a single component, which is how ShowSubComponent gathers them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.ModelInfo;
using Daldaren.Presentation.Wpf.ComponentLocationCheck;
using Daldaren.ServiceInterfaces;
using Daldaren.Services;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Reporting.ReportEngine.DataContext;
// The member outlines are Daldaren.Geometry polygons (the namespace is not imported whole here).
using PolygonN = Daldaren.Geometry.PolygonN;

namespace LormeNix.Structure.Reporting.Panel.SubComponent
{
    public class SubComponentQuery : BasePanelQuery
    {
        private readonly Daldaren.Shared.Units units = UnitsFactory.DefaultInstance; // Wall's units instance

        #region Overriden abstract functions

        /// <summary>
        /// Returns the identifier of this query type.
        /// </summary>
        public override String ReportingEngineKey
        {
            get { return "SubComponent"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[] { DataContextType.SubComponent };
            }
        }

        /// <summary>
        /// Check whether this field should be compared for determining whether a query model should
        /// be updated or replaced.
        /// </summary>
        /// <param name="fieldName">The name of the field in question</param>
        /// <param name="newJob">A boolean indicating whether we are currently processing a new job (and therefore don't care about deltas)</param>
        /// <returns></returns>
        public override bool ShouldFieldBeCompared(String fieldName, bool newJob)
        {
            // The instance exists only for nameof, which ties the three names to SubComponentRow
            // properties; these ID fields are never compared whatever newJob is, and every other
            // field is.
            SubComponentRow temp = new SubComponentRow();
            if (fieldName == nameof(temp.BundleUniqueID) || fieldName == nameof(temp.PanelUniqueID) || fieldName == nameof(temp.ParentWallUniqueID))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The walls types that are included.
        /// </summary>
        private String IncludedWallTypes
        {
            get
            {
                // Defaults to "all" when the report has no IncludeWallTypes parameter; the string
                // is passed unchanged to JobUtils.GetEntitiesFromParent.
                var includedWallTypes = "all";

                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeWallTypes")))
                {
                    includedWallTypes = GeneralUtils.GetStringParameterValue(this.Parameters, ReportConstStrings.GetParameterString("IncludeWallTypes"));      
                }
                return includedWallTypes;
            }
        }

        private bool IncludedMultiPlyStuds
        {
            get
            {
                // Defaults to true when the parameter is absent; it is used both for the
                // cross-wall grouping and for each wall's CreateComponents call.
                var includeMultiPlyStuds = true;

                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeMultiPlyStuds")))
                {
                    includeMultiPlyStuds = GeneralUtils.GetBoolParameterValue(this.Parameters, ReportConstStrings.GetParameterString("IncludeMultiPlyStuds"));
                }
                return includeMultiPlyStuds;
            }
        }

        private SubcomponentSorting SortMethod
        {
            get
            {
                // A missing parameter and any unrecognised value both give NotSorted_Ungrouped.
                if (Parameters.Contains(ReportConstStrings.GetParameterString("BundleSorting")))
                {
                    switch (GeneralUtils.GetStringParameterValue(this.Parameters, ReportConstStrings.GetParameterString("BundleSorting")))
                    {
                        case "Standard":
                            return SubcomponentSorting.Standard;
                        case "Reversed":
                            return SubcomponentSorting.Reversed;
                        case "NotSorted_Grouped":
                            return SubcomponentSorting.NotSorted_Grouped;
                        case "NotSorted_Ungrouped":
                            return SubcomponentSorting.NotSorted_Ungrouped;
                        default:
                            return SubcomponentSorting.NotSorted_Ungrouped;
                    }
                }
                else
                {
                    return SubcomponentSorting.NotSorted_Ungrouped;
                }
            }
        }

        /// ========================
        /// = SPECIALIZED FUNCTION =
        /// = FOR GENERATING TABLE =
        /// ========================
        public override IReportingTable CreateTable()
        {
            return new SubComponentTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            var wallTable = (SubComponentTable)dataTable;
            IJob job;
            String jobName;
            IJobPortalEx firstPortal;
            JobUtils.GetJobInfo(out firstPortal, out job, out jobName);
            // Each entry pairs a wall entity (Item1) with its portal (Item2).
            var walls = JobUtils.GetEntitiesFromParent(allParts, IncludedWallTypes, new[] { typeof(IWoodWall) });
            // Groups are computed once over all walls, and FindComponentGrouping later searches
            // them for each component's group number; the flag values match the per-wall
            // CreateComponents call.
            var compGroups = ComponentsHelper.GetWallComponentGroups(new EntityCollection(walls.Select(w => w.Item1)), false, false, true, false, IncludedMultiPlyStuds, true, SortMethod);

            var subCompCounter = 0;
            
            // Only Standard maps to Bundle order; Reversed and both unsorted modes use
            // ReverseBundle, so the AlphaNumeric starting value is always replaced.
            var bundleSortOrder = PanelSortOrder.AlphaNumeric;
            if(SortMethod == SubcomponentSorting.Standard)
            {
                bundleSortOrder = PanelSortOrder.Bundle;
            }
            else
            {
                bundleSortOrder = PanelSortOrder.ReverseBundle;
            }

            for (var i = 0; i < walls.Count; i++)
            {
                var wall = (IWoodWall)walls[i].Item1;
                var portal = walls[i].Item2;
                var wallComps = ComponentsHelper.CreateComponents(wall, false, false, true, false, IncludedMultiPlyStuds, true);
                wall.GenerateElevationViewIdentifiers(true);
                // The unsorted modes keep the order from CreateComponents.
                if (SortMethod == SubcomponentSorting.Reversed || SortMethod == SubcomponentSorting.Standard)
                {
                    wallComps.Sort(new WallComponentSorter(wall, SortMethod));
                }
                // For example, a first wall with three components gets CompUniqueNum 0, 1, 2 and
                // WallUniqueOrder 0, 1, 2; a second wall with two gets CompUniqueNum 3, 4 and
                // WallUniqueOrder 0, 1.
                int wallUniqueOrder = 0;
                for (var j = 0; j < wallComps.Count; j++)
                {
                    var component = wallComps[j];
                    // Template row only: it is never added itself, PopulateMemberInfo adds one row
                    // built from it per member, and a component without members adds no rows.
                    var currentRow = new SubComponentRow();

                    // Setup
                    string bundleName;
                    string countInBundle;
                    string bundleID;
                    // Bundle data depends only on the wall and bundleSortOrder, so every component
                    // of a wall gets the same bundle name, count and ID.
                    WallUtils.GetBundleInfo(wall, out bundleName, out countInBundle, bundleSortOrder, units, out bundleID);

                    // Job information
                    currentRow.JobName = jobName;
                    currentRow.LevelName = wall.ContainingLevel.EntityName;
                    currentRow.BundleName = bundleName;
                    currentRow.MFBaseUnit = WallUtils.MFBaseUnitName(wall);
                    currentRow.MFRefUnit = WallUtils.MFReferenceUnitName(wall);
                    // The wall and portal objects are stored in the row; ShowSubComponent reads
                    // them from the first row of a component.
                    currentRow.WallObj = wall;
                    currentRow.Portal = portal;
                    // Wall Information
                    currentRow.WallName = wall.EntityName;
                    // PanelUniqueID and ParentWallUniqueID both hold the wall ID;
                    // ShouldFieldBeCompared excludes both, along with BundleUniqueID.
                    currentRow.PanelUniqueID = wall.ID.ToString();
                    currentRow.BundleUniqueID = bundleID;
                    currentRow.CountInBundle = countInBundle;
                    currentRow.WallUniqueOrder = wallUniqueOrder;

                    // Member Production
                    currentRow.CompName = component.ComponentName;
                    currentRow.CompGroupNum = ComponentsHelper.FindComponentGrouping(compGroups, component);
                    currentRow.CompUniqueNum = subCompCounter;
                    currentRow.ComponentTypeID = component.ComponentTypeName;

                    // Additional
                    currentRow.ParentWallUniqueID = wall.ID.ToString();
                    PopulateMemberInfo(wall, component, wallTable, currentRow);

                    subCompCounter++;
                    wallUniqueOrder++;
                }
            }
        }


        /// =================================
        /// = POPULATE INFO FOR NEW TABLE ROW 
        /// =================================
        private void PopulateMemberInfo(IWoodWall wall, WallComponent wallComp, SubComponentTable table, SubComponentRow row)
        {
            // CUTS
            var members = wall.GetAllEntitiesInCutlistOfType(wallComp.Entities, false, new[] { typeof(IWoodWallMember) });
            // Members come from the wall's cut list, limited to this component's entities and to
            // the IWoodWallMember type.
            foreach (IWoodWallMember cut in members)
            {
                var currentRow = new SubComponentRow(row);

                currentRow.MemberMaterial = cut.MaterialListEntry.DisplayName;
                // Length is the member's longest length converted to report-internal distance.
                currentRow.MemberLength = ConvertUtils.ConvertDistanceToReportInternal(units, cut.LongestLength());
                currentRow.MemberOrientation = cut.Properties.ActualOrientation.ToString();
                currentRow.MemberType = Daldaren.Woodwall.Utilities.WoodWallUtilities.MemberTypeDisplayName(cut.Type, cut.Properties.Reductions);
                currentRow.IsStudComponent = wallComp.IsStudComponent;
                currentRow.IsLooseMember = cut.IsLooseMember;

                // Stud components get only the shared fields; geometry, plate-connection flags,
                // the part label and the part type are filled only for other components.
                if (!wallComp.IsStudComponent)
                {
                    currentRow.MemberIsVertical = cut.IsVertical;
                    currentRow.IsTopPlateConnected = cut.VerticalMemberTouchesPlate(true);
                    currentRow.IsBottomPlateConnected = cut.VerticalMemberTouchesPlate(false);
                    currentRow.BottomPoints = ConvertUtils.ConvertPolygonToPoints(cut.BottomPlateViewPolygon, units);
                    // Only the first elevation polygon is converted to points.
                    var poly = (PolygonN[])cut.GetElevationPolys(true).ToArray(typeof(PolygonN));
                    currentRow.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(poly[0], units); 
                    currentRow.PartLabel = (cut.ParentWall as IWoodWall).GetCutListMemberLabel(cut);
                    // Horizontal members report kFlatOnWall in place of their own type.
                    currentRow.PartTypeEnum = (cut as CommonWallMember).IsHorizontal ? MemberType.kFlatOnWall : cut.Type;
                }
   
                // Ripped-stud and material data are added for every member, stud component or not,
                // before the row joins the table.
                WallUtils.AddRippedStudInfo(cut, currentRow);
                WallUtils.PopulateMaterialInfo(currentRow, cut.LongestLength(), wall, cut.Properties.MaterialPicker, wall.ContainingJob);
                table.Add(currentRow);
            }
        }

        /// <summary>
        /// Orders components along the wall by StartX, in a direction set by the sorting mode and
        /// the wall's StartsAtRightEnd flag.
        /// </summary>
        private class WallComponentSorter : IComparer<WallComponent>
        {
            private readonly IWoodWall parentWall;
            private readonly SubcomponentSorting sortingMethod;
            /// <summary>
            /// With the parameterless constructor private, the only usable constructor requires a
            /// wall and a mode.
            /// </summary>
            private WallComponentSorter() { }
            public WallComponentSorter(IWoodWall parentWall, SubcomponentSorting sorting)
            {
                this.parentWall = parentWall;
                this.sortingMethod = sorting;
            }

            public int Compare(WallComponent x, WallComponent y)
            {
                // Start positions within ToleranceDistance count as equal.
                if (Math.Abs(x.StartX - y.StartX) < Daldaren.Shared.Units.ToleranceDistance)
                {
                    return 0;
                }
                // Standard sorts from the wall's starting end: walls that start at the right end
                // put the larger StartX first, others the smaller. For example, StartX 10 against
                // 50 on a left-start wall returns -1, so 10 comes first.
                if (sortingMethod == SubcomponentSorting.Standard)
                {
                    if (parentWall.StartsAtRightEnd)
                    {
                        if (x.StartX > y.StartX)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        if (x.StartX < y.StartX)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
                else if (sortingMethod == SubcomponentSorting.Reversed)
                {
                    // Reversed flips Standard: walls that start at the right end sort ascending,
                    // others descending.
                    if (parentWall.StartsAtRightEnd)
                    {
                        if(x.StartX < y.StartX)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        if (x.StartX > y.StartX)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    // Any other mode returns 1 for every pair not within tolerance; DoQuery uses
                    // the sorter only for Standard and Reversed.
                    return 1;
                }
            }
        }
        #endregion

    }
}
