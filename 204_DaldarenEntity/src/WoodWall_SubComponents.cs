/*
 * Builds and maintains the sub-component entities that make up a wood wall, all of which go into
 * Components through AddEntity. CreateFoundationComponents sets up the plates, the start, end and
 * common studs, and an optional cavity filler, and then refreshes blocking. The Get…Component
 * methods hand out stud tie, metal tie plate and bottom plate packer components, reusing an
 * existing one where the method looks for it. The user-modified designable entity methods pass
 * each request on to every component through IWoodWallComponent. The private region helpers filter
 * and trim Region2DCollections using segment overlap and the packer component's fabrication
 * regions.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.ModeledWall;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.DisplayProperties.DesignMembersProperties;
using Daldaren.Woodwall.Utilities;
using MemberType = Daldaren.Member.MemberType;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, ISelectableWithOthers, ISelectable, IWoodWall, IWall, IEntity, System.ICloneable, ISupportedModes, IEntityID, ILinearEntityLabel, IEntityLabel, IEntityParent, ISharedWall, IEntityContainer, IMemberReportable, IMemberReportableBase, IExposesMemberProblem, IDesignTag, IDesignStatus, IEngErrorsAndWarnings, IParticipateInEngineering, IOptionsEntity, ISelectableEx, IDraw, ILinearStructural, IStructural, ICommonWall, IDimensionContainer, ICheck3DInterior, IElevationViewOffset, ILinearQuickLevelInput, IModify, IGeometricModifyBase, IElevationViewCommonWall, IComparisonDataProvider, IWallEntityLabel, IExposesMemberProblemDesignSettable, ISimpleWall, IContainCreationTagData, IExportTBK, IMergeableWall, IStackableWallPanel, IStackable, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, IPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
    {
        private void CreateFoundationComponents()
        {
            // Both holdbacks come from the wall's intersection properties and are passed to the
            // bottom and top plates alike, so the two plate sets get the same start and end
            // holdbacks.
            Plates.HoldBack startHoldBack = GetStartHoldback(WallIntersectionProps);
            Plates.HoldBack endHoldBack = GetEndHoldback(WallIntersectionProps);
            AddEntity((IEntity)new BottomPlates(startHoldBack, endHoldBack));
            AddEntity((IEntity)new TopPlates(startHoldBack, endHoldBack));
            AddEntity((IEntity)new StartStuds(Properties.OuterStudProps));
            AddEntity((IEntity)new EndStuds(Properties.OuterStudProps));
            AddEntity((IEntity)new CommonStuds());
            // The filler entity is only created when an insulation material is set; a wall with no
            // insulation has no filler component at all.
            if (!Properties.WallCavityFillerProps.InsulationMaterialIsNone)
            {
                AddEntity((IEntity)new WallCavityFiller());
            }
            // Blocking is updated last, after the plates and studs have been added, seam blocking
            // first and then automatic blocking. The changed flag returned by both calls is
            // ignored.
            bool changed;
            ((IWoodWall)this).UpdateSeamBlocking(out changed);
            ((IWoodWall)this).UpdateAutomaticBlocking(out changed);
        }

        private void SetSubComponentProperties()
        {
            WoodWallProperties properties = Properties;
            // The explicit cast throws InvalidCastException if WallDisplayProperties is not a
            // DisplayWoodWallProperties.
            DisplayPropertiesBase displayProperties = (DisplayWoodWallProperties)WallDisplayProperties;
            // The casts to object make this a reference identity test, so any overridden equality
            // operator is bypassed.
            if ((object)properties != (object)displayProperties.GetBaseProperties())
            {
                _ = (WoodWallProperties)(object)((DisplayPropertiesBase)(DisplayWoodWallProperties)WallDisplayProperties).GetBaseProperties();
            }
        }

        private void RemoveBeamPocketsNotAbleToFabricate(EntityCollection components, IWoodWall woodWall)
        {
            // The loop runs backwards so that RemoveAt only shifts elements that have already been
            // visited, and no component is skipped.
            for (int index = components.Count - 1; index >= 0; index--)
            {
                if (components[index] is BeamPocket beamPocket && !beamPocket.ShouldFabricate())
                {
                    components.RemoveAt(index);
                }
            }
        }

        private int FindEndFurthestFromMember(IWoodWallMember member, FPoint end0, FPoint end1)
        {
            LineEq lineEq = new LineEq(((IWallMember)member).Start, ((IWallMember)member).End);
            // Squared distances are compared because they keep the same order as true distances
            // without a square root.
            float x = lineEq.DistanceSq(end0);
            float y = lineEq.DistanceSq(end1);
            // Returns 1 when end1 is at least as far from the member's line as end0, including a
            // tie, and 0 only when end0 is strictly farther. For example, squared distances of 4
            // and 9 give 1.
            return !(x > y) ? 1 : 0;
        }

        public StudTieComponent GetStudTieComponent(bool systemGenerated)
        {
            StudTieComponent studTieComponent = null;
            // Only the first existing component whose SystemGenerated flag matches is reused.
            // Components with the other flag are left alone, so a wall can hold one of each.
            foreach (StudTieComponent existingComponent in EntityEnumerableUtilities.GetAllEntitiesOfType(Components, typeof(StudTieComponent), false))
            {
                if (existingComponent.SystemGenerated == systemGenerated)
                {
                    studTieComponent = existingComponent;
                    break;
                }
            }
            // A new component is added to the wall when none matches, so the next call with the
            // same flag finds and reuses it.
            if (studTieComponent == null)
            {
                studTieComponent = new StudTieComponent(systemGenerated);
                AddEntity((IEntity)studTieComponent);
            }
            return studTieComponent;
        }

        public MetalTiePlateComponent GetMetalTiePlateComponent(bool systemGenerated)
        {
            // Unlike the stud tie getter, this never looks for an existing component, so each call
            // adds another metal tie plate component to the wall.
            MetalTiePlateComponent metalTiePlateComponent = new MetalTiePlateComponent(systemGenerated);
            AddEntity((IEntity)metalTiePlateComponent);
            return metalTiePlateComponent;
        }

        public BottomPlatePackerComponent GetBottomPlatePackerComponent()
        {
            BottomPlatePackerComponent bottomPlatePackerComponent = null;
            // Returns null when packers are disabled for this wall.
            // AdjustRegionsForBottomPlatePackers accepts that null and leaves the regions
            // unchanged.
            if (BottomPlatePackerComponent.WallHasBottomPlatePackersEnabled(this))
            {
                // The first packer component found is reused, and one is created only if none
                // exists.
                bottomPlatePackerComponent = (BottomPlatePackerComponent)(object)Components.FirstOrDefault((WoodWallComponentEntity c) => (object)c is BottomPlatePackerComponent);
                if (bottomPlatePackerComponent == null)
                {
                    bottomPlatePackerComponent = new BottomPlatePackerComponent();
                    AddEntity((IEntity)bottomPlatePackerComponent);
                }
            }
            return bottomPlatePackerComponent;
        }

        public override void ClearUserModifiedDesignableEntities()
        {
            foreach (WoodWallComponentEntity component in Components)
            {
                ((IWoodWallComponent)component).ClearUserModifiedDesignableEntities();
            }
        }

        public bool UserModifiedDesignableEntitiesExist()
        {
            foreach (WoodWallComponentEntity component in Components)
            {
                // Stops at the first component that reports user-modified entities, so the
                // components after it are not queried.
                if (((IWoodWallComponent)component).UserModifiedDesignableEntitiesExist())
                {
                    return true;
                }
            }
            return false;
        }

        public void RemoveUserDesignableEntities(List<Daldaren.Shared.DisplayProperties.DesignMembersProperties.MemberType> changedTypes)
        {
            foreach (WoodWallComponentEntity component in Components)
            {
                ((IWoodWallComponent)component).RemoveUserDesignableEntities(changedTypes);
            }
        }

        public void CheckUserModifiedDesignableEntities()
        {
            foreach (WoodWallComponentEntity component in Components)
            {
                ((IWoodWallComponent)component).CheckUserModifiedDesignableEntities();
            }
        }

        public void UpdateNonStructuralMembers()
        {
            ((IModeledWall)(object)MemberProblem).NonStructuralMembers.Clear();
            foreach (WoodWallComponentEntity component in Components)
            {
                ((IWoodWallComponent)component).CheckNonStructuralDesignableEntities();
            }
        }

        private Region2DCollection FindValidCrippleRegions(LineSeg crippleSeg, Region2DCollection regions, float overlapTolerance)
        {
            Region2DCollection region2DCollection = new Region2DCollection();
            LineSeg overlapSeg = default(LineSeg);
            foreach (Region2D region in regions)
            {
                // Each region is flattened to a segment on the x axis at y = 0, so the overlap
                // test compares x extents only. The cripple segment has to lie on that same axis
                // for the test to mean anything.
                LineSeg existingSeg = new LineSeg(new FPoint(region.XStart, 0f), new FPoint(region.XEnd, 0f));
                // The overlap length must be strictly greater than overlapTolerance. For example,
                // region 0–10 against cripple 8–14 overlaps by 2, so the region is kept with a
                // tolerance of 1.5 but dropped with a tolerance of 2. Regions that only touch at
                // an end are dropped for any tolerance of zero or more.
                if (existingSeg.Overlap(crippleSeg, Units.ToleranceDistance, out overlapSeg, 0.0025f) && FloatingPointExtensions.IsGreaterThan(overlapSeg.Length(), overlapTolerance, 0f))
                {
                    region2DCollection.Add(region);
                }
            }
            return region2DCollection;
        }

        private void AdjustRegionsForBottomPlatePackers(ref Region2DCollection availableRegionsPlates, BottomPlatePackerComponent bottomPlatePackerComponent)
        {
            if (bottomPlatePackerComponent != null)
            {
                Region2DCollection regionsToFabricateIn = bottomPlatePackerComponent.RegionsToFabricateIn;
                // Packer regions are removed from a copy, so the caller's collection stays
                // untouched unless the result is accepted.
                Region2DCollection region2DCollection = new Region2DCollection(availableRegionsPlates);
                region2DCollection.Remove(regionsToFabricateIn);
                // If removing the packer regions leaves nothing, for example when plates span
                // 0–100 and packers cover 0–100 too, the original plate regions are kept instead
                // of an empty set.
                if (region2DCollection.Any())
                {
                    availableRegionsPlates = region2DCollection;
                }
            }
        }
    }
}
