/*
 * Builds the rows of a component master report from the wood walls found among the data-context
 * parts. DoQuery reads the job's unit converter and gathers the walls. It computes shoulder
 * assembly groups and component group numbers once across all walls. Then, for each wall, it fills
 * one row per qualifying top-level component: FillGeneralInfo runs first, followed by
 * FillOpeningData, FillCustomData or FillOtherComponentInfo. A second pass adds rows for rough
 * openings of custom components nested deeper in the wall. The shared units field must be set by
 * DoQuery before any Fill method converts a distance, and -1000 marks cripple or rough values that
 * do not apply.
 */
#region Using Directives

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.Entity.Wall.Blocking;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Daldaren.Shared;
using System.Windows;

#endregion

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    internal class ComponentQuery : BaseQuery
    {
        /// <summary>
        /// Starts as the default converter and is replaced by the job's converter in DoQuery. Every
        /// Fill method converts distances through this field, so they give correct report values
        /// only after that assignment.
        /// </summary>
        private Units units = UnitsFactory.DefaultInstance;
        public override string ReportingEngineKey { get { return "Component_Master"; } }

        /// <summary>
        /// Only the JobPortalManifest context type is listed as preferred for this query.
        /// </summary>
        protected override IEnumerable<DataContextType> PreferredReportingType { get { return new[] { DataContextType.JobPortalManifest }; } }


        /// <summary>
        /// Every field takes part in comparison except PanelUniqueID. The newJob flag does not
        /// change the result.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            ComponentMasterRow row = new ComponentMasterRow();
            if (fieldName == "PanelUniqueID") 
                return false;
            return true;
        }

        /// <summary>
        /// DoQuery casts its table argument to this type with "as", so any other table type reaches
        /// it as null.
        /// </summary>
        public override IReportingTable CreateTable() { return new ComponentMasterTable(); }

        #region QueryImplementation

        /// <summary>
        /// Does the actual querying work
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="allParts"></param>
        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            // Precondition: dataTable must be a ComponentMasterTable, otherwise table is null when
            // rows are added.
            var table = dataTable as ComponentMasterTable;

            IJob jobProperties;
            string filename;
            IJobPortalEx portal;
            JobUtils.GetJobInfo(out portal, out jobProperties, out filename);
            // Must happen before the Fill calls below, because they all read units for conversion.
            units = jobProperties.UnitConvert;

            //Only get walls from this job
            List<Tuple<IEntity, IJobPortalEx>> wallEnts = JobUtils.GetEntitiesFromParent(allParts, new Type[] { typeof(IWoodWall) });
            // The walls are wrapped in a single collection so the grouping helpers below see every
            // wall together. Group numbers and shoulder groups are therefore numbered across the
            // whole job rather than per wall.
            EntityCollection wallEntCollection = new EntityCollection(wallEnts.Select(e=>e.Item1));

            var subcompSort = SubcomponentSorting.Standard;

            List<ShoulderAssemblyGroup> shoulderAssemblyGroups = ShoulderAssemblyUtility.GetShoulderAssemblyGroups(wallEntCollection);
            // Computed once for all walls; FindComponentGrouping later looks entries up by
            // component name.
            Dictionary<WallComponent, int> componentGroupNumbers = ComponentsHelper.GetWallComponentGroups(wallEntCollection, true, true, true, true, true, true, subcompSort);

            foreach (var item in wallEnts)
            {
                IWoodWall wall = (IWoodWall)item.Item1;
                // These per-wall WallComponent objects are matched to entities only by name in
                // FindWallComponent. They supply IsStudComponent, VerticalOffset and the first
                // filler and cripple values.
                List<WallComponent> wallComps = ComponentsHelper.CreateComponents(wall, true, true, true, true, true, true);

                //Header, Sill and Filler row components
                IEnumerable<IWoodWallComponent> components = wall.Entities.Filter(false, new Type[] 
                {
                    typeof(BeamPocket),
                    typeof(IJunction),
                    typeof(OuterStudAssembly),
                    typeof(ManuallyAddedPieces),
                    typeof(PitchBreak),
                    typeof(CriticalStuds),
                    typeof(Subassembly),
                    typeof(CustomComponent)
                }).Cast<IWoodWallComponent>();

                // components is a lazy query over the wall's top-level entities, so it is
                // re-evaluated each time it is enumerated, including the Contains calls in the
                // second pass.
                foreach (IWoodWallComponent component in components)
                {
                    ComponentMasterRow row = new ComponentMasterRow();
                    // Null when no WallComponent in wallComps has the same name as the entity.
                    WallComponent thisComponent = FindWallComponent(wallComps, component);

                    // The chain below drops assemblies with one member or none. For example, an
                    // OuterStudAssembly with IsSubcomponent true and two internal entities is
                    // reported, while one with a single entity is skipped. An OuterStudAssembly
                    // that is not a subcomponent is skipped whatever its count.
                    if (component is OuterStudAssembly)
                    {
                        //we only want assemblies that are more than one studs. Single stud assemblies get grouped into next level assembly
                        if (!(component as OuterStudAssembly).IsSubcomponent) continue;
                        if ((component as OuterStudAssembly).InternalEntities.Count <= 1) continue;
                    }
                    else if (component is CriticalStuds)
                    {
                        //we only want assemblies that are more than one studs. Single stud assemblies get grouped into next level assembly
                        //CriticalStuds are always subassemblies
                        if ((component as CriticalStuds).InternalEntities.Count <= 1) continue;
                    }
                    else if (component is PitchBreak)
                    {
                        //we only want assemblies that are more than one studs. Single stud assemblies get grouped into next level assembly
                        //PitchBreaks are always subassemblies
                        if ((component as PitchBreak).InternalEntities.Count <= 1) continue;
                    }
                    else if (component is Subassembly)
                    {
                        //we only want assemblies that are more than one studs. Single stud assemblies get grouped into next level assembly
                        if ((component as Subassembly).Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true).Count <= 1) continue;
                    }

                    // General info is filled first because the type-specific methods may overwrite
                    // some of it. FillCustomData replaces Name with the opening label, and
                    // FillOtherComponentInfo recomputes Name, LeftMost and RightMost.
                    FillGeneralInfo(row, wall, component, thisComponent, item.Item2, componentGroupNumbers, shoulderAssemblyGroups);
                    if (component is OpeningAssembly)
                    {
                        // Opening assemblies get rough-opening sizes, flush cripple plies,
                        // shoulder IDs and first-cripple dimensions.
                        FillOpeningData(row, component as OpeningAssembly, shoulderAssemblyGroups);
                    }
                    else
                    {
                        if (component is CustomComponent)
                        {
                            // A custom component yields one row here however many rough openings
                            // it has. Each opening's properties are written over the same row, so
                            // the last opening's values remain. With no openings, the row keeps
                            // only its general info.
                            IEnumerable<IEntity> links = (component as CustomComponent).Entities.Filter(false, new Type[] { typeof(CustomComponentRoughOpening) });
                            foreach (CustomComponentRoughOpening opening in links)
                                FillCustomData(row, component as CustomComponent, wall, opening.Properties);
                        }
                        else
                        {
                            FillOtherComponentInfo(row, wall, component, thisComponent);
                        }
                    }
                    // Each row is added after all fills for that component have finished.
                    table.Add(row);                    
                }

                //rough openings in custom components
                IEnumerable<CustomComponent> customComponents = wall.Entities.Filter(true, new Type[] { typeof(CustomComponent) }).Cast<CustomComponent>();
                // This second pass filters recursively, so it also reaches custom components
                // nested below the wall's top level. Custom components already reported by the
                // first pass are skipped here.
                foreach (CustomComponent component in customComponents)
                {
                    // Skips custom components already reported by the first pass, since Contains
                    // compares against the top-level filtered entities.
                    if (components.Contains(component)) continue;
                    IEnumerable<IEntity> roughOpenings = component.Entities.Filter(false, new Type[] { typeof(CustomComponentRoughOpening) });
                    // Unlike the first pass, each rough opening here becomes its own row. A nested
                    // custom component with no rough openings adds nothing.
                    foreach (CustomComponentRoughOpening ro in roughOpenings)
                    {
                        ComponentMasterRow row = new ComponentMasterRow();
                        WallComponent thisComponent = FindWallComponent(wallComps, component);
                        FillGeneralInfo(row, wall, component, thisComponent, item.Item2, componentGroupNumbers, shoulderAssemblyGroups);
                        FillCustomData(row, component, wall, ro.Properties);
                        table.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Holds only the entity's ID and the job portal, not the entity itself. It is stored in
        /// the row's ImageData for later use.
        /// </summary>
        private class ComponentDrawingData
        {
            private readonly Guid modelID;
            private readonly IJobPortalEx portal;

            public IJobPortalEx Portal { get { return portal; } }
            public Guid ModelID { get { return modelID; } }

            public ComponentDrawingData(IEntity ent, IJobPortalEx portal)
            {
                modelID = ent.ID;
                this.portal = portal;
            }

        }

        /// <summary>
        /// Fills the fields common to every row: identity, level, reference unit, horizontal
        /// extents, part count, offsets, blocking flag, group numbers and shoulder assembly group.
        /// It reads comp.IsStudComponent and other members of comp, so comp must be non-null.
        /// </summary>
        private void FillGeneralInfo(ComponentMasterRow row, IWoodWall wall, IWoodWallComponent component, WallComponent comp, IJobPortalEx jobPortal, Dictionary<WallComponent, int> componentSorter, List<ShoulderAssemblyGroup> shoulderAssemblyGroups)
        {
            row.ID = component.ID;
            row.Name = component.EntityName;
            row.LevelID = component.ContainingLevel.ID;
            // Guid.Empty stands for a component that is not inside a reference unit.
            row.MFRefUnitID = component.ContainedInReferenceUnit ? component.ContainingReferenceUnit.ID : Guid.Empty;
            row.PanelUniqueID = wall.ID;
            row.TypeName = component.ComponentTypeName.ToString();

            //We don't need to worry about the sloped side here, because I have already swapped the start and end vertices
            //based on this, which means the first extent will always be the left-most anyway. Unless we are mirrored. Need to know about that.
            float extraDist = WallUtils.WallExtraComponentDistance(wall);

            //Extent and left-most, right-most don't seem to work right. This i something I found computed here.
            float extent_0, extent_1;
            component.Extents(out extent_0, out extent_1);
            // When the wall starts at its right end, the far extent is mirrored to give the left
            // edge, so LeftMost stays on the left in the report. Non-mirrored example: extents 10
            // and 30 with extraDist 2 give LeftMost 8 and RightMost 28 before conversion.
            row.LeftMost = (wall.StartsAtRightEnd ? wall.MirrorElevation(extent_1) : extent_0) - extraDist;
            // Conversion follows the subtraction, so the extents and extraDist are combined in
            // model units.
            row.LeftMost = ConvertUtils.ConvertDistanceToReportInternal(units, row.LeftMost);
            row.RightMost = (wall.StartsAtRightEnd ? wall.MirrorElevation(extent_0) : extent_1) - extraDist;
            row.RightMost = ConvertUtils.ConvertDistanceToReportInternal(units, row.RightMost);

            row.PartCount = component.InternalEntities.Count;

            row.IsStudComponent = comp.IsStudComponent;

            List<IWoodWallMember> oTopPlates, oBotPlates;
            WallUtils.GetPlates(wall, out oTopPlates, out oBotPlates);
            // The offset is measured against the bottom plates only; the top plates are fetched
            // but not used here.
            row.VerticalOffset = ConvertUtils.ConvertDistanceToReportInternal(units, comp.VerticalOffset(oBotPlates));
            row.MeasureCrippleFrom = wall.AutoDimensionProps.DimensionFirstCrippleFrom;

            bool noBlockThrough = false;
            // NoBlockThroughCripple is true only when the component has a blocking row parent,
            // that row is system generated, and its BlockingAtCrippleBays property is true. In
            // every other case it stays false.
            if (component.FindParent(typeof(IBlockingRow)) != null)
            {
                bool isSystem = (component.FindParent(typeof(IBlockingRow)) as IBlockingRow).SystemGenerated;
                if (isSystem)
                {
                    noBlockThrough = (component.FindParent(typeof(IBlockingRow)) as IBlockingRow).Properties.BlockingAtCrippleBays;
                }
            }
            row.NoBlockThroughCripple = noBlockThrough;

            //new fields
            row.NonFlushFillerCripple = ConvertUtils.ConvertDistanceToReportInternal(units, comp.FirstFiller);
            // These first filler, header cripple and sill cripple values come from the matched
            // WallComponent, not from the opening itself.
            row.NonFlushHeaderCripple = ConvertUtils.ConvertDistanceToReportInternal(units, comp.FirstHeaderCripple);
            row.NonFlushSillCripple = ConvertUtils.ConvertDistanceToReportInternal(units, comp.FirstSill);
            // Taken from the wall's blocking properties, so every row from the same wall gets the
            // same reference side.
            row.ReferenceSide = wall.Properties.BlockingProps.RowProps.ReferenceSide.ToString();

            ComponentDrawingData cdd = new ComponentDrawingData(component, jobPortal);
            row.ImageData = cdd;
            // Returns -1 when no grouped component shares this entity's name.
            row.CompGroupNum = FindComponentGrouping(componentSorter, component);

            // Every matching shoulder assembly writes the row, so the last matching group wins. If
            // none matches, AssemblyGroup keeps its initial value.
            foreach (ShoulderAssemblyGroup shoulderAssemblyGrp in shoulderAssemblyGroups)
            {
                foreach (ShoulderAssembly shoulderAssm in shoulderAssemblyGrp.ContainedShoulderAssemblies)
                {
                    if (shoulderAssm.ParentComponent.ID.Equals(component.ID))
                    {
                        row.AssemblyGroup = shoulderAssemblyGrp.GroupNum;
                    }
                }
            }
        }

        /// <summary>
        /// Adds rough-opening sizes, flush cripple plies, shoulder group IDs and first-cripple
        /// dimensions for an opening assembly.
        /// </summary>
        private void FillOpeningData(ComponentMasterRow row, OpeningAssembly opening, List<ShoulderAssemblyGroup> shoulderAssemblyGroups)
        {
            row.IsCustomComponent = false;
            // Width and RoughWidth, and likewise CompHeight and RoughHeight, are converted from
            // the same rough-opening properties, so each pair holds equal values.
            row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, opening.ContainedRoughOpening.Properties.RoughOpeningWidth);
            row.CompHeight = ConvertUtils.ConvertDistanceToReportInternal(units, opening.ContainedRoughOpening.Properties.RoughOpeningHeight);
            RoughOpeningProperties ro = opening.ContainedRoughOpening.Properties;
            row.RoughHeight = ConvertUtils.ConvertDistanceToReportInternal(units, ro.RoughOpeningHeight);
            row.RoughWidth = ConvertUtils.ConvertDistanceToReportInternal(units, ro.RoughOpeningWidth);
            row.HeaderHeight = ConvertUtils.ConvertDistanceToReportInternal(units, ro.RoughOpeningTopHeight);

            int leftFlushHeaderCripplePly, rightFlushHeaderCripplePly;
            // The boolean selects header cripples (true) or sill cripples (false).
            WallUtils.GetFlushCripplePlies(opening, true, out leftFlushHeaderCripplePly, out rightFlushHeaderCripplePly);

            int leftFlushSillCripplePly, rightFlushSillCripplePly;
            WallUtils.GetFlushCripplePlies(opening, false, out leftFlushSillCripplePly, out rightFlushSillCripplePly);

            row.LeftFlushHeaderCripplePly = leftFlushHeaderCripplePly;
            row.RightFlushHeaderCripplePly = rightFlushHeaderCripplePly;
            row.LeftFlushSillCripplePly = leftFlushSillCripplePly;
            row.RightFlushSillCripplePly = rightFlushSillCripplePly;

            ShoulderAssemblyGroup left;
            ShoulderAssemblyGroup right;
            // Both out groups are read without a null check, so GetLeftAndRightShoulders must
            // return a group on each side.
            ShoulderAssemblyUtility.GetLeftAndRightShoulders(shoulderAssemblyGroups, opening, out left, out right);
            row.LeftShoulderID = left.GroupNum;
            row.RightShoulderID = right.GroupNum;

            //these guys should always be here even if we didn't build ROs in the studs.
                OpeningAssemblyProperties header = opening.Properties;
                // The same measure-from setting applies to both the header and sill dimension
                // segments below.
                FirstCrippleDimensionFrom measureFrom = opening.ParentWall.AutoDimensionProps.DimensionFirstCrippleFrom;
                LineSeg headerDim = opening.FirstCrippleDimensionSeg(Daldaren.Member.MemberType.HeaderCripple, measureFrom, opening.ParentWall.AutoDimensionProps.NonSlopedPanelMeasureFrom);
                // With no header cripples, header cripple fillers serve as the fallback dimension
                // segment.
                if (headerDim == null)  //so we don't have a set of header cripples. Try for sill cripples
                    headerDim = opening.FirstCrippleDimensionSeg(Daldaren.Member.MemberType.HeaderCrippleFiller, measureFrom, opening.ParentWall.AutoDimensionProps.NonSlopedPanelMeasureFrom);
                if (headerDim != null)
                {                    
                    row.FirstHeaderCripple = ConvertUtils.ConvertDistanceToReportInternal(units,headerDim.Length());
                    // With EqualSpaced layout the wall's common stud spacing is reported;
                    // otherwise the opening's own header cripple spacing is used. For example, a
                    // wall at 16 with the opening set to 12 reports 16 when EqualSpaced and 12
                    // otherwise, before conversion.
                    float dist = (header.HeaderCrippleLayout == CrippleLayoutEnum.EqualSpaced) ? //we use our default studspacing
                                                        ((IWoodWall)opening.ParentWall).Properties.CommonStudProps.StudSpacing : header.HeaderCrippleSpacing;
                    row.HeaderCrippleSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, dist);
                }
                else
                {
                    // -1000 marks that there is no header cripple or filler dimension for this
                    // opening.
                    row.FirstHeaderCripple = -1000;
                    row.HeaderCrippleSpacing = -1000;
                }

                // Sill cripples have no filler fallback, unlike the header branch.
                LineSeg sillDim = opening.FirstCrippleDimensionSeg(Daldaren.Member.MemberType.SillCripple, measureFrom, opening.ParentWall.AutoDimensionProps.NonSlopedPanelMeasureFrom);
                if(sillDim != null)
                {
                    row.FirstSillCripple = ConvertUtils.ConvertDistanceToReportInternal(units,sillDim.Length());
                    float dist = (header.SillCrippleLayout == CrippleLayoutEnum.EqualSpaced) ?
                        ((IWoodWall)opening.ParentWall).Properties.CommonStudProps.StudSpacing : header.SillCrippleSpacing;
                    row.SillCrippleSpacing = ConvertUtils.ConvertDistanceToReportInternal(units, dist);
                }
                else
                {
                    row.FirstSillCripple = -1000;
                    row.SillCrippleSpacing = -1000;
                }
        }

        /// <summary>
        /// Turns a row into a custom-component rough-opening row. The name comes from the opening
        /// label and the width and height come from the opening, while all cripple and rough fields
        /// get the -1000 marker. Because it overwrites Name, it must run after FillGeneralInfo.
        /// </summary>
        private void FillCustomData(ComponentMasterRow row, CustomComponent custom, IWoodWall wall, RoughOpeningProperties openingProps)
        {
            row.Name = openingProps.Label;
            row.IsCustomComponent = true;
            row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, openingProps.RoughOpeningWidth);
            row.CompHeight = ConvertUtils.ConvertDistanceToReportInternal(units, openingProps.RoughOpeningHeight);
            row.FirstHeaderCripple = -1000f;
            row.HeaderCrippleSpacing = -1000;
            row.FirstSillCripple = -1000;
            row.HeaderHeight = -1000f;
            row.SillCrippleSpacing = -1000;    
            row.RoughHeight = -1000f;
            // RoughWidth and RoughHeight are -1000 here even though Width and CompHeight hold the
            // opening's rough size.
            row.RoughWidth = -1000;

        }

        /// <summary>
        /// Fills name, size, extents and cripple measure-from for components that are neither
        /// openings nor custom components. Extents are computed the same way as in FillGeneralInfo.
        /// </summary>
        private void FillOtherComponentInfo(ComponentMasterRow row, IWoodWall wall, IWoodWallComponent component,
                                        WallComponent comp)
        {
            row.Name = component.EntityName;

            //Get component size. When this is a sloped wall, the widths and heights can end up strange, so if this is 
            //such a thing, don't report a Height
            var size = WallUtils.GetComponentSize(component, false);
            row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, (float)size.Width);
            // Height is reported as 0 whenever the wall is raked on either side or has a stepped
            // rake segment on either side. Otherwise the converted component height is used.
            row.CompHeight = (wall as ICommonWallStructural).IsRaked(true) ||
                             (wall as ICommonWallStructural).IsRaked(false) ||
                             wall.ContainsSteppedRakeSeg(true) || wall.ContainsSteppedRakeSeg(false)
                                 ? 0f
                                 : ConvertUtils.ConvertDistanceToReportInternal(units, (float)size.Height);

            //We don't need to worry about the sloped side here, because I have already swapped the start and end vertices
            //based on this, which means the first extent will always be the left-most anyway. Unless we are mirrored. Need to know about that.
            float extraDist = WallUtils.WallExtraComponentDistance(wall);

            //Extent and left-most, right-most don't seem to work right. This i something I found computed here.
            float extent_0, extent_1;
            component.Extents(out extent_0, out extent_1);
            row.LeftMost = (wall.StartsAtRightEnd ? wall.MirrorElevation(extent_1) : extent_0) - extraDist;
            row.LeftMost = ConvertUtils.ConvertDistanceToReportInternal(units, row.LeftMost);
            row.RightMost = (wall.StartsAtRightEnd ? wall.MirrorElevation(extent_0) : extent_1) - extraDist;
            row.RightMost = ConvertUtils.ConvertDistanceToReportInternal(units, row.RightMost);

            row.MeasureCrippleFrom = wall.AutoDimensionProps.DimensionFirstCrippleFrom;

        }

        /// <summary>
        /// Scans the dictionary keys and returns the group number of the first component whose name
        /// matches the entity's name, or -1 when none does. With duplicate names, the result
        /// depends on the dictionary's enumeration order.
        /// </summary>
        public static int FindComponentGrouping(Dictionary<WallComponent, int> componentGroups, IWoodWallComponent componentToFind)
        {
            foreach (WallComponent comp in componentGroups.Keys)
            {
                if (comp.ComponentName == componentToFind.EntityName)
                {
                    return componentGroups[comp];
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first WallComponent with the entity's name, or null when there is none.
        /// Names are the only link between entities and WallComponent objects.
        /// </summary>
        private WallComponent FindWallComponent(List<WallComponent> components, IWoodWallComponent comp)
        {
            foreach (WallComponent wc in components)
            {
                if (wc.ComponentName == comp.EntityName)
                {
                    return wc;
                }
            }
            return null;
        }
        #endregion QueryImplementation
    }
}
