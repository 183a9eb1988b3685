/*
 * Adjusts and queries the framing of a wall opening, which includes a header, sills, supports, a
 * filler bottom nailer and a contained rough opening. ModifyFillerBottomNailer thins a nailer
 * member against the wall thickness and the header assembly depth, and returns the depth it
 * settled on. A family of region getters collects the 2D regions of header, header-sill,
 * window-sill and support members. UserModifiedRegions and CalculateUserModifiedTrimmerHeight
 * build on those getters, and CalculateHeaderOffset turns a header position into an offset. Mirror
 * and ReplaceMaterial write changes back both to this opening's properties and to the parent
 * wall's material properties.
 */
using System;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.MemberProblem;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Utilities.OIPolygon;
using Daldaren.Shared.DisplayProperties.Wall;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using Daldaren.Materials;
using Daldaren.Woodwall.LabelsAndDrawing;
using Daldaren.ServiceInterfaces;
using Daldaren.FabricatedItems.Interfaces;
using Daldaren.ServiceInterfaces.BuildingCode;
using Daldaren.ServiceInterfaces.FramingConventions;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.Materials;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Woodwall;
using LormeNix.Settings;
using Daldaren.Randy.ModelData;
using Daldaren.ModeledWall.Interface;
using Daldaren.Shared.DisplayProperties.Wall.Blocking.Rim;
using Daldaren.ServiceInterfaces.StrategyPattern;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;
    public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
    {
        #region Filler Nailer

        /// <summary>
        /// Returns the depth the nailer should use, which is the incoming depth unless one of the
        /// thinning branches replaces it. A nailer whose top is at or below the header bottom is
        /// returned untouched. The depth logic runs only outside the Panel configuration. In that
        /// configuration only the height fallback at the end can thin the member. The _thinned flag
        /// decides whether that fallback runs.
        /// </summary>
        private static float ModifyFillerBottomNailer(IWoodWallMember member, OpeningAssembly opening, float depth)
        {
            if (opening.HeaderBottom >= member.TopHeight)
                return depth;

            bool _thinned = false;
            if (!ProgramConfiguration.IsCurrentConfiguration(Configuration.Panel))
            {
                float _wallThickness = ((ISimpleWall)opening.ParentWall).Thickness;
                float _assemblyDepth, _headerDepth;
                // Precondition: InternalEntities must hold at least one IHeader, or First throws,
                // and that header must be a WoodWallHeader, or the cast throws. Only the first
                // header found is used.
                WoodWallHeader _header = (WoodWallHeader)EntityEnumerableUtilities.Filter(opening.InternalEntities, false, new Type[] { typeof(IHeader) }).First();
                // Fills in two values. _assemblyDepth and _headerDepth are then compared against
                // the wall thickness to choose between the two thinning branches.
                opening.GetHeaderAssemblyThickness(_header, out _assemblyDepth, out _headerDepth);

                // This branch is taken when the space left beside the header can hold the
                // assembly. For example, a wall of 5.5 with a header of 3.5 leaves 2.0, which is
                // at least an assembly depth of 1.5. All comparisons here use
                // Units.ToleranceDistance rather than exact float equality.
                if ((_wallThickness - _headerDepth).IsGreaterThanOrEqual(_assemblyDepth, Units.ToleranceDistance))
                {
                    // A header that fills the whole wall thickness leaves no space to fill, so
                    // nothing is thinned in this branch and the fallback below may apply.
                    if (_headerDepth.IsNotEqual(_wallThickness, Units.ToleranceDistance))
                    {
                        if ((_wallThickness - _headerDepth).IsGreaterThan(0f, Units.ToleranceDistance))
                        {
                            // In the example above, depth becomes 5.5 - 3.5 = 2.0. The member is
                            // thinned to that depth with the exterior side passed as the fixed
                            // side.
                            depth = _wallThickness - _headerDepth;
                            member.Thin(false, depth, member.Properties.ThinWidth, ThinDepthFixedSideType.Exterior, ThinWidthFixedSideType.Top, member.Properties.MaterialPicker, OrientationModification.None);
                            _thinned = true;
                        }

                        // Each header member whose bottom-plate view polygon overlaps the nailer's
                        // triggers a second Thin call, this time with the interior side fixed. If
                        // the step above did not run, this call uses whatever depth holds, which
                        // is the incoming value.
                        foreach (IWoodWallMember _headerMember in _header.InternalEntities)
                        {
                            if (_headerMember.BottomPlateViewPolygon.Intersect(member.BottomPlateViewPolygon))
                            {
                                member.Thin(false, depth, member.Properties.ThinWidth, ThinDepthFixedSideType.Interior, ThinWidthFixedSideType.Top, member.Properties.MaterialPicker, OrientationModification.None);
                                _thinned = true;
                            }
                        }
                    }
                }
                else if (_assemblyDepth.IsNotEqual(0f, Units.ToleranceDistance) && _assemblyDepth.IsGreaterThan(0f, Units.ToleranceDistance))
                {
                    // Here the assembly depth itself becomes the nailer depth, which is 1.5 in the
                    // example. The fixed sides are the reverse of the first branch: interior
                    // first, then exterior for members that overlap the header.
                    depth = _assemblyDepth;
                    member.Thin(false, depth, member.Properties.ThinWidth, ThinDepthFixedSideType.Interior, ThinWidthFixedSideType.Top, member.Properties.MaterialPicker, OrientationModification.None);
                    _thinned = true;

                    foreach (IWoodWallMember _headerMember in _header.InternalEntities)
                    {
                        if (_headerMember.BottomPlateViewPolygon.Intersect(member.BottomPlateViewPolygon))
                        {
                            member.Thin(false, depth, member.Properties.ThinWidth, ThinDepthFixedSideType.Exterior, ThinWidthFixedSideType.Top, member.Properties.MaterialPicker, OrientationModification.None);
                            _thinned = true;
                        }
                    }
                }
            }

            // This is the fallback for when no depth thinning happened. If the header bottom is
            // above the member bottom, the member's width is cut to that gap and its bottom is
            // kept fixed. For example, a header bottom at 82.0 and a member bottom at 80.5 give a
            // width of 1.5.
            if (!_thinned && opening.HeaderBottom > member.BottomHeight)
            {
                float _width = Math.Abs(opening.HeaderBottom - member.BottomHeight);
                member.Thin(false, member.Properties.ThinDepth, _width, ThinDepthFixedSideType.Interior, ThinWidthFixedSideType.Bottom, member.Properties.MaterialPicker, OrientationModification.None);
            }
            // The caller gets the original depth back unless it was replaced in one of the two
            // branches. A width-only thin does not change it.
            return depth;
        }

        #endregion

        #region Element Access
        /// <summary>
        /// Identifies every instance of this class as the Opening component type.
        /// </summary>
        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.Opening; }
        }

        /// <summary>
        /// A fixed value of 500 that does not depend on instance state.
        /// </summary>
        public override int SortValue
        {
            get { return 500; }
        }

        /// <summary>
        /// Together with CanBeAutoBroken below, this reports that an opening assembly can be broken
        /// neither by hand nor automatically.
        /// </summary>
        public override bool CanBeBroken
        {
            get { return false; }
        }

        public override bool CanBeAutoBroken
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the regions that stand in for this opening when it is user-modified. Empty
        /// material regions give an empty result. When the header is shared, the material regions
        /// are split at the lowest Y of the header and all header sills, giving at most two
        /// bounding regions (above and below). If the header is not shared, or the split produced
        /// nothing, the material regions are returned as they are.
        /// </summary>
        public override Woodwall.Utilities.Region2DCollection UserModifiedRegions
        {
            get
            {
                Region2DCollection _result = new Region2DCollection();
                Region2DCollection _wallEntities = MaterialRegions;

                if (_wallEntities.Count > 0)
                {
                    if (ShareHeader)
                    {
                        Region2DCollection _regions = HeaderRegions;
                        // The sills are merged into the header regions so that the split height
                        // accounts for a header sill that sits below the header.
                        _regions.Add(AllHeaderSillRegions);
                        if (_regions.Count > 0)
                        {
                            // Both halves are split at the same height. For example, with a
                            // header-and-sill bottom at 84, one group is everything above 84 and
                            // the other is everything below. Each non-empty group is then
                            // collapsed to a single bounding region.
                            Region2DCollection _regionsAbove = _wallEntities.GetEverythingAbove(_regions.BottomMostY);
                            Region2DCollection _regionsBelow = _wallEntities.GetEverythingBelow(_regions.BottomMostY);

                            if (!_regionsAbove.IsEmpty())
                                _result.Add(_regionsAbove.BoundingRegion);
                            if (!_regionsBelow.IsEmpty())
                                _result.Add(_regionsBelow.BoundingRegion);
                        }
                    }

                    // This covers a header that is not shared, header and sill regions that are
                    // empty, or both halves being empty. In each case every material region is
                    // returned instead.
                    if (_result.IsEmpty())
                    {
                        _result.Add(_wallEntities);
                    }
                }
                return _result;
            }
        }
        /// <summary>
        /// Returns an empty collection when there is no header. A truss header has no Header-type
        /// members to collect, so its regions are cut out of the wall. Those are the wall regions
        /// minus plates, between the complete header extents, and above the top of the absolute
        /// rough opening hole. For any other header, the regions of its members whose Type is
        /// Header are gathered.
        /// </summary>
        public Woodwall.Utilities.Region2DCollection HeaderRegions
        {
            get
            {
                Region2DCollection _headerRegions = new Region2DCollection();
                IHeader _header = Header;
                if (_header != null)
                {
                    if (_header is WoodWallTrussHeader)
                    {
                        float _top = roughOpening.CalcAbsoluteOpeningHolePolygon(ParentWall, false).Top();
                        float _boteReference, _topReference;
                        // Supplies the bottom and top Y bounds that limit the wall regions to the
                        // header band, before the regions are trimmed to what lies above the
                        // opening top.
                        GetCompleteHeaderExtents(out _boteReference, out _topReference);

                        Region2DCollection _regions = parentWall.GetWallRegionsMinusPlates();
                        _headerRegions = _regions.GetEverythingBetween(_boteReference, _topReference).GetEverythingAbove(_top);
                    }
                    else
                    {
                        // Only members typed Header are added, so doublers, multiply members and
                        // other parts of the header assembly are left out of these regions.
                        foreach (IWoodWallMember _wallMember in EntityEnumerableUtilities.GetAllEntitiesOfType(_header, typeof(IWoodWallMember), false))
                        {
                            if (_wallMember.Type == MemberType.Header)
                                _headerRegions.Add(_wallMember.Regions);
                        }
                    }
                }
                return _headerRegions;
            }
        }

        /// <summary>
        /// Gathers the regions of every member returned by GetHeaderSupports into one new
        /// collection. The collection is empty when there are none.
        /// </summary>
        public Woodwall.Utilities.Region2DCollection HeaderSupportRegions
        {
            get
            {
                Region2DCollection _supportRegions = new Region2DCollection();
                foreach (IWoodWallMember _wallMember in GetHeaderSupports())
                {
                    _supportRegions.Add(_wallMember.Regions);
                }
                return _supportRegions;
            }
        }

        /// <summary>
        /// Collects the HeaderSill members found by searching the whole opening assembly. Sills
        /// that run outside the header, for example over the jacks, are included.
        /// </summary>
        private Woodwall.Utilities.Region2DCollection AllHeaderSillRegions
        {
            get
            {
                Region2DCollection _sillRegions = new Region2DCollection();
                foreach (IWoodWallMember _wallMember in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IWoodWallMember), true))
                {
                    if (_wallMember.Type == MemberType.HeaderSill)
                        _sillRegions.Add(_wallMember.Regions);
                }
                return _sillRegions;
            }
        }

        /// <summary>
        /// Like AllHeaderSillRegions, but the search starts at the header rather than at the whole
        /// assembly, so only sills found under it count. The result is empty when there is no
        /// header.
        /// </summary>
        private Woodwall.Utilities.Region2DCollection HeaderOnlyHeaderSillRegions
        {
            get
            {
                Region2DCollection sillRegions = new Region2DCollection();
                IHeader header = Header;
                if (header != null)
                {
                    foreach (IWoodWallMember _wallMember in EntityEnumerableUtilities.GetAllEntitiesOfType(header, typeof(IWoodWallMember), true))
                    {
                        if (_wallMember.Type == MemberType.HeaderSill)
                            sillRegions.Add(_wallMember.Regions);
                    }
                }
                return sillRegions;
            }
        }

        /// <summary>
        /// Collects the regions of WindowSillMember members in the assembly. These are distinct
        /// from the header sills collected above.
        /// </summary>
        public Region2DCollection SillRegions
        {
            get
            {
                Region2DCollection sillRegions = new Region2DCollection();
                foreach (IWoodWallMember _wallMember in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IWoodWallMember), true))
                {
                    if (_wallMember.Type == MemberType.WindowSillMember)
                        sillRegions.Add(_wallMember.Regions);
                }
                return sillRegions;
            }
        }

        /// <summary>
        /// Calculates the additional offset of the header if it has been moved so it is not covering the base plate
        /// </summary>
        public void CalculateHeaderOffset(float headerRegion)
        {
            float _xRoughLeft, _xRoughRight, _yRoughBot, _yRoughTop;
            // Only the rough bottom from these extents feeds the exterior test below.
            GetOpeningExtents(out _xRoughLeft, out _xRoughRight, out _yRoughBot, out _yRoughTop);

            // Header locations other than Exterior and Interior leave HeaderOffset unchanged.
            if (properties.HeaderLocation == MemberWallFacingSide.Exterior)
            {
                // The offset is zero when the given height is below the rough opening bottom, or
                // exactly equal to the headerBottom field. That equality is an exact float
                // comparison, not a tolerance check.
                if (headerRegion < _yRoughBot || headerRegion.Equals(headerBottom))
                {
                    Properties.HeaderOffset = UnitsFactory.DefaultInstance.DistanceToInternal(0);
                }
                else
                {
                    // Otherwise the offset is the distance from the rough opening top height. For
                    // example, a rough opening top of 82 with a header region at 85 gives an
                    // offset of 3.
                    Properties.HeaderOffset = Math.Abs(headerRegion - ContainedRoughOpening.Properties.RoughOpeningTopHeight);
                }
            }
            else if (properties.HeaderLocation == MemberWallFacingSide.Interior)
            {
                // On the interior side the reference is the top of the available regions. The
                // offset is zero above that top or at exactly headerTop.
                if (headerRegion > (AvailableRegions.TopMostY) || headerRegion.Equals(headerTop))
                {
                    Properties.HeaderOffset = UnitsFactory.DefaultInstance.DistanceToInternal(0);
                }
                else
                {
                    // For example, an available top of 96 with a header region at 90 gives an
                    // offset of 6.
                    Properties.HeaderOffset = Math.Abs(AvailableRegions.TopMostY - headerRegion);
                }

            }
        }

        /// <summary>
        /// Returns the height where the header is sitting based on its current header assembly.
        /// </summary>
        public float CalculateUserModifiedTrimmerHeight()
        {
            // Stays 0 when no header or sill regions exist, so callers cannot tell that case from
            // a real height of zero.
            float result = 0.0f;

            Region2DCollection regions = HeaderRegions;
            // Sills that run over the jacks count only when header sills are included as well.
            // Otherwise only the sills inside the header can lower the result.
            if (Properties.IncludeHeaderSill && Properties.RunHeaderSillOverJacks)
            {
                regions.Add(AllHeaderSillRegions);
            }
            else
            {
                regions.Add(HeaderOnlyHeaderSillRegions);
            }

            // The lowest Y wins. For example, a header bottom at 82 with a header sill at 80.5
            // returns 80.5.
            if (!regions.IsEmpty())
                result = regions.BottomMostY;

            return result;
        }

        #endregion

        #region externally-used methods

        /// <summary>
        /// A change at the wall start moves the whole opening by the same length.
        /// </summary>
        public override void UpdateForWallStartChange(float extendLength)
        {
            Shift(extendLength);
        }

        /// <summary>
        /// The steps run in a fixed order: the left/right properties are mirrored, the door swing
        /// is flipped, the manual placement is reapplied if the opening is user-modified, and
        /// finally the user-modified designable entities are mirrored.
        /// </summary>
        public override void Mirror()
        {
            MirrorProps();

            // Mirror the contained rough opening direction
            ContainedRoughOpening.FlipDoorSwingDirection();

            //mirror the reference point.
            if (this.UserModified)
            {
                // The rough opening's center reference is used as the X of a point with Y = 0.
                // That point is moved through the wall's plan-view transformer to get the origin
                // that is handed to ApplyManualTransform.
                FPoint _origin = (FPoint)parentWall.PlanViewTransformer.Move(new FPoint(this.roughOpening.CenterReferenceLocation, 0));
                ApplyManualTransform(_origin);                
            }
            
            this.MirrorUserModifiedDesignableEntities();
        }

        /// <summary>
        /// Mirroring the properties is handed off entirely to MirrorLRProps on the properties
        /// object.
        /// </summary>
        protected override void MirrorProps()
        {
            this.properties.MirrorLRProps();
        }

        /// <summary>
        /// Used to replace the material of the detail using the material type
        /// </summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            // Without a parent wall nothing is changed, not even the opening's own properties.
            if (parentWall != null)
            {
                MemberType material = memberType;
                switch (material)
                {
                    // Header doubler and multiply member types fall through to a break, so a
                    // replacement for them is ignored.
                    case MemberType.HeaderDoublerEndVertical:
                    case MemberType.HeaderDoublerEndHorizontal:
                    case MemberType.HeaderDoublerMiddleVertical:
                    case MemberType.HeaderDoublerMiddleHorizontal:
                    case MemberType.HeaderDoublerMultiplyVertical:

                    case MemberType.HeaderDoublerMultiplyHorizontal:
                    case MemberType.HeaderMultiplyVertical:
                    case MemberType.HeaderMultiplyHorizontal:
                        break;

                    // This case updates only the opening's header material, through the design
                    // selection with the WallMembers_Header category. The wall's material
                    // properties are left alone.
                    case MemberType.Header:
                        Properties.HeaderMaterial = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers_Header, Properties.HeaderMaterial, replacementMaterial.SelectedInstanceMaterial);
                        break;

                    case MemberType.HeaderCap:
                        Properties.HeaderCapMaterial = NonDesignMaterialSelection.NewInstance(Properties.HeaderCapMaterial, replacementMaterial.SelectedInstanceMaterial);
                        // WoodWallMaterialProperties.NewInstance is given the current wall
                        // properties and its result is reassigned. Each case therefore replaces
                        // the wall's material properties object instead of editing one selection
                        // in place.
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderCapMaterialPicker, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.HeaderCapMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    // A bottom plate changes only the wall's shared NailerMaterial selection. No
                    // opening property is touched.
                    case MemberType.BottomPlate:
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties , WoodWallMaterialProperties.WoodWallMaterialSelectionType.NailerMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.NailerMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    // Every ply in the opening's filler bottom map gets the new material. The five
                    // wall ply pickers are then replaced one at a time, and each call chains on
                    // the result of the one before.
                    case MemberType.FillerBottomPlate:
                        Properties.FillerBottomMultiPlyMaterialMap.SetAllPlyMaterial(replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker1, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.FillerBottomMaterialPickerPlyOne, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker2, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.FillerBottomMaterialPickerPlyTwo, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker3, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.FillerBottomMaterialPickerPlyThree, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker4, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.FillerBottomMaterialPickerPlyFour, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.FillerBottomPlateMaterialPicker5, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.FillerBottomMaterialPickerPlyFive, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    case MemberType.FillerCripple:
                        Properties.FillerCrippleMaterial = NonDesignMaterialSelection.NewInstance(Properties.FillerCrippleMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties , WoodWallMaterialProperties.WoodWallMaterialSelectionType.CrippleOpeningMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.CrippleMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    // The filler top nailer, both header cripple nailers and the sill cripple
                    // nailer all write the same wall NailerMaterial selection, so the most recent
                    // replacement among them decides it.
                    case MemberType.FillerTopNailer:
                        Properties.FillerTopNailerMaterial = NonDesignMaterialSelection.NewInstance(Properties.FillerTopNailerMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.NailerMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.NailerMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    case MemberType.HeaderCrippleBottomNailer:
                        Properties.HeaderCrippleBottomNailerMaterial = NonDesignMaterialSelection.NewInstance(Properties.HeaderCrippleBottomNailerMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.NailerMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.NailerMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    // Header cripples, filler cripples and sill cripples share the wall's
                    // CrippleOpeningMaterial selection in the same way.
                    case MemberType.HeaderCripple:
                        Properties.HeaderCrippleMaterial = NonDesignMaterialSelection.NewInstance(Properties.HeaderCrippleMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.CrippleOpeningMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.CrippleMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    case MemberType.HeaderSill:
                        Properties.HeaderSillMaterial = NonDesignMaterialSelection.NewInstance(Properties.HeaderSillMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TypeHeaderSillMaterialPicker, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.HeaderSillMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    case MemberType.HeaderCrippleTopNailer:
                        Properties.HeaderCrippleTopNailerMaterial = NonDesignMaterialSelection.NewInstance(Properties.HeaderCrippleTopNailerMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.NailerMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.NailerMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    // King studs keep separate start-most and end-most selections, and both
                    // receive the new material before the pair is rebuilt.
                    case MemberType.King:
                        NonDesignMaterialSelection _startMost = NonDesignMaterialSelection.NewInstance(Properties.KingStudMat.Startmost, replacementMaterial.SelectedInstanceMaterial);
                        NonDesignMaterialSelection _endMost = NonDesignMaterialSelection.NewInstance(Properties.KingStudMat.Endmost, replacementMaterial.SelectedInstanceMaterial);
                        Properties.KingStudMat = StartEndMaterial.New(_startMost, _endMost);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.KingStudMaterialPicker, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.KingStudMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;
                    case MemberType.HeaderSillCripple:
                        Properties.SillCrippleMaterial = NonDesignMaterialSelection.NewInstance(Properties.SillCrippleMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.CrippleOpeningMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.CrippleMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;
                    case MemberType.HeaderSillCrippleNailer:
                        Properties.SillCrippleNailerMaterial = NonDesignMaterialSelection.NewInstance(Properties.SillCrippleNailerMaterial, replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.NailerMaterial, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.NailerMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    case MemberType.Trim:
                        // These reuse the _startMost and _endMost variables declared in the King
                        // case, which is allowed because all cases of a C# switch share one scope.
                        _startMost = NonDesignMaterialSelection.NewInstance(Properties.TrimmerMat.Startmost, replacementMaterial.SelectedInstanceMaterial);
                        _endMost = NonDesignMaterialSelection.NewInstance(Properties.TrimmerMat.Endmost, replacementMaterial.SelectedInstanceMaterial);
                        Properties.TrimmerMat = StartEndMaterial.New(_startMost, _endMost);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.TrimmerMaterialPicker, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.TrimmerMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    // The window sill follows the same pattern as the filler bottom plate: every
                    // ply in the map is set, then five wall pickers are replaced in sequence.
                    case MemberType.WindowSillMember:
                        Properties.SillMultiPlyMaterialMap.SetAllPlyMaterial(replacementMaterial.SelectedInstanceMaterial);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.WindowSillMaterialPicker1, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.WindowSillMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.WindowSillOpeningMaterial2, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.WindowSillMaterialPickerPlyTwo, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.WindowSillOpeningMaterial3, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.WindowSillMaterialPickerPlyThree, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.WindowSillOpeningMaterial4, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.WindowSillMaterialPickerPlyFour, replacementMaterial.SelectedInstanceMaterial));
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.WindowSillOpeningMaterial5, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.WindowSillMaterialPickerPlyFive, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    case MemberType.PackingStud:
                        _startMost = NonDesignMaterialSelection.NewInstance(Properties.PackingStudMat.Startmost, replacementMaterial.SelectedInstanceMaterial);
                        _endMost = NonDesignMaterialSelection.NewInstance(Properties.PackingStudMat.Endmost, replacementMaterial.SelectedInstanceMaterial);
                        Properties.PackingStudMat = StartEndMaterial.New(_startMost, _endMost);
                        parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(parentWall.Properties.MaterialProperties, WoodWallMaterialProperties.WoodWallMaterialSelectionType.PackingStudsMaterialPicker, NonDesignMaterialSelection.NewInstance(parentWall.Properties.MaterialProperties.PackingStudMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
                        break;

                    // Each safety rail's blocking selector is replaced. The wall's material
                    // properties are not updated for this type.
                    case MemberType.SillRimHeight:
                        foreach (SafetyRailBlockingProperties rimProp in Properties.SafetyRailProps.RailPropsCollection)
                        {
                            rimProp.BlockingMaterialSelector = NonDesignMaterialSelection.NewInstance(rimProp.BlockingMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                        }
                        break;

                    // Any member type not listed is ignored.
                    default:
                        break;
                }
            }
        }

        
        #endregion
    }
}
