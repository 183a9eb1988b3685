/*
 * Builds a takeoff report table for a job: one row per wall panel, plus rows for its components,
 * its parts and its multi-ply stud subcomponents, then one loose-member row per bundle and one row
 * per beam. DoQuery drives the whole pass. Each row is made by CreateRow, which adds it to the
 * table and stamps it with the shared wall context. A Fill* helper then adds the figures for that
 * kind of entity. AcceptEntity decides which components and parts get rows at all. All distances
 * go through the shared units instance, and costing uses the lazily cached CostType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities.Queries;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Entity;
using Daldaren.Member;
using Daldaren.EntityUtilities;
using Daldaren.ServiceManager;
using Daldaren.Reporting.ExtendedReportProvider;
using Daldaren.WallMaterialsGrouping;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.ProfileRules;
using Daldaren.Entity.SheetZones;
using Daldaren.BOM.Interfaces;
using Daldaren.EntityUtilities.NailPattern;
using Daldaren.BOM;
using Daldaren.Member.Face;
using Daldaren.WallMaterialsGrouping.Detail;
using Daldaren.Shared;
using Daldaren.Shared.CRICore.Utilities;
using Daldaren.Shared.CRICore.Structs;
using Daldaren.Geometry.Util;
using Daldaren.DesignInterface;
using Lormenix.PanelReports.MemberAssemblies;
using Daldaren.Materials;
using LormeNix.EntityReporting;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Utils.Queries;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Queries;
using LormeNix.Utilities;

namespace LormeNix.Structure.Reporting.Panel.Takeoff
{
    /// <summary>
    /// Panel takeoff query that turns walls, their components and members, bundles and beams into
    /// TakeOffRow entries in a TakeOffTable.
    /// </summary>
    public class TakeoffQuery : BasePanelQuery
    {
        #region IMultiContextQuery Implementation

        /// <summary>
        /// Key the reporting engine uses to pick this query.
        /// </summary>
        public override string ReportingEngineKey => "Takeoff";

        /// <summary>
        /// Only the entity-reporting data context is asked for.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType { get { return new[] { DataContextType.EntityReporting }; } }

        /// <summary>
        /// Tells the comparer which fields to check when two takeoffs are compared. The bundle,
        /// panel and component identifiers are excluded; every other field is compared. The newJob
        /// flag has no effect on the answer.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            var row = new TakeOffRow();

            // These three fields carry object IDs, which will differ between runs even when the
            // takeoff content is identical.
            if (fieldName == "BundleUniqueID"
                || fieldName == "PanelUniqueID"
                || fieldName == "CompGuid")
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Include panels with these types of Assemblies. Panels with no assemblies count as a type: Main Wall
        /// </summary>
        private string IncludedWallTypes
        {
            // Falls back to "all" when the parameter is absent. The value is passed to
            // JobUtils.GetEntitiesFromParent to pick which panels are reported.
            get
            {
                string result = "all";

                if (Parameters.Contains(ReportConstStrings.GetParameterString("IncludeWallTypes")))
                {
                    result = GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("IncludeWallTypes"));
                }

                return result;
            }
        }

        /// <summary>
        /// For backwards compat, if the parameter is not found, default to doing the subassembly thing
        /// </summary>
        private bool TreatMultiPlyStudsAsSubcomponents
        {
            // When this is false, DoQuery uses an empty subcomponent list. No stud then counts as
            // a subcomponent, and no subcomponent rows are written.
            get
            {
                bool result = true; //default to handle multiply studs to subcomponents
                if (Parameters.Contains(ReportConstStrings.GetParameterString("MultiPlyStudsAreSubcomponents")))
                {
                    result = GeneralUtils.GetBoolParameterValue(Parameters, ReportConstStrings.GetParameterString("MultiPlyStudsAreSubcomponents"));
                }
                return result;
            }
        }

        #endregion

        #region Query

        /// <summary>
        /// Backing state for the lazily read CostType. A separate flag is needed because a null
        /// costing type is a valid cached result.
        /// </summary>
        bool costInitialized = false;
        CostingType? costType;
        /// <summary>
        /// Reads the costing type from Parameters on first access only. If GetCostingType returns
        /// null, the flag still stops it from being read again.
        /// </summary>
        CostingType? CostType { get { if (!costInitialized) { costType = GeneralUtils.GetCostingType(Parameters); costInitialized = true; } return costType; } }
        public override IReportingTable CreateTable()
        {
            return new TakeOffTable();
        }
        /// <summary>
        /// Unit settings shared by every distance conversion in this query.
        /// </summary>
        Units units = UnitsFactory.DefaultInstance;

        /// <summary>
        /// Fills the table in three stages: per-wall rows (wall, components, parts, subcomponents),
        /// then per-bundle loose-member rows, then beam rows. Rows appear in the order they are
        /// created, because CreateRow adds each one to the table at once.
        /// </summary>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            TakeOffTable table = dataTable as TakeOffTable;
            IJob job = null;
            string jobName = string.Empty;

            // The job and its name come from the first entity found. If there are no entities, the
            // method returns and the table stays empty.
            EntityCollection jobColl = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IEntity)).Select(e => e.Item1));
            if (jobColl.Any())
            {
                job = jobColl[0].ContainingJob;
                jobName = job.Name;
            }
            else
            { return; }

            // Only wood walls whose assembly types match IncludedWallTypes are reported.
            EntityCollection panels = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, IncludedWallTypes, new Type[] { typeof(IWoodWall) }).Select(e => e.Item1));

            // this dictionary is used to track background bundles with their display names
            Dictionary<String, List<IWoodWall>> bundleDictionary = new Dictionary<string, List<IWoodWall>>();

            // Each wall (the loop variable truss) yields one wall row, followed by rows for its
            // components and parts.
            foreach (IWoodWall truss in panels)
            {
                string bundleID;
                string levelName = truss.ContainingLevel.EntityName;
                // GetBundleName returns the display name and gives back the bundle ID through the
                // out parameter. That ID keys the bundle grouping below.
                string bundleName = WallUtils.GetBundleName(truss, out bundleID);
                string wallName = truss.EntityName;

                // A wall counts as raked or stepped if either call, with true or false, finds such
                // a segment. These flags later zero the heights and lengths that have no single
                // vertical value.
                bool wallIsRaked = truss.ContainsSlopedRakeSeg(true) || truss.ContainsSlopedRakeSeg(false);
                bool wallIsStepped = truss.ContainsSteppedRakeSeg(true) || truss.ContainsSteppedRakeSeg(false);
                float wallThickness = ConvertUtils.ConvertDistanceToReportInternal(units, truss.Thickness);

                // Groups walls by bundle ID so that each bundle gets exactly one loose-member row
                // after this loop.
                if (!bundleDictionary.ContainsKey(bundleID))
                {
                    bundleDictionary.Add(bundleID, new List<IWoodWall>());
                }
                bundleDictionary[bundleID].Add(truss);

                // CreateRow must run before the Fill methods, because they read the row's
                // WallIsRaked and WallIsStepped flags to decide whether heights are zeroed.
                TakeOffRow row = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                FillPanelData(row, truss);

                // If there is actual sheathing, check for fastening requirements that need to be separated (like damp condition blocking for top plates, etc)
                WallUtils.AddSheathingFastenerCostingInfo(truss, row, table, CostType);
                // Set last, because CreateRow resets all three row-kind flags to false.
                row.IsWallRow = true;

                // Worked out per wall, because the same list is needed in two places:
                // FillMemberData uses it to classify studs, and the loop after the components
                // emits a row for each entry.
                MemberAssemblyList multiPlyStudSubAssys;
                if (TreatMultiPlyStudsAsSubcomponents)
                {
                    multiPlyStudSubAssys = MemberAssemblyUtility.GetMultiPlyStudSubcomponents(truss, wallIsRaked || wallIsStepped);
                }
                else
                {
                    multiPlyStudSubAssys = new MemberAssemblyList();
                }

                // Only components accepted by AcceptEntity get their own rows. Their sub-parts are
                // still scanned below even when the component itself is rejected.
                foreach (IWoodWallComponent comp in truss.Entities.Filter(false, typeof(IWoodWallComponent)))
                {
                    if (AcceptEntity(comp))
                    {
                        // A custom component gets one row per rough opening it contains, rather
                        // than one for itself. Each of those rows shares the component's GUID.
                        if (comp is CustomComponent)
                        {
                            foreach (CustomComponentRoughOpening cro in (comp as CustomComponent).Entities.Filter(false, typeof(CustomComponentRoughOpening)))
                            {
                                TakeOffRow compRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                                compRow.IsComponentRow = true;
                                FillRoughOpeningData(compRow, comp, cro.Properties);
                            }
                        }
                        else if (comp is IStudTieComponent studTie)
                        {
                            //process the different types of studties differently
                            if (studTie.Entities.Any())
                            {
                                if (studTie.SystemGenerated)
                                {
                                    // System-generated ties give at most two rows, one for the top
                                    // location and one for the bottom. Each row carries its own
                                    // count and is passed the other location's name list. If a
                                    // count is zero, its row is skipped.
                                    int topStudTieCnt, bottomStudTieCnt;
                                    string topStudTies, bottomStudTies;
                                    WallUtils.GetTopBottomStudTieCountsByName(studTie.Entities, out topStudTieCnt, out bottomStudTieCnt, out topStudTies, out bottomStudTies);
                                    if (topStudTieCnt > 0)
                                    {
                                        TakeOffRow compRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                                        // Need to add the Autostudtie info twice - top and bottom plate separately
                                        WallUtils.AddAutoStudTieInfo(truss.Properties.AutoStudTieProps, topStudTieCnt, StudTieProperties.ZLocationReference.Top, compRow, truss.ContainingJob, CostType, bottomStudTies);
                                        FillComponentData(compRow, studTie);

                                    }
                                    if (bottomStudTieCnt > 0)
                                    {
                                        TakeOffRow compRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                                        WallUtils.AddAutoStudTieInfo(truss.Properties.AutoStudTieProps, bottomStudTieCnt, StudTieProperties.ZLocationReference.BottomOfStud, compRow, truss.ContainingJob, CostType, topStudTies);
                                        FillComponentData(compRow, studTie);
                                    }
                                }
                                else
                                {
                                    // studties that are not system generated are added to the Takeoff as members
                                    foreach (IStudTieMember importedStudTie in studTie.Entities.Filter(false, typeof(IStudTieMember)))
                                    {
                                        TakeOffRow compRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);

                                        WallUtils.AddManualStudTieInfo(importedStudTie.Properties, compRow, truss.ContainingJob, CostType, null);
                                    }
                                }
                            }
                        }
                        else if (comp is IPortalComponent portalCompent)
                        {
                            //if we have portal components, report their beampockets seperately
                            //this is done so that the panel row has as much info as possible
                            foreach (BeamPocket bp in portalCompent.Entities.Filter(false, typeof(BeamPocket)))
                            {
                                TakeOffRow compRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                                compRow.IsComponentRow = true;
                                FillComponentData(compRow, bp);
                            }
                            //now report the portal
                            TakeOffRow portalCompRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                            portalCompRow.IsComponentRow = true;
                            FillComponentData(portalCompRow, comp);
                        }
                        else
                        {
                            TakeOffRow compRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                            compRow.IsComponentRow = true;
                            FillComponentData(compRow, comp);
                        }
                    }

                    // we process sub-parts for components and panels
                    foreach (IEntity part in comp.Entities.Filter(true, typeof(IWoodWallMember), typeof(ISheetMember), typeof(IStripBraceMember), typeof(IHoldownReporting), typeof(IGangBox)))
                    {
                        if (AcceptEntity(part))
                        {
                            TakeOffRow partRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                            partRow.IsPartRow = true;
                            FillMemberData(partRow, part, multiPlyStudSubAssys, truss);
                        }
                    }
                }

                //Now output the multiply studs as subcomponents
                foreach (MemberAssembly subcomp in multiPlyStudSubAssys)
                {
                    TakeOffRow partRow = CreateRow(table, jobName, levelName, bundleName, truss, wallIsRaked, wallIsStepped, wallThickness, bundleID);
                    partRow.IsComponentRow = true;
                    FillSubcomponentData(partRow, subcomp);
                }
            }

            // The waste-factor setting is read once and applies to every bundle row.
            bool includeWasteFactor = GeneralUtils.IncludeWasteFactorParam(Parameters);
            foreach (String bundleID in bundleDictionary.Keys)
            {
                // This row is not built by CreateRow. It is handed, together with the table, to
                // AddLooseMemberInformation, which gathers the loose members of all walls in the
                // bundle.
                TakeOffRow row = new TakeOffRow();

                // since we dealt with truss/component/parts for looseMembers, we need to add rows to our takeoff table for bundle loose members
                List<IWoodWall> trusses = bundleDictionary[bundleID];
                // The list is never empty, because a key is only created together with its first
                // wall. The first wall supplies the level, the bundle names and the unit names.
                IWoodWall truss = trusses[0];
                string bundleUniqueID;
                string bundleName = WallUtils.GetBundleName(truss, out bundleUniqueID);
                row.JobName = jobName;
                row.LevelName = truss.ContainingLevel.EntityName;
                row.BundleName = bundleName;
                row.BundleUniqueID = bundleUniqueID;
                row.MFBaseUnit = WallUtils.MFBaseUnitName(truss);
                row.MFRefUnit = WallUtils.MFReferenceUnitName(truss);
                WallUtils.AddLooseMemberInformation(trusses, job, row, table, includeWasteFactor, CostType);
            }

            // Beams do not belong to any bundle, so their bundle fields get the literal "<None>".
            foreach (IBeam member in new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, typeof(IBeam)).Select(e => e.Item1)))
            {
                TakeOffRow row = new TakeOffRow();
                table.Add(row);
                row.JobName = jobName;
                row.LevelName = member.ContainingLevel.EntityName;
                row.BundleName = "<None>";
                row.BundleUniqueID = "<None>";
                row.MFBaseUnit = WallUtils.MFBaseUnitName(member);
                row.MFRefUnit = WallUtils.MFReferenceUnitName(member);
                FillBeamData(row, member);
            }
        }

        /// <summary>
        /// Creates a row, adds it to the table straight away, and copies the shared wall context
        /// onto it. All row-kind flags are cleared, so the caller must set the one that applies.
        /// </summary>
        private TakeOffRow CreateRow(TakeOffTable table, string jobName, string levelName, string bundleName, IWoodWall wall, bool wallIsRaked,
            bool wallIsStepped, float wallThickness, string bundleID)
        {
            TakeOffRow row = new TakeOffRow();
            table.Add(row);
            row.JobName = jobName;
            row.LevelName = levelName;
            row.BundleName = bundleName;
            row.WallName = wall.EntityName;
            row.MFBaseUnit = WallUtils.MFBaseUnitName(wall);
            row.MFRefUnit = WallUtils.MFReferenceUnitName(wall);
            row.WallIsRaked = wallIsRaked;
            row.WallIsStepped = wallIsStepped;
            row.WallThickness = wallThickness;
            // The panel's ID is stored as a string. ShouldFieldBeCompared excludes this field from
            // comparison.
            row.PanelUniqueID = wall.ID.ToString();
            row.BundleUniqueID = bundleID;
            row.IsWallRow = false;
            row.IsComponentRow = false;
            row.IsPartRow = false;

            return row;
        }

        /// <summary>
        /// Adds the wall-level figures to the wall row. Level, bundle name and bundle ID are worked
        /// out again from the wall itself, replacing the values CreateRow set.
        /// </summary>
        private void FillPanelData(TakeOffRow row, IWoodWall wall)
        {
            row.LevelName = wall.ContainingLevel.EntityName;
            string tempID;
            row.BundleName = WallUtils.GetBundleName(wall, out tempID);
            row.BundleUniqueID = tempID;
            row.WallTypeName = wall.Properties.Name;
            row.WallIsLoadBearing = wall.IsLoadBearing;
            // Height is 0 for raked or stepped walls, since they have no single vertical length.
            row.WallHeight = (row.WallIsRaked || row.WallIsStepped ? 0 : ConvertUtils.ConvertDistanceToReportInternal(units, wall.VerticalLength));
            // Requires the wall to be a CommonWall, because the result of the as-cast is used
            // directly. Length is measured along the bottom plate points.
            row.WallLength = ConvertUtils.ConvertDistanceToReportInternal(units, WallUtils.GetPlateLength((wall as CommonWall).BottomPlatePoints));
            row.WallStudSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, wall.CommonStudsComponent.StudSpacing);
            row.WallBoardFootage = ConvertUtils.ConvertDistanceToReportInternal(units, WallUtils.GetWallBoardFootage(wall));
            row.WallBoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(units, WallUtils.GetWallBoardFootage_ActualLength(wall));
            row.WallBoardFootageSheathing = ConvertUtils.ConvertDistanceToReportInternal(units, WallUtils.GetWallBoardFootage_Sheathing(wall));
            // Sheathing material is only written when the wall has at least one sheet member.
            if (wall.GetAllEntitiesOfType(typeof(ISheetMember), true).Count > 0)
            {
                //if we add sheetmembers, add the sheathing material onto the row to so we can see the sheathing details
                StringBuilder sheathingMaterial = new StringBuilder(wall.Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.SelectedMaterialName);
                // The layer labels are added only when the secondary layer is active and uses a
                // different material. For example, primary A and secondary B give "Layer 1: A", a
                // line break, then "Layer 2: B". If both layers use A, the result is just "A".
                if (wall.Properties.SheathingProps.SheetZoneProps.SecondaryLayerActive &&
                    wall.Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.SelectedMaterialName != wall.Properties.SheathingProps.SheetZoneProps.SecondaryMaterialPicker.SelectedMaterialName)
                {
                    sheathingMaterial.Insert(0, "Layer 1: ");
                    sheathingMaterial.AppendLine();
                    sheathingMaterial.Append("Layer 2: ");
                    sheathingMaterial.Append(wall.Properties.SheathingProps.SheetZoneProps.SecondaryMaterialPicker.SelectedMaterialName);
                }
                row.WallSheathingMaterial = sheathingMaterial.ToString();
            }

            // Collects the materials of the wall's non-loose top plate members. The set drops
            // duplicates, so a material used by several plates appears once.
            HashSet<string> topPlateEntities = new HashSet<string>();
            foreach (IWoodWallMember member in wall.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                if (member.Type == MemberType.TopPlate && !member.IsLooseMember)
                {
                    string material = ((IDisplayInWallCutList)member).MaterialListEntry.material;
                    topPlateEntities.Add(material);
                }
            }
            StringBuilder plateMaterial = new StringBuilder();
            // Joins the materials with "/", for example "A/B". A wall with no such plates gives an
            // empty string.
            foreach (string material in topPlateEntities)
            {
                if (plateMaterial.Length > 0)
                    plateMaterial.Append("/");
                plateMaterial.Append(material);
            }
            // The joined top plate material list goes into WallBottomPlateMaterial.
            row.WallBottomPlateMaterial = plateMaterial.ToString();
        }

        /// <summary>
        /// Writes the identity and the width and height of a component. Which size source is used
        /// depends on the component type; the first matching branch wins.
        /// </summary>
        private void FillComponentData(TakeOffRow row, IWoodWallComponent component)
        {
            row.CompGuid = component.ID;
            row.CompTypeName = component.ComponentTypeName.ToString();
            row.CompName = component.EntityName;
            row.CompPartCount = component.InternalEntities.Count;

            // Opening assemblies report the size of their rough opening, not their framed size.
            if (component is OpeningAssembly)
            {
                OpeningAssembly openingAssembly = component as OpeningAssembly;
                row.CompWidth = ConvertUtils.ConvertDistanceToReportInternal(units, (float)openingAssembly.ContainedRoughOpening.Properties.RoughOpeningWidth);
                row.CompHeight = ConvertUtils.ConvertDistanceToReportInternal(units, (float)openingAssembly.ContainedRoughOpening.Properties.RoughOpeningHeight);
            }
            else if (component is Subassembly)
            {
                // Subassemblies get -1 for width and height, which marks the size as not reported.
                row.CompWidth = -1;
                row.CompHeight = -1;
            }
            else if (component is IShearPanelComponent shearPanelComponent)
            {
                //if we have a shear component, we need to output the appropriate details
                FillShearPanelComponentData(row, shearPanelComponent);
            }
            else if (component is IPortalComponent portalPanelComponent)
            {
                //if we have a portal component, we need to output the appropriate details
                FillPortalComponentData(row, portalPanelComponent);
            }
            else
            {
                // The size is measured, with a flag passed for outer stud assemblies. Height is
                // zeroed on raked or stepped walls, as for the wall row.
                System.Windows.Size componentSize = WallUtils.GetComponentSize(component, component is OuterStudAssembly);
                row.CompWidth = ConvertUtils.ConvertDistanceToReportInternal(units, (float)componentSize.Width);
                row.CompHeight = (row.WallIsRaked || row.WallIsStepped ? 0 : ConvertUtils.ConvertDistanceToReportInternal(units, (float)componentSize.Height));
            }
        }

        /// <summary>
        /// Used once for each rough opening inside a custom component. The name and size come from
        /// the opening's properties, while the GUID, type and part count come from the custom
        /// component.
        /// </summary>
        private void FillRoughOpeningData(TakeOffRow row, IWoodWallComponent component, RoughOpeningProperties openingProps)
        {
            row.CompGuid = component.ID;
            row.CompTypeName = component.ComponentTypeName.ToString();
            row.CompName = openingProps.Label;
            row.CompPartCount = component.InternalEntities.Count;
            row.CompWidth = ConvertUtils.ConvertDistanceToReportInternal(units, openingProps.RoughOpeningWidth);
            row.CompHeight = ConvertUtils.ConvertDistanceToReportInternal(units, openingProps.RoughOpeningHeight);
        }

        /// <summary>
        /// Describes a multi-ply stud group as a component. For example, Ply 3 gives the name "3S"
        /// and a part count of 3. With StartX 10 and EndX 14.5, the width is 4.5 before unit
        /// conversion.
        /// </summary>
        private void FillSubcomponentData(TakeOffRow row, MemberAssembly subcomponent)
        {
            row.CompGuid = subcomponent.ID;
            row.CompTypeName = subcomponent.ParentComponent.ComponentTypeName.ToString();
            row.CompName = subcomponent.Ply + "S";
            row.CompPartCount = subcomponent.Ply;
            row.CompWidth = ConvertUtils.ConvertDistanceToReportInternal(units, subcomponent.EndX - subcomponent.StartX);
            row.CompHeight = (row.WallIsRaked || row.WallIsStepped ? 0 : ConvertUtils.ConvertDistanceToReportInternal(units, subcomponent.Length));
        }

        /// <summary>
        /// Sends the part to the filler for its type. Afterwards, material pricing is added only if
        /// a material picker was found and the length is above the distance tolerance.
        /// </summary>
        private void FillMemberData(TakeOffRow row, IEntity member, MemberAssemblyList studSubcomponents, IWoodWall wall)
        {
            MaterialSelectionBase materialPicker = null;
            float memberLength = 0;

            if (member is IWoodWallMember woodWallMember)
            {
                // We no longer want to show loose members here
                if (woodWallMember.IsLooseMember)
                    return;

                FillWoodWallMemberData(row, woodWallMember, studSubcomponents);

                materialPicker = woodWallMember.Properties.MaterialPicker;
                // The longest length is used as the material length for pricing.
                memberLength = woodWallMember.LongestLength();
            }
            else if (member is ISheetMember sheetMember)
            {
                FillSheetMemberData(row, sheetMember);

            }
            else if (member is IStripBraceMember stripMember)
            {
                FillStripBraceMemberData(row, stripMember);

                // Material info is added only when the brace's material class is SPECIFIED.
                if (stripMember.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.SPECIFIED)
                {
                    materialPicker = stripMember.Properties.StripMaterialSelector;
                    memberLength = stripMember.GetStripLength();
                }
            }
            else if (member is IHoldownEntity holdownMember && member.Parent is IHoldownExternalComponent holdownComponent)
            {
                HoldownComponentProperties compProps = holdownComponent.HoldownExternalComponentProperties;
                HoldownProperties entityProps = holdownMember.Properties;

                PopulateHoldownInformation(compProps, entityProps, holdownMember.ContainingJob, row);

                materialPicker = entityProps.HoldownMaterialList;
                memberLength = 0;
            }
            else if (member is IGangBox receptacle)
            {
                FillReceptacleInformation(row, receptacle);
            }

            if (materialPicker != null && memberLength > Units.ToleranceDistance)
            {
                WallUtils.PopulateMaterialInfo(row, memberLength, wall, materialPicker, wall.ContainingJob);
            }
        }

        /// <summary>
        /// Adds the material and length and classifies the stud. Returns early for loose members,
        /// the same guard FillMemberData applies.
        /// </summary>
        private void FillWoodWallMemberData(TakeOffRow row, IWoodWallMember member, MemberAssemblyList studSubcomponents)
        {
            if (member.IsLooseMember)
                return;

            FillMaterialEntryData(row, member.MaterialListEntry);
            row.PartLength = (row.WallIsRaked || row.WallIsStepped ? 0 : row.PartLength); //zero the length for raked/stepped walls since we don't have a vertical length
            row.CompName = member.ParentComponent.EntityName;

            // A stud counts as non-loose when it belongs to a multi-ply subcomponent or sits in a
            // junction or beam pocket. Any other stud is marked loose.
            if (studSubcomponents.Contains(member) || member.ParentComponent is IJunction || member.ParentComponent is BeamPocket)
            {
                //subcomponent studs, are considered full length studs
                row.PartIsLoose = false;
            }
            else
            {
                row.PartIsLoose = true;
            }
            // OpeningStud is true only for a stud that is not in a multi-ply subcomponent and
            // whose parent is an opening assembly, a custom component or a subassembly. For
            // example, a king stud inside a subcomponent is not marked as an opening stud.
            if (studSubcomponents.Contains(member) || !(member.ParentComponent is IOpeningAssembly || member.ParentComponent is CustomComponent || member.ParentComponent is Subassembly))
            {
                row.OpeningStud = false;
            }
            else
            {
                row.OpeningStud = true;
            }
        }

        /// <summary>
        /// Reports two sizes for a sheet: the nominal size of the sheet material, and the size of
        /// the cut member.
        /// </summary>
        private void FillSheetMemberData(TakeOffRow row, ISheetMember member)
        {
            MaterialListItem matItem = member.MaterialListEntry;
            FillMaterialEntryData(row, matItem);
            row.CompName = ((IEntity)member.Parent).EntityName;

            IMaterial matObj = member.SheetMaterial;
            ISheetMaterial sheetMatObj = matObj as ISheetMaterial;
            IUserDefinedFlatMaterial userFlatMatObj = matObj as IUserDefinedFlatMaterial;

            //We can get most sheathing info from the matObj
            float nomSheetwidth = matObj.ActualWidth;
            float nomSheetLength = 0;
            float nomSheetThick = 0;

            if (sheetMatObj != null)
            {
                nomSheetLength = sheetMatObj.Length;
                nomSheetThick = sheetMatObj.Thickness;
            }
            else if (userFlatMatObj != null)
            {
                nomSheetLength = userFlatMatObj.Length;
                nomSheetThick = userFlatMatObj.Thickness;
            }

            row.PartNomSheetHeight = ConvertUtils.ConvertDistanceToReportInternal(units, nomSheetLength);
            row.PartNomSheetThick = ConvertUtils.ConvertDistanceToReportInternal(units, nomSheetThick);
            row.PartNomSheetWidth = ConvertUtils.ConvertDistanceToReportInternal(units, nomSheetwidth);
            // The nominal area is length times width; for example, 96 × 48 gives 4608 before
            // conversion.
            row.PartNomSheetArea = ConvertUtils.ConvertDistanceToReportInternal(units, nomSheetLength * nomSheetwidth);

            //Size of the member (different from sheathing size)
            row.PartSheetArea = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.width * matItem.length);
        }

        /// <summary>
        /// Adds the strip brace's material and parent component name, then the brace-specific
        /// details from WallUtils.
        /// </summary>
        private void FillStripBraceMemberData(TakeOffRow row, IStripBraceMember member)
        {
            FillMaterialEntryData(row, member.MaterialListEntry);
            row.CompName = ((IEntity)member.Parent).EntityName;
            WallUtils.AddFTAOMemberInfo(member, row);
        }

        private void PopulateHoldownInformation(HoldownComponentProperties compProps, HoldownProperties entityProps, IJob containingJob, TakeOffRow takeOffRow)
        {
            // We want to output the hold down component's height
            WallUtils.AddHoldownInfo(compProps, entityProps, takeOffRow, containingJob, null, CostType);
        }

        /// <summary>
        /// Marks the row as a receptacle. A box that is not attached is treated as loose. Costing
        /// is added only when the parent is a gang box component.
        /// </summary>
        private void FillReceptacleInformation(TakeOffRow row, IGangBox receptacle)
        {
            row.IsReceptacle = true;
            row.PartIsLoose = !receptacle.Properties.Attached;
            if (receptacle.Parent is IGangBoxComponent gangBoxComponent)
            {
                WallUtils.AddReceptacleInfo(gangBoxComponent, row, costType);

                // Loose receptacles also get per-piece costing through AddLooseReceptacleInfo.
                if (row.PartIsLoose == true)
                {
                    //get costing for the loose receptacle
                    AddLooseReceptacleInfo(receptacle, row, CostType);
                }
            }
        }

        /// <summary>
        /// Adds loose per-piece costing for a receptacle. This happens only when the inventory cost
        /// method is Item; other methods leave the loose fields untouched.
        /// </summary>
        public static void AddLooseReceptacleInfo(IGangBox receptacle, TakeOffRow takeOffRow, CostingType? costType)
        {
            //get costing for the loose receptacle
            InventoryCost cost = WallUtils.GetInventoryCost(receptacle.Properties.GangBoxMaterialList, receptacle.ContainingJob, costType);

            if (cost.Method == CostMethod.Item)//only report for pieces. SF done at the component level. 
            {
                takeOffRow.LooseMaterialName = receptacle.Properties.GangBoxMaterialList.MaterialSelectionName;
                takeOffRow.LoosePriceEach = cost.ItemCost;
                // The total uses whatever LooseTotalQuantity the row already holds. For example, a
                // quantity of 4 at 2.5 each gives 10; a quantity of zero gives a total of zero.
                takeOffRow.LooseTotalCost = takeOffRow.LooseTotalQuantity * takeOffRow.LoosePriceEach;
                takeOffRow.LooseUnitPrice = cost.ItemCost;
                takeOffRow.LooseCostingMethod = "Piece";
            }
        }


        /// <summary>
        /// Copies the shear panel selections onto the row, using display names for the enum-like
        /// settings.
        /// </summary>
        private void FillShearPanelComponentData(TakeOffRow row, IShearPanelComponent comp)
        {
            row.ShearComponentType = comp.Properties.HFPanelTypeSelection.ExtractDisplayName();
            row.ShearModel = comp.Properties.PanelSelection.SelectedMaterialName;
            row.ShearPlacementType = comp.Properties.Placement.ExtractDisplayName();
            row.ShearFabricationType = comp.Properties.PanelMaterialFabricationType.ExtractDisplayName();
            row.ShearStrappingAttachment = comp.Properties.StrappingAttachment.ExtractDisplayName();
            row.ShearStrappingMaterial = comp.Properties.StrappingMaterial.SelectedMaterialName;
            row.ShearCavityDirection = comp.Properties.CavityJustification.ExtractDisplayName();
        }

        /// <summary>
        /// Copies the portal settings onto the row. Each side (left or right) fills only the
        /// columns for its child kind: panel, post or beam pocket. The other side columns stay
        /// unset.
        /// </summary>
        private void FillPortalComponentData(TakeOffRow row, IPortalComponent comp)
        {
            row.PortalFabricationType = comp.Properties.PanelMaterialFabricationType.ExtractDisplayName();
            row.PortalWallSide = comp.Properties.WallSide.ExtractDisplayName();
            row.PortalLeftComponent = comp.Properties.LeftProperties.Component.ExtractDisplayName();
            row.PortalLeftComponentPlacementType = comp.Properties.LeftProperties.Placement.ExtractDisplayName();
            row.PortalRightComponent = comp.Properties.RightProperties.Component.ExtractDisplayName();
            row.PortalRightComponentPlacementType = comp.Properties.RightProperties.Placement.ExtractDisplayName();
            row.PortalHeaderMaterial = comp.Properties.HeaderSelection.SelectedMaterialName;
            row.PortalHeaderMaterialPly = (int)comp.Properties.HeaderPlies;
            row.PortalHeaderHeight = comp.Properties.HeaderHeight;
            row.PortalLabel = comp.Label.Text;
            if (comp.Properties.LeftProperties is PortalChildPanelProperties portalLeftPanelProps)
            {
                row.PortalLeftPanelModel = portalLeftPanelProps.ComponentSelection.SelectedMaterialName;
                row.PortalLeftPanelStrappingAttachment = portalLeftPanelProps.CompStrappingAttachment.ExtractDisplayName();
                row.PortalLeftPanelStrappingMaterial = portalLeftPanelProps.CompStrappingMaterial.SelectedMaterialName;
            }
            else if (comp.Properties.LeftProperties is PortalChildPostProperties portalLeftPostProps)
            {
                row.PortalLeftPostModel = portalLeftPostProps.ComponentSelection.SelectedMaterialName;
                row.PortalLeftPostPlies = portalLeftPostProps.ComponentSelection.SelectedMaterialPly;
            }
            else if (comp.Properties.LeftProperties is PortalChildBeamPocketProperties portalLeftBpProps)
            {
                row.PortalLeftBeamPocketTemplateName = portalLeftBpProps.TemplateName;
            }

            if (comp.Properties.RightProperties is PortalChildPanelProperties portalRightPanelProps)
            {
                row.PortalRightPanelModel = portalRightPanelProps.ComponentSelection.SelectedMaterialName;
                row.PortalRightPanelStrappingAttachment = portalRightPanelProps.CompStrappingAttachment.ExtractDisplayName();
                row.PortalRightPanelStrappingMaterial = portalRightPanelProps.CompStrappingMaterial.SelectedMaterialName;
            }
            else if (comp.Properties.RightProperties is PortalChildPostProperties portalRightPostProps)
            {
                row.PortalRightPostModel = portalRightPostProps.ComponentSelection.SelectedMaterialName;
                row.PortalRightPostPlies = portalRightPostProps.ComponentSelection.SelectedMaterialPly;
            }
            else if (comp.Properties.RightProperties is PortalChildBeamPocketProperties portalRightBpProps)
            {
                row.PortalRightBeamPocketTemplateName = portalRightBpProps.TemplateName;
            }

            // Support template names are written only for sides that are marked as supported.
            if (comp.Properties.IsLeftSupported)
            {
                row.PortalLeftBeamPocketSupportTemplateName = comp.Properties.LeftSupportProperties.TemplateName;
            }

            if (comp.Properties.IsRightSupported)
            {
                row.PortalRightBeamPocketSupportTemplateName = comp.Properties.RightSupportProperties.TemplateName;
            }
        }

        /// <summary>
        /// Marks the row as a beam and records its converted elevation, label and ID.
        /// </summary>
        private void FillBeamData(TakeOffRow row, IBeam member)
        {
            row.BeamHeight = ConvertUtils.ConvertDistanceToReportInternal(units, member.Elevation);
            row.BeamLabel = member.Label.ToString();
            row.BeamUniqueID = member.ID.ToString();
            row.IsBeam = true;
        }
        /// <summary>
        /// Sets the part type, material and converted length. FillWoodWallMemberData may then zero
        /// the length for raked or stepped walls.
        /// </summary>
        private void FillMaterialEntryData(TakeOffRow row, MaterialListItem matItem)
        {
            row.PartTypeName = matItem.type.ToString();
            row.PartMaterial = matItem.DisplayName;
            row.PartLength = ConvertUtils.ConvertDistanceToReportInternal(units, matItem.length);
        }


        /// <summary>
        /// Decides whether an entity gets its own row; the checks run in order.
        /// </summary>
        private bool AcceptEntity(IEntity entity)
        {
            if (entity is IWoodWallMember wallMember)
            {
                MemberType type = wallMember.Type;
                // A non-loose wall member, or a head brace, is accepted only if its type counts as
                // a full-length stud. A loose wall member that is not a head brace falls through
                // to the later type checks.
                if (!wallMember.IsLooseMember || type == MemberType.HEAD_BRACE)
                {
                    return WallUtils.IsFullLengthStudType(type);
                }
            }
            if (entity is ISheetMember)
            {
                return true;
            }
            if (entity is IShearPanelComponent || entity is IPortalComponent)
            {
                return true;
            }
            if (entity is IStudTieComponent)
            {
                return true;
            }
            if (entity is IStripBraceMember)
            {
                // Strip braces are accepted only when their material class is NONE.
                return ((IStripBraceMember)entity).Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.NONE;
            }
            else if (entity is IWoodWallComponent)//get hd components, openings and subassemblies
            {
                // Subassemblies are accepted only if their template is an opening. Outer stud
                // assemblies are accepted only if they are subcomponents.
                if (entity is Subassembly assemblyComponent)
                {
                    return assemblyComponent.Template.Properties.IsOpening;
                }
                else if (entity is OuterStudAssembly stud)
                {
                    return stud.IsSubcomponent;
                }
                else
                {
                    return entity is OpeningAssembly || entity is IJunction || entity is BeamPocket || entity is CustomComponent;
                }
            }
            else
            {
                // Everything else is accepted only if it is a wall, a holdown reporting entity or
                // a gang box.
                return entity is IWoodWall || entity is IHoldownReporting || entity is IGangBox;
            }
        }
        #endregion
    }
}
