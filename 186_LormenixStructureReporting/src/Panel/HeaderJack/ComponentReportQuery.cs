/*
 * Builds a component report for wood-wall panels. It collects openings, subassemblies whose
 * template is flagged as an opening, and custom components from the selected walls, and merges
 * identical ones into numbered groups. It then writes one table row per non-loose member of every
 * component. DoQuery first fills two instance dictionaries: shoulder groups per opening, and a
 * sort hint per component. The consolidation checks and the row fillers read these dictionaries
 * later, so both must be built before either step runs. Components match when their type, name,
 * opening size, shoulders and member lists agree, and, when ShowCRI is on, member positions
 * relative to the component start must agree too.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Settings;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using System;
using DataSet = LormeNix.Structure.Reporting.DataSets.DataSet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommonSubassembly = Daldaren.Entity.Subassembly;

namespace LormeNix.Structure.Reporting.Panel.HeaderJack
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// Per-run state lives in instance fields that DoQuery rebuilds on each call. Every private
    /// method that reads those fields expects to be called from inside DoQuery after that rebuild.
    /// </summary>
    public class ComponentReportQuery : BasePanelQuery
    {
        public override string ReportingEngineKey
        {
            get { return "Component"; }
        }

        /// <summary>
        /// Only the panel-detail data context is offered as the preferred source of parts for this
        /// query.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[] { DataContextType.PanelDetail };
            }
        }

        /// <summary>
        /// The three excluded fields hold per-object IDs that CreateRows and FillComponentData copy
        /// from bundle, component and wall IDs. Two rows describing otherwise identical components
        /// would therefore differ on them whenever the objects differ, so they are left out of
        /// comparisons.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            DataSet.ComponentRow tester = new DataSet.ComponentRow();
            if ((fieldName == "BundleUniqueID") || (fieldName == "PanelUniqueID") || (fieldName == "ParentWallUniqueID"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Defaults to true when the parameter is absent. The parameter list is searched again on
        /// every read, and the member comparisons read this property repeatedly during
        /// consolidation.
        /// </summary>
        private bool ShowCRI
        {
            get
            {
                bool retVal = true;
                if (Parameters.Contains(ReportConstStrings.GetParameterString("ShowComponentCRI")))
                {
                    retVal = General.Utils.GeneralUtils.GetBoolParameterValue(Parameters, ReportConstStrings.GetParameterString("ShowComponentCRI"));
                }

                return retVal;
            }
        }

        public override IReportingTable CreateTable()
        {
            return new DataSet.ComponentTable();
        }

        /// <summary>
        /// Default unit set, used for every distance conversion into report units and passed to the
        /// bundle lookups.
        /// </summary>
        Units units = UnitsFactory.DefaultInstance;
        /// <summary>
        /// Starts as alphanumeric but is replaced in DoQuery from the ComponentSort parameter,
        /// before SetupComponentSortHints and the consolidation loop read it.
        /// </summary>
        PanelSortOrder ComponentSortOrder = PanelSortOrder.AlphaNumeric;
        /// <summary>
        /// Maps each opening to a two-element array: index 0 is the left shoulder group and index 1
        /// is the right, and either may be null. Indexing an opening that SetupShoulders did not
        /// see throws KeyNotFoundException.
        /// </summary>
        Dictionary<OpeningAssembly, ShoulderAssemblyGroup[]> OpeningShoulderLookup = new Dictionary<OpeningAssembly, ShoulderAssemblyGroup[]>();

        /// <summary>
        /// Holds the bundle sort hint for every report component. CreateRows indexes it for each
        /// component, so every component that reaches row creation must have an entry.
        /// </summary>
        Dictionary<IWoodWallComponent, int> ComponentSortHintLookup = new Dictionary<IWoodWallComponent, int>();

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            DataSet.ComponentTable table = dataTable as DataSet.ComponentTable;

            // Three parameters are read: the wall-type filter that limits which walls are
            // collected, the sort-order text, and the cripple measuring option.
            string wallTypes = General.Utils.GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("WallTypes"));
            string sortTypeProp = General.Utils.GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("ComponentSort"));
            string measureFrom = General.Utils.GeneralUtils.GetStringParameterValue(Parameters, ReportConstStrings.GetParameterString("MeasureCripplesFrom"));
            
            // The sort order decides both whether components are reordered by bundle and whether
            // consolidation may look past the next neighbour.
            ComponentSortOrder = WallUtils.GetPanelSortOrder(sortTypeProp);

            // Only matters when wall sort is alpha,
            // dont consolidate if components are from a ungrouped bundle
            bool doConsolidate = true;
            // The flag only changes the bundle test in the consolidation condition below. When it
            // is false, the bundle name and type comparison is skipped, so components from
            // different bundles can merge if ComponentsConsolidate accepts them.
            if (ComponentSortOrder == PanelSortOrder.AlphaNumeric && sortTypeProp.ToLower().Contains("ungrouped"))
            {
                doConsolidate = false;
            }

            IJob job;
            string jobPath;
            IJobPortalEx portal;
            // The job path becomes the JobName on every row, and the portal is stored on every row
            // as well.
            JobUtils.GetJobInfo(out portal, out job, out jobPath);

            // Each entry returned for the filtered walls is a tuple, and only its first item (the
            // wall entity) is kept.
            EntityCollection reportWalls = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, wallTypes, typeof(IWoodWall)).Select(e => e.Item1));
            // This list is sorted in place by SetupComponentSortHints and then shrunk by the loop
            // below as matched components are removed.
            EntityCollection reportComponents = GetReportComponents(reportWalls);

            //a shoulder can share multiple sides but is only ever assigned to one opening so we have to set up the id's prior to the opening having them and assigning the id per opening
            SetupShoulders(reportWalls, reportComponents);
            // This must run after SetupShoulders and before the loop. Under bundle ordering it
            // sorts the components so that matching neighbours sit next to each other, which the
            // early break below depends on.
            SetupComponentSortHints(reportComponents);

            // Keys are assigned as 0, 1, 2… in creation order, and CreateRows stores each key as
            // the ComponentConsolidationID of its rows.
            Dictionary<int, List<IWoodWallComponent>> consolidatedComponentsLookup = new Dictionary<int, List<IWoodWallComponent>>();

            // The bound is re-read every pass because components merged into an earlier group are
            // removed from the list. Each surviving index i therefore starts a new group.
            for (int i = 0; i < reportComponents.Count; i++)
            {
                IWoodWallComponent comp1 = reportComponents[i] as IWoodWallComponent;
                string wall1BundleType;
                string wall1BundleId = WallUtils.GetBundleName((comp1.ParentWall as IWoodWall), out wall1BundleType);
                List<IWoodWallComponent> entityComponents = new List<IWoodWallComponent>();
                entityComponents.Add(comp1);

                for (int j = (i + 1); j < reportComponents.Count; j++)
                {
                    IWoodWallComponent comp2 = reportComponents[j] as IWoodWallComponent;
                    string wall2BundleType;
                    string wall2BundleId = WallUtils.GetBundleName((comp2.ParentWall as IWoodWall), out wall2BundleType);

                    // A candidate joins the group only when ComponentsConsolidate accepts it. When
                    // the flag is set, it must also have the same bundle name and bundle type as
                    // the group's first component.
                    if ((doConsolidate == false || (doConsolidate == true && wall1BundleId == wall2BundleId && wall1BundleType == wall2BundleType)) && ComponentsConsolidate(comp1, comp2))
                    {
                        entityComponents.Add(comp2);
                        // Removing the match keeps it from starting or joining another group. The
                        // decrement then revisits the element that shifted into slot j.
                        reportComponents.RemoveAt(j);

                        j--;
                    }
                    else if (ComponentSortOrder != PanelSortOrder.AlphaNumeric)
                    {
                        // Under bundle ordering the list is sorted, so only an unbroken run
                        // directly after comp1 can merge. For example, with the order A, B, A2,
                        // finding that B does not match A stops the scan, and A2 later starts its
                        // own group. Under alphanumeric order the scan goes on to the end of the
                        // list.
                        break;
                    }
                }

                // For example, the third group created gets ID 2, because two entries already
                // exist at that point.
                int consolidatedID = consolidatedComponentsLookup.Count;
                consolidatedComponentsLookup.Add(consolidatedID, entityComponents);
            }

            CreateRows(table, consolidatedComponentsLookup, jobPath, portal);
        }

        private void SetupShoulders(EntityCollection reportWalls, EntityCollection reportComponents)
        {
            // Shoulder groups are computed once over all report walls, then looked up per opening.
            List<ShoulderAssemblyGroup> groups = ShoulderAssemblyUtility.GetShoulderAssemblyGroups(reportWalls);
            // The lookup is replaced on each call, so no entries survive from an earlier query
            // run.
            OpeningShoulderLookup = new Dictionary<OpeningAssembly, ShoulderAssemblyGroup[]>();
            // Only OpeningAssembly components get entries. Opening-flagged subassemblies and
            // custom components never reach the shoulder comparison or FillOpeningData, because
            // both of those are guarded by an OpeningAssembly type check.
            foreach (OpeningAssembly opening in reportComponents.Filter(false, typeof(OpeningAssembly)))
            {
                ShoulderAssemblyGroup leftGroup, rightGroup;
                ShoulderAssemblyUtility.GetLeftAndRightShoulders(groups, opening, out leftGroup, out rightGroup);
                OpeningShoulderLookup.Add(opening, new ShoulderAssemblyGroup[] { leftGroup, rightGroup });
            }
        }

        private void SetupComponentSortHints(EntityCollection reportComponents)
        {
            ComponentSortHintLookup = new Dictionary<IWoodWallComponent, int>();

            // Bundle information for a component is looked up against its containing opening
            // assembly or subassembly types.
            Type[] bundleTypes = new Type[] { typeof(OpeningAssembly), typeof(Subassembly) };

            foreach (IWoodWallComponent component in reportComponents)
            {
                string bundle;
                int bundleHint = 0;
                // Under alphanumeric order no bundle lookup is made, and every component keeps
                // hint 0.
                if (ComponentSortOrder != PanelSortOrder.AlphaNumeric)
                {
                    string bundleRowUniqueID;
                    WallUtils.GetBundleInfo(component, bundleTypes, out bundle, out bundleHint, ComponentSortOrder, units, out bundleRowUniqueID);
                }

                // Add throws if the same component appears twice in the list.
                ComponentSortHintLookup.Add(component, bundleHint);
            }

            if (ComponentSortOrder != PanelSortOrder.AlphaNumeric)
            {
                // Sorting by bundle uses the hints just collected. This is what makes the
                // adjacent-run consolidation in DoQuery group matching components.
                reportComponents.Sort(new WallComponentComparer(WallComponentComparer.SortType.ByBundle, ComponentSortHintLookup));
            }
        }

        private bool ComponentsConsolidate(IWoodWallComponent component1, IWoodWallComponent component2)
        {
            // The runtime type is compared first, so an opening never merges with a subassembly or
            // custom component even if their names match.
            if (component1.GetType() != component2.GetType())
            {
                return false;
            }

            if(component1.EntityName != component2.EntityName)
            {
                return false;
            }

            if (component1 is OpeningAssembly)
            {
                OpeningAssembly opening1 = component1 as OpeningAssembly;
                OpeningAssembly opening2 = component2 as OpeningAssembly;

                // Rough openings match when width, height and top height each differ by no more
                // than Units.ToleranceDistance.
                RoughOpeningProperties ro1 = opening1.ContainedRoughOpening.Properties;
                RoughOpeningProperties ro2 = opening2.ContainedRoughOpening.Properties;

                if (Math.Abs(ro1.RoughOpeningWidth - ro2.RoughOpeningWidth) > Units.ToleranceDistance ||
                    Math.Abs(ro1.RoughOpeningHeight - ro2.RoughOpeningHeight) > Units.ToleranceDistance ||
                    Math.Abs(ro1.RoughOpeningTopHeight - ro2.RoughOpeningTopHeight) > Units.ToleranceDistance)
                {
                    return false;
                }

                // Index 0 is the left shoulder group and index 1 is the right, as stored by
                // SetupShoulders.
                ShoulderAssemblyGroup opening1LeftGroup = OpeningShoulderLookup[opening1][0];
                ShoulderAssemblyGroup opening2LeftGroup = OpeningShoulderLookup[opening2][0];
                ShoulderAssemblyGroup opening1RightGroup = OpeningShoulderLookup[opening1][1];
                ShoulderAssemblyGroup opening2RightGroup = OpeningShoulderLookup[opening2][1];

                // Each side must agree: either both openings have no shoulder group, or both have
                // groups with the same GroupNum. A left group on one opening and none on the other
                // is enough to reject the pair.
                if ((opening1LeftGroup == null && opening2LeftGroup != null) ||
                    (opening1LeftGroup != null && opening2LeftGroup == null) ||
                    (opening1LeftGroup != null && opening2LeftGroup != null && opening1LeftGroup.GroupNum != opening2LeftGroup.GroupNum) ||
                    (opening1RightGroup == null && opening2RightGroup != null) ||
                    (opening1RightGroup != null && opening2RightGroup == null) ||
                    (opening1RightGroup != null && opening2RightGroup != null && opening1RightGroup.GroupNum != opening2RightGroup.GroupNum))
                {
                    return false;
                }
            }

            // With ShowCRI off, both offsets stay 0. MembersConsolidate ignores positions in that
            // case, so the values are never used.
            float xExtent1Start = 0;
            float xExtent1End = 0;
            float xExtent2Start = 0;
            float xExtent2End = 0;
            // Component start positions let member positions be compared relative to each
            // component rather than to their walls.
            if (ShowCRI)
            {
                component1.Extents(out xExtent1Start, out xExtent1End);
                component2.Extents(out xExtent2Start, out xExtent2End);
            }

            // All IWoodWallMember entities are gathered from each component for the
            // member-by-member comparison.
            EntityCollection members1 = component1.GetAllEntitiesOfType(typeof(IWoodWallMember), true);
            EntityCollection members2 = component2.GetAllEntitiesOfType(typeof(IWoodWallMember), true);

            // The check runs in both directions. Without ShowCRI, a single direction only proves
            // that every member of one component has a counterpart in the other, and the reverse
            // call adds the same proof the other way.
            if (!SameMembers(members1, members2, xExtent1Start, xExtent2Start) || !SameMembers(members2, members1, xExtent2Start, xExtent1Start))
            {
                return false;
            }

            return true;
        }

        private bool SameMembers(EntityCollection members1, EntityCollection members2, float component1StartOffset, float component2StartOffset)
        {
            // With ShowCRI, member counts must be equal. Together with the one-to-one removal
            // below, this makes the match a pairing of members.
            if (ShowCRI && members1.Count != members2.Count)
            {
                return false;
            }
            // The copy is consumed as matches are found, leaving the caller's collection
            // untouched.
            EntityCollection members2Copy = new EntityCollection(members2);

            // for all members in components 1, see if there is a member in component 2 that works
            for (int i = 0; i < members1.Count; i++)
            {
                IWoodWallMember mbr1 = members1[i] as IWoodWallMember;
                bool membersConsolidate = false;

                // Members are scanned in order, and the first member that matches is taken.
                for (int j = 0; j < members2Copy.Count; j++)
                {
                    IWoodWallMember mbr2 = members2Copy[j] as IWoodWallMember;
                    if (MembersConsolidate(mbr1, mbr2, component1StartOffset, component2StartOffset))
                    {
                        membersConsolidate = true;
                        // Without ShowCRI, one member in the copy may satisfy several members of
                        // the first list, because nothing is removed.
                        if (ShowCRI == false)
                        {
                            break;
                        }
                        else
                        {
                            // if showCRI is true, we want all numbers to be the same so we need to remove the member from our Copy list and keep 
                            // checking all other members in component 2. This ensures that the all members between the two components are the same, not just that
                            // all members in component 1 have a equivalent member in component 2
                            members2Copy.RemoveAt(j);
                            break;
                        }
                    }
                }
                // Any member without a counterpart rejects the whole pair of components.
                if (!membersConsolidate)
                {
                    return false;
                }
            }

            return true;
        }

        private bool MembersConsolidate(IWoodWallMember mbr1, IWoodWallMember mbr2, float component1StartOffset, float component2StartOffset)
        {
            // The runtime class must match before the member types and materials are compared.
            if (mbr1.GetType() != mbr2.GetType())
            {
                return false;
            }

            // Members match on MemberType, material display name, selected instance material,
            // material picker contents, and material-list length within tolerance. Start location
            // is not part of this test.
            MaterialListItem item1 = mbr1.MaterialListEntry;
            MaterialListItem item2 = mbr2.MaterialListEntry;
            // if everything besides starting location is the same
            if (mbr1.Type != mbr2.Type || item1.DisplayName != item2.DisplayName || 
                mbr1.Properties.MaterialPicker.SelectedInstanceMaterial != mbr2.Properties.MaterialPicker.SelectedInstanceMaterial ||
                !mbr1.Properties.MaterialPicker.SameContents(mbr2.Properties.MaterialPicker) || Math.Abs(item1.length - item2.length) > Units.ToleranceDistance)
            {
                return false;
            }

			// The property is read into a local so its parameter lookup runs once per member pair.
			bool showCRI = ShowCRI;
            // if Cri starting locations are also the same
            if (showCRI)
            {
                float x1Start, x1End, x2Start, x2End;
                mbr1.XExtents(out x1Start, out x1End);
                mbr2.XExtents(out x2Start, out x2End);
                // Positions are made relative to each component's start. For example, a component
                // starting at 100 with a member at 103.5, and a component starting at 250 with a
                // member at 253.5, both give 3.5, so the two members match.
                float relativeStart1 = x1Start - component1StartOffset;
                float relativeStart2 = x2Start - component2StartOffset;
                // A difference equal to the tolerance already counts as a mismatch here, unlike
                // the size and length checks, where differences up to the tolerance pass.
                if (Math.Abs(relativeStart1 - relativeStart2) >= Units.ToleranceDistance)
                {
                    return false;
                }
            }

            return true;
        }

        private EntityCollection GetReportComponents(EntityCollection reportWalls)
        {
            EntityCollection allReportComponents = new EntityCollection();

            // want flat list of all parts from all reportPanels
            foreach (IWoodWall wall in reportWalls)
            {
                // Only openings, subassemblies and custom components are taken from each wall's
                // entities.
                EntityCollection wallParts = new EntityCollection(wall.Entities.Filter(
                    false,
                    new System.Type[] 
                    { 
                        typeof(OpeningAssembly),
                        typeof(CommonSubassembly),
                        typeof(CustomComponent) 
                    }));

                foreach (IWoodWallComponent component in wallParts)
                {
                    // Subassemblies are kept only when their template is marked as an opening.
                    // Openings and custom components are always kept.
                    if (component is CommonSubassembly && !(component as CommonSubassembly).Template.Properties.IsOpening)
                    {
                        continue;
                    }

                    allReportComponents.Add(component);
                }
            }

            return allReportComponents;
        }

        private void CreateRows(DataSet.ComponentTable table, Dictionary<int, List<IWoodWallComponent>> consolidatedComponentsLookup,
            string jobName, IJobPortalEx portal)
        {
            // Heading rows are added only under the CommonWall configuration. They go into the
            // table before any component rows.
            if (ProgramConfiguration.IsCurrentConfiguration(Configuration.CommonWall))
            {
                AddColumnHeadingInfoRows(table);
            }

            foreach (int consolidatedComponentID in consolidatedComponentsLookup.Keys)
            {
                List<IWoodWallComponent> components = consolidatedComponentsLookup[consolidatedComponentID];

                // Drawing data is filled for the members of the first component in each group.
                // Later components in that group get cleared drawing fields, so the group's
                // picture comes from one component only.
                bool isFirstRowWithCompID = true;
                foreach (IWoodWallComponent component in components)
                {
                    IWoodWall wall = component.ParentWall as IWoodWall;
                    string bundleEntityType;
                    int bundleRow;
                    string bundleID;
                    // Bundle information here always uses bundle ordering, whatever sort the
                    // report chose. The unique bundle-row ID returned by the lookup is stored as
                    // BundleUniqueID below.
                    WallUtils.GetBundleInfo(wall, out bundleEntityType, out bundleID, out bundleRow, PanelSortOrder.Bundle, units, out string bundleRowIgnore);

                    float extraDistance = WallUtils.WallExtraComponentDistance(wall);
                    DataSet.ComponentRow memberRow = new DataSet.ComponentRow();

                    memberRow.JobName = jobName;
                    memberRow.BundleName = bundleID;
                    // The value returned by GetBundleInfo is increased by one before it is stored.
                    memberRow.BundleRow = bundleRow + 1;
                    // Padding to ten digits makes text sorting agree with numeric order. For
                    // example, hint 7 becomes "0000000007" and 12 becomes "0000000012", so 7 still
                    // sorts first.
                    memberRow.BundleMemberNumber = ComponentSortHintLookup[component].ToString().PadLeft(10, '0');
                    memberRow.MFBaseUnit = WallUtils.MFBaseUnitName(wall);
                    memberRow.MFRefUnit = WallUtils.MFReferenceUnitName(wall);
                    memberRow.ComponentConsolidationID = consolidatedComponentID;
                    // Every component in the group carries the group size, so a two-member group
                    // writes ConsolidatedCount 2 on the rows of both components.
                    memberRow.ConsolidatedCount = components.Count;
                    memberRow.Portal = portal;
                    memberRow.WallObj = wall;

                    memberRow.IsElevationHatched = false;
                    memberRow.BundleUniqueID = bundleRowIgnore;
                    memberRow.PanelUniqueID = component.ID.ToString();

                    // Component-level fields, including LeftMost and RightMost, are filled on this
                    // template before it is copied. FillMemberData relies on them to decide the
                    // stud side.
                    FillComponentData(memberRow, component, extraDistance);

                    // Loose members are filtered out, so each non-loose member of the component
                    // produces exactly one row.
                    foreach (IWoodWallMember member in component.Entities.Filter(true, typeof(IWoodWallMember))
                        .Where(x => !((IWoodWallMember)x).IsLooseMember))
                    {
                        // Each member row starts as a copy of the component template, then has
                        // member fields written over it.
                        DataSet.ComponentRow mbrRow = (DataSet.ComponentRow)table.GetNewCopiedRow(memberRow);
                        FillMemberData(mbrRow, member);

                        if (isFirstRowWithCompID)
                        {
                            AddDrawingData(member, mbrRow);
                        }
                        else
                        {
                            ClearDrawingData(mbrRow);
                        }
                    }
                        

                    // The flag flips only after all members of the first component are processed,
                    // not after the first member.
                    if (isFirstRowWithCompID)
                    {
                        isFirstRowWithCompID = false;
                    }
                }
            }
        }

        private void AddDrawingData(IWoodWallMember member, DataSet.ComponentRow row)
        {
            // Loose members are returned early, leaving the copied row's drawing fields as they
            // were.
            if (member.IsLooseMember)
            {
                return;
            }

            row.LabelLineSegment = new System.Windows.Point[0];
            row.LabelLocation = new System.Windows.Point[0];
            row.RowContainsSheathingInfo = false;
            row.SheathingSheetFull = false;
            row.BottomPlateWallLabel = string.Empty;
            row.BottomPlateWallLabelLocation = new System.Windows.Point();
            row.MemberIsVertical = member.IsVertical;
            row.IsTopPlateConnected = member.VerticalMemberTouchesPlate(true);
            row.IsBottomPlateConnected = member.VerticalMemberTouchesPlate(false);
            row.BottomPoints = ConvertUtils.ConvertPolygonToPoints(member.BottomPlateViewPolygon, units);
            // Only the first elevation polygon of the member is converted to points for the row.
            PolygonN[] polys = (PolygonN[])member.GetElevationPolys(true).ToArray(typeof(PolygonN));
            row.ElevationPoints = ConvertUtils.ConvertPolygonToPoints(polys[0], units);
            row.PartLabel = string.Empty;
            // A member reported as horizontal is drawn as MemberType.Horizontal, whatever its own
            // Type. Otherwise its own Type is used.
            row.PartTypeEnum = (member as CommonWallMember).IsHorizontal ? MemberType.Horizontal : member.Type;
        }

        /// <summary>
        /// Resets every drawing field that AddDrawingData writes, except RowContainsSheathingInfo,
        /// so rows of non-first components carry empty geometry.
        /// </summary>
        private void ClearDrawingData(DataSet.ComponentRow row)
        {
            row.MemberIsVertical = false;
            row.BottomPlateWallLabel = string.Empty;
            row.BottomPlateWallLabelLocation = new System.Windows.Point();
            row.PartTypeEnum = MemberType.Horizontal;
            row.IsTopPlateConnected = false;
            row.IsBottomPlateConnected = false;
            row.BottomPoints = new System.Windows.Point[0];
            row.ElevationPoints = new System.Windows.Point[0];
            row.PartLabel = string.Empty;
            row.SheathingSheetFull = false;
            row.LabelLineSegment = new System.Windows.Point[0];
            row.LabelLocation = new System.Windows.Point[0];
        }

        private void FillComponentData(DataSet.ComponentRow row, IWoodWallComponent component, float componentsAdjustment)
        {
            IWoodWall wall = component.ParentWall as IWoodWall;

            row.LevelName = wall.ContainingLevel.EntityName;
            row.WallName = wall.EntityName;
            row.ComponentName = component.EntityName;
            row.ComponentTypeID = component.ComponentTypeName.ToString();
            row.ParentWallUniqueID = wall.ID.ToString();

            float componentXStart, componentXEnd;
            component.Extents(out componentXStart, out componentXEnd);

            // On walls that start at the right end, positions are mirrored. Mirroring reverses
            // left and right, so the mirrored end becomes LeftMost and the mirrored start becomes
            // RightMost.
            if (wall.StartsAtRightEnd)
            {
                row.LeftMost = wall.MirrorElevation(componentXEnd) - componentsAdjustment;
                row.RightMost = wall.MirrorElevation(componentXStart) - componentsAdjustment;
            }
            else
            {
                // The wall's extra component distance is subtracted from both edges. For example,
                // extents 24 to 60 with an adjustment of 1.5 give 22.5 and 58.5 before unit
                // conversion.
                row.LeftMost = componentXStart - componentsAdjustment;
                row.RightMost = componentXEnd - componentsAdjustment;
            }

            // Conversion happens after the adjustment, so the subtraction is done in model units.
            row.LeftMost = ConvertUtils.ConvertDistanceToReportInternal(units, row.LeftMost);
            row.RightMost = ConvertUtils.ConvertDistanceToReportInternal(units, row.RightMost);

            row.MeasureCrippleFrom = wall.AutoDimensionProps.DimensionFirstCrippleFrom;

            // Type-specific fields are filled in by one of three branches. A component of any
            // other type gets only the common fields above.
            if (component is OpeningAssembly)
            {
                FillOpeningData(row, component as OpeningAssembly);
            }
            else if (component is CommonSubassembly)
            {
                FillSubassemblyData(row, component as CommonSubassembly);
            }
            else if (component is CustomComponent)
            {
                FillCustomComponentData(row, component as CustomComponent);
            }
        }

        private void FillOpeningData(DataSet.ComponentRow row, OpeningAssembly opening)
        {
            RoughOpeningProperties rOProp = opening.ContainedRoughOpening.Properties;
            OpeningAssemblyProperties oAProp = opening.Properties;

            row.RoughHeight = ConvertUtils.ConvertDistanceToReportInternal(units, rOProp.RoughOpeningHeight);
            row.RoughWidth = ConvertUtils.ConvertDistanceToReportInternal(units, rOProp.RoughOpeningWidth);
            row.HeaderHeight = ConvertUtils.ConvertDistanceToReportInternal(units, rOProp.RoughOpeningTopHeight);
            // For a combination opening, the sill is the top height minus the bottom tolerance,
            // window height and top tolerance. For example, 82 − (0.5 + 36 + 0.5) = 45. Any other
            // opening uses top minus rough height, so 82 − 38 = 44.
            float sillHeight = rOProp.Type == RoughOpeningProperties.OpeningType.Combination ? rOProp.RoughOpeningTopHeight - (rOProp.WindowToleranceBottom + rOProp.CombinationWindowHeight + rOProp.WindowToleranceTop) : rOProp.RoughOpeningTopHeight - rOProp.RoughOpeningHeight;
            row.SillHeight = ConvertUtils.ConvertDistanceToReportInternal(units, sillHeight);

            // Shoulder IDs default to 0 and are replaced only on the sides where SetupShoulders
            // found a group.
            row.LeftShoulderID = row.RightShoulderID = 0;
            ShoulderAssemblyGroup leftGroup = OpeningShoulderLookup[opening][0];
            ShoulderAssemblyGroup rightGroup = OpeningShoulderLookup[opening][1];

            if (leftGroup != null)
            {
                row.LeftShoulderID = leftGroup.GroupNum;
            }

            if (rightGroup != null)
            {
                row.RightShoulderID = rightGroup.GroupNum;
            }

            int leftHeaderPly, rightHeaderPly;
            // The boolean picks header (true) or sill (false) flush-cripple plies, and each call
            // returns a left and a right count.
            WallUtils.GetFlushCripplePlies(opening, true, out leftHeaderPly, out rightHeaderPly);

            int leftSillPly, rightSillPly;
            WallUtils.GetFlushCripplePlies(opening, false, out leftSillPly, out rightSillPly);

            row.LeftFlushHeaderCripplePly = leftHeaderPly;
            row.RightFlushHeaderCripplePly = rightHeaderPly;
            row.LeftFlushSillCripplePly = leftSillPly;
            row.RightFlushSillCripplePly = rightSillPly;

            FirstCrippleDimensionFrom measureFrom = opening.ParentWall.AutoDimensionProps.DimensionFirstCrippleFrom;
            // The first-cripple distance is measured using the wall's first-cripple and
            // non-sloped-panel settings.
            LineSeg firstHeaderCrippleSeg = opening.FirstCrippleDimensionSeg(MemberType.HorizontalHeaderCripple, measureFrom, opening.ParentWall.AutoDimensionProps.NonSlopedPanelMeasureFrom);

            // if we didnt get A header cripple member, attempt to get a jack rafter member
            if (firstHeaderCrippleSeg == null)
            {
                // If no horizontal header cripple segment is found, a vertical header cripple is
                // tried before the field is given up on.
                firstHeaderCrippleSeg = opening.FirstCrippleDimensionSeg(MemberType.VerticalHeaderCripple, measureFrom, opening.ParentWall.AutoDimensionProps.NonSlopedPanelMeasureFrom);
            }

            if (firstHeaderCrippleSeg != null)
            {
                row.FirstHeaderCripple = ConvertUtils.ConvertDistanceToReportInternal(units, firstHeaderCrippleSeg.Length());

                // Opening-specific spacing applies only to the EqualLeftAndRight layout. Any other
                // layout reports the wall's common stud spacing.
                float headerCrippleSpacing = oAProp.HeaderCrippleLayout == CrippleLayoutEnum.EqualLeftAndRight ? oAProp.HeaderCrippleSpacing : opening.ParentWall.Properties.CommonStudProps.StudSpacing;
                row.HeaderCrippleSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, headerCrippleSpacing);
            }
            else
            {
                // Without a segment, both header fields get -1000, the same value the
                // custom-component and subassembly fillers write.
                row.FirstHeaderCripple = -1000;
                row.HeaderCrippleSpacing = -1000;

            }

            // Sill cripples are looked up as horizontal sill cripples only, with no vertical
            // fallback.
            LineSeg firstSillCrippleSeg = opening.FirstCrippleDimensionSeg(MemberType.HorizontalSillCripple, measureFrom, opening.ParentWall.AutoDimensionProps.NonSlopedPanelMeasureFrom);
            if (firstSillCrippleSeg != null)
            {
                row.FirstSillCripple = ConvertUtils.ConvertDistanceToReportInternal(units, firstSillCrippleSeg.Length());

                float sillCrippleSpacing = oAProp.SillCrippleLayout == CrippleLayoutEnum.EqualLeftAndRight ? oAProp.SillCrippleSpacing : opening.ParentWall.Properties.CommonStudProps.StudSpacing;
                row.SillCrippleSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, sillCrippleSpacing);
            }
            else
            {
                row.FirstSillCripple = -1000;
                row.SillCrippleSpacing = -1000;

            }

            row.IsCustomComponent = false;
        }

        private void FillCustomComponentData(DataSet.ComponentRow row, CustomComponent customComponent)
        {
            // Opening-only fields receive -1000 and the ply and shoulder fields receive 0, so
            // these rows carry the same placeholder values as the subassembly rows.
            row.RoughHeight = -1000;
            row.RoughWidth = -1000;
            row.HeaderHeight = -1000;
            row.FirstHeaderCripple = -1000;
            row.FirstSillCripple = -1000;
            row.HeaderCrippleSpacing = -1000;
            row.SillCrippleSpacing = -1000;
            row.LeftFlushHeaderCripplePly = 0;
            row.LeftFlushSillCripplePly = 0;
            row.RightFlushHeaderCripplePly = 0;
            row.RightFlushSillCripplePly = 0;
            row.LeftShoulderID = 0;
            row.RightShoulderID = 0;
            // Between custom components and subassemblies, IsCustomComponent is the only field
            // that differs.
            row.IsCustomComponent = true;
        }
        
        private void FillSubassemblyData(DataSet.ComponentRow row, CommonSubassembly commonSubassembly)
        {
            row.RoughHeight = -1000;
            row.RoughWidth = -1000;
            row.HeaderHeight = -1000;
            row.FirstHeaderCripple = -1000;
            row.FirstSillCripple = -1000;
            row.HeaderCrippleSpacing = -1000;
            row.SillCrippleSpacing = -1000;
            row.LeftFlushHeaderCripplePly = 0;
            row.LeftFlushSillCripplePly = 0;
            row.RightFlushHeaderCripplePly = 0;
            row.RightFlushSillCripplePly = 0;
            row.LeftShoulderID = 0;
            row.RightShoulderID = 0;
            row.IsCustomComponent = false;
        }

        private void FillMemberData(DataSet.ComponentRow row, IWoodWallMember member)
        {
            // Loose members return before any field is written, leaving the values copied from the
            // component template.
            if (member.IsLooseMember)
            {
                return;
            }

            MaterialListItem item = member.MaterialListEntry;
            row.MemberTypeID = member.Type.ToString();
            row.MemberTypeName = WoodWallUtilities.MemberTypeDisplayName(item.type, item.reductions);
            row.MemberLength = ConvertUtils.ConvertDistanceToReportInternal(units, item.length);
            row.MemberMaterial = item.DisplayName;
            // The build order gives member rows a fixed rank by member type, which the heading
            // rows share.
            row.MemberBuildOrder = GetMemberBuildOrder(member.Type);

            if (WallUtils.IsStudType(member.Type))
            {
                // The member's smallest X is converted to report units, so it is compared with the
                // already converted LeftMost and RightMost. For example, with edges 10 and 50 a
                // member at 12 is "Left" (2 < 38), and an exact tie gives "Right".
                float memberXInternal = ConvertUtils.ConvertDistanceToReportInternal(units, member.SmallestX);
                row.MemberStudLocation = Math.Abs(row.LeftMost - memberXInternal) < Math.Abs(row.RightMost - memberXInternal) ? "Left" : "Right";
            }

            // Material details are filled from the material-list length, the parent wall, the
            // member's material picker and its job.
            WallUtils.PopulateMaterialInfo(row, item.length, member.ParentWall as IWoodWall, member.Properties.MaterialPicker, member.ContainingJob);
        }

        private int GetMemberBuildOrder(MemberType type)
        {
            // Bottom plates rank first and top plates last (int.MaxValue), with header cripples,
            // studs and sill cripples in between as 1, 2 and 3.
            switch (type)
            {
                case MemberType.Bottom:
                    return 0;
                
                case MemberType.HeaderCripple:
                    return 1;
 
                case MemberType.Stud:
                    return 2;

                case MemberType.SillCripple:
                    return 3;

                case MemberType.Top:
                    return int.MaxValue;
            }

            // Any other type ranks int.MaxValue − 1, after sill cripples but still before top
            // plates.
            return int.MaxValue - 1;
        }

        private List<MemberType> GetMemberTypesToOrder()
        {
            // This list supplies the member types that get heading rows, in the same order as
            // their build-order ranks.
            return new List<MemberType>()
            {
                MemberType.Bottom, //0
                MemberType.HeaderCripple, //1
                MemberType.Stud,//2
                MemberType.SillCripple, //3
                MemberType.Top //4
            };

        }

        private List<string> GetStudLocations()
        {
            return new List<string>() { "Left", "Right" };
        }

        private void AddColumnHeadingInfoRows(DataSet.ComponentTable table)
        {
            DataSet.ComponentRow orderingColumnRow = new DataSet.ComponentRow();
            // Every heading row is copied from this template, so it carries the HeadingOnly
            // component type and no component data.
            orderingColumnRow.ComponentTypeID = (WoodWallComponent.HeadingOnly).ToString();

            foreach (MemberType type in GetMemberTypesToOrder())
            {
                // Types that WallUtils.IsStudType accepts get one heading row per side ("Left" and
                // "Right"), and every other type gets a single row. If only Stud qualifies, six
                // heading rows are added.
                if (WallUtils.IsStudType(type))
                {
                    foreach (string loc in GetStudLocations())
                    {
                        DataSet.ComponentRow row = (DataSet.ComponentRow)table.GetNewCopiedRow(orderingColumnRow);
                        row.MemberTypeName = WoodWallUtilities.MemberTypeDisplayName(type, MemberReduction.
                            None);
                        row.MemberBuildOrder = GetMemberBuildOrder(type);
                        row.MemberStudLocation = loc;
                    }
                }
                else
                {
                    DataSet.ComponentRow row = (DataSet.ComponentRow)table.GetNewCopiedRow(orderingColumnRow);
                    row.MemberTypeName = WoodWallUtilities.MemberTypeDisplayName(type, MemberReduction.None);
                    row.MemberBuildOrder = GetMemberBuildOrder(type);
                }
            }
        }
    }
}
