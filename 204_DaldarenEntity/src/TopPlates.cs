/*
 * Models the plates across the top of a wall, with an optional capping plate above them, and turns
 * them into framing members. Most sizes, materials and properties are read from the parent wall on
 * each access, with fixed fallbacks when no wall is attached. Fabricate runs the base plate build
 * and then adds capping members along the wall's top rake segments and sets their holdbacks. The
 * FabricatePlate override turns top-plate regions into members. When it builds the outer plate, it
 * first calls UpdateOverlappedCollinearVTPs, which uses CheckHeldToCollinearPlateOverlap to decide
 * whether the outer-plate end holdbacks should cap a collinear neighbouring wall. Header support
 * studs, and which support settings the display properties show, depend on the wall's openings and
 * portal components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Woodwall.Utilities;
using LormeNix.Settings;
using LormeNix.DisplayProperties;
using Daldaren.Commonwall.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
    [Serializable]
    internal class TopPlates : Plates, ITopPlates, IEditablePlates
    {
        #region Properties
        /// <summary>
        /// Same lookup as Properties, but typed as TopPlateProperties so the capping-plate settings
        /// can be read. With no parent wall it falls back to TopPlateProperties.New().
        /// </summary>
        private TopPlateProperties TopPlateProperties
        {
            get
            {
                if (parentWall != null)
                {
                    return parentWall.Properties.TopPlateProps;
                }

                return TopPlateProperties.New();
            }
        }

        /// <summary>
        /// Gets the cappingPlate plate properties
        /// </summary>
        public override PlateProperties Properties
        {
            get
            {
                if (parentWall != null)
                {
                    return parentWall.Properties.TopPlateProps;
                }

                return TopPlateProperties.New();
            }
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Replaces the wall's top plate properties with a new instance that carries header
        /// properties built from the display header values. Requires a parent wall.
        /// </summary>
        protected override void UpdateHeaderProperties(DisplayHeaderProperties dispHeaderProps)
        {
            this.parentWall.Properties.TopPlateProps = TopPlateProperties.New_HeaderProps(Properties as TopPlateProperties, Shared.DisplayProperties.HeaderProperties.NewInstance(dispHeaderProps.HeaderProperties));
        }
        #endregion

        #region Plate Thickness/Width
        public override float PlateMaterialDepth
        {
            get
            {
                // Falls back to 3.5 inches, converted to internal units, when there is no wall or
                // the top plate picker has no selected material. Otherwise the selected material's
                // ActualDepth is returned.
                float plateDepth = UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, Shared.Units.LengthUnits.Inches);
                // Null check to allow for Dependency Injection scenarios
                if (parentWall != null && parentWall.Materials.TopPlateMaterialPicker.SelectedInstanceMaterial != null)
                {
                    plateDepth = parentWall.Materials.TopPlateMaterialPicker.SelectedInstanceMaterial.ActualDepth;
                }

                return plateDepth;
            }
        }
        
        /// <summary>
        /// Calculates the material width of the outer plate material
        /// </summary>
        public override float OuterPlateMaterialDepth
        {
            get
            {
                // Same fallback as PlateMaterialDepth, but reads the very-top plate picker, the
                // same picker FabricatePlate uses for outer plate members.
                float plateDepth = UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, Shared.Units.LengthUnits.Inches);
                // Null check to allow for Dependency Injection scenarios
                if (parentWall != null && parentWall.Materials.VeryTopPlateMaterialPicker.SelectedInstanceMaterial != null)
                {
                    plateDepth = parentWall.Materials.VeryTopPlateMaterialPicker.SelectedInstanceMaterial.ActualDepth;
                }

                return plateDepth;
            }
        }

        /// <summary>
        /// Gets the material width of the plate 
        /// </summary>
        public override float PlateMaterialWidth
        {
            get
            {
                // Falls back to 1.5 inches in internal units. A selected top plate material
                // replaces it with its GetMaterialWidth value.
                float plateWidth = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Shared.Units.LengthUnits.Inches);
                // Null check to allow for Dependency Injection scenarios
                if (parentWall != null && parentWall.Materials.TopPlateMaterialPicker.SelectedInstanceMaterial != null)
                {
                    plateWidth = parentWall.Materials.TopPlateMaterialPicker.SelectedInstanceMaterial.GetMaterialWidth();
                }

                return plateWidth;
            }
        }

        /// <summary>
        /// Null when there is no parent wall.
        /// </summary>
        protected override NonDesignMaterialSelection MaterialSelection
        {
            get
            {
                if (parentWall != null)
                {
                    return this.parentWall.Materials.TopPlateMaterialPicker;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Calculates the material width of the outer plate material
        /// </summary>
        public override float OuterPlateMaterialWidth
        {
            get
            {
                // Width counterpart of OuterPlateMaterialDepth, read from the very-top plate
                // picker.
                float plateWidth = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Shared.Units.LengthUnits.Inches);
                // Null check to allow for Dependency Injection scenarios
                if (parentWall != null && parentWall.Materials.VeryTopPlateMaterialPicker.SelectedInstanceMaterial != null)
                {
                    plateWidth = parentWall.Materials.VeryTopPlateMaterialPicker.SelectedInstanceMaterial.GetMaterialWidth();
                }

                return plateWidth;
            }
        }
        #endregion

        #region Query Methods

        #region Cappingplate Properties
        /// <summary>
        /// Gets/sets the cappingPlate plate start holdback amount.
        /// </summary>
        public HoldBack CappingPlateStartHoldback
        {
            get
            {
                // With no capping plate row, reading returns a new zero holdback and writing is
                // ignored. A successful write marks the row for undo/redo.
                OuterPlateRow outerPlate = GetOuterPlateRow(PlateType.CappingPlate);
                return outerPlate != null ? outerPlate.StartHoldback : HoldBack.NewInstance(0, false);
            }
            set
            {
                OuterPlateRow outerPlate = GetOuterPlateRow(PlateType.CappingPlate);
                if (outerPlate != null)
                {
                    outerPlate.StartHoldback = value;
                    MarkRowUndoRedoChanged(outerPlate);
                }
            }
        }

        /// <summary>
        /// Gets/sets the cappingPlate plate end holdback amount.
        /// </summary>
        public HoldBack CappingPlateEndHoldback
        {
            get
            {
                // Mirrors CappingPlateStartHoldback for the end of the capping row.
                OuterPlateRow outerPlate = GetOuterPlateRow(PlateType.CappingPlate);
                return outerPlate != null ? outerPlate.EndHoldback : HoldBack.NewInstance(0, false);
            }
            set
            {
                OuterPlateRow outerPlate = GetOuterPlateRow(PlateType.CappingPlate);
                if (outerPlate != null)
                {
                    outerPlate.EndHoldback = value;
                    MarkRowUndoRedoChanged(outerPlate);
                }
            }
        }

        /// <summary>
        /// Test if the capping plate start is user defined.
        /// Returns yes if there is no capping plate (since it has no holdback).
        /// </summary>
        /// <returns></returns>
        public bool IsCappingPlateStartUserDefined()
        {
            // The short-circuit means GetOuterPlateRow is consulted only when HasCappingPlate is
            // true. Without a capping plate the result is true.
            return !HasCappingPlate() || GetOuterPlateRow(PlateType.CappingPlate).IsStartUserDefined;
        }

        /// <summary>
        /// Test if the capping plate end is user defined.
        /// Returns yes if there is no capping plate (since it has no holdback).
        /// </summary>
        /// <returns></returns>
        public bool IsCappingPlateEndUserDefined()
        {
            return !HasCappingPlate() || GetOuterPlateRow(PlateType.CappingPlate).IsEndUserDefined;
        }
        #endregion

        /// <summary>
        /// True unless a capping plate exists and its row has no defined start connection, so a
        /// wall without a capping plate reports true.
        /// </summary>
        public bool IsCappingPlateStartConnectionDefined()
        {
            if (HasCappingPlate() && !(GetOuterPlateRow(PlateType.CappingPlate).IsStartConnectionDefined))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test as IsCappingPlateStartConnectionDefined, applied to the end connection.
        /// </summary>
        public bool IsCappingPlateEndConnectionDefined()
        {
            if (HasCappingPlate() && !(GetOuterPlateRow(PlateType.CappingPlate).IsEndConnectionDefined))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For the capping plate, returns the two lines bounding its depth according to the capping
        /// justification. Every other plate type uses the base lines.
        /// </summary>
        public override void GetPlateLines(PlateType plateType, out LineEq line1, out LineEq line2)
        {
            // Adjust for the square-edged capping plates, if applicable
            if (plateType == PlateType.CappingPlate)
            {
                float thickness = parentWall.Materials.CappingPlateMaterialPicker.SelectedInstanceMaterial.GetMaterialDepth();
                switch (TopPlateProperties.CappingPlateJustification)
                {
                    case MemberJustification.Primary:
                    default:
                        line1 = parentWall.PrimaryLine;
                        // Fsign evaluated at the secondary line's start point sets the offset
                        // direction, so line2 moves one cap thickness toward the secondary face.
                        // Any justification not listed falls into this primary case.
                        line2 = line1.ParallelDis(line1.Fsign(parentWall.SecondaryLineSegment.StartPoint) * thickness);
                        break;
                    case MemberJustification.Secondary:
                        line1 = parentWall.SecondaryLine;
                        line2 = line1.ParallelDis(line1.Fsign(parentWall.PrimaryLineSegment.StartPoint) * thickness);
                        break;
                    case MemberJustification.Centerline:
                        var centerline = new LineEq(parentWall.CenterSegment);
                        // The centerline case straddles the wall's center segment: a thickness of
                        // 3.5 puts the lines at -1.75 and +1.75.
                        line1 = centerline.ParallelDis((-thickness / 2f));
                        line2 = centerline.ParallelDis((thickness / 2f));
                        break;
                }
                return;
            }

            base.GetPlateLines(plateType, out line1, out line2);
        }

        /// <summary>
        /// Gets the drawing buffer for the entity at the specified view type
        /// </summary>
        /// <param name="viewType">view type to get the drawing buffer</param>
        /// <param name="args">Arguments used for generating drawingBuffers</param>
        /// <returns>the entity's drawing primitives</returns>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            // In plate editor mode, only rows of type PlateC1U or Outer are drawn. Each row caches
            // its buffer in LastDrawnPrimitives for this view, and all of them are grouped under
            // this entity's ID.
            if (InPlateEditorMode == true)
            {
                var mainGroup = new GroupPrimitive(ID, Primitive.VisibilityCheckType.Pixel);

                IEnumerable<IEntity> plateRows = this.GetAllEntitiesOfType(typeof(Daldaren.Entity.PlateRow), true);
                foreach (PlateRow plateRow in plateRows)
                {
                    if (plateRow.PlateType == PlateType.PlateC1U || plateRow.PlateType == PlateType.Outer)
                    {
                        DrawingBuffer drawingBuffer = plateRow.GetDrawingBuffer(viewType, args);
                        plateRow.LastDrawnPrimitives.SetBuffer(viewType, drawingBuffer);
                        mainGroup.Primitives.AddRange(drawingBuffer);
                    }
                }

                // The mask is built from the collected primitives, so it reflects only the rows
                // drawn above.
                mainGroup.SetMaskFromPrimitives();
                return new DrawingBuffer() { mainGroup };
            }
            return base.GetDrawingBuffer(viewType, args);
        }

        protected override Daldaren.Shared.Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            // Uses the cached junction mask for the given load-bearing and field-framed flags.
            return DrawingMaskCache.Junctions(loadBearing, fieldFramed);
        }

        private bool InPlateEditorMode
        {
            get
            {
                // Checked on every access, so a change of input mode takes effect on the next
                // draw.
                return ApplicationModeSettings.IsInputModeValid(StructureInputMode.PlateEditor);
            }
        }
        #endregion

        #region Constructors
        public TopPlates() : base()
        {
        }

        /// <summary>
        /// Constructs the plate with specified start and end holdbacks
        /// </summary>
        public TopPlates(HoldBack startHoldback, HoldBack endHoldback) : base(startHoldback, endHoldback)
        {
        }
        /// <summary>
        /// Used by CreateCopy.
        /// </summary>
        protected TopPlates(TopPlates platesToCopy) : base(platesToCopy)
        {
        }
        /// <summary>
        /// Serialization constructor. Restoring state is left to the base class.
        /// </summary>
        private TopPlates(SerializationInfo info, StreamingContext context) : base(info,context)
        {
        }
        #endregion

        #region Header Support Display
        /// <summary>
        /// Both flags start true. An opening whose header extends to the wall outer at its left
        /// end, or a portal start component, hides one side's support settings; the right-end test
        /// hides the other side's. StartsAtRightEnd swaps which of start and end counts as left, so
        /// on such a wall a left-side hit hides End.
        /// </summary>
        public void GetHeaderSupportDisplayInfo(out bool displayStartSupportProperties, out bool displayEndSupportProperties)
        {
            displayStartSupportProperties = true;
            displayEndSupportProperties = true;
            if (parentWall.Entities.Any(entity => entity is OpeningAssembly openingAssembly && openingAssembly.Properties.ExtendHeaderLeftEndMethod == Shared.DisplayProperties.ExtendHeaderEnum.ExtendToWallOuter) ||
                parentWall.Entities.Any(entity => entity is PortalWoodComponent component && component.StartComponent))
            {
                if (parentWall.StartsAtRightEnd)
                {
                    displayEndSupportProperties = false;
                }
                else
                {
                    displayStartSupportProperties = false;
                }
            }
            if (parentWall.Entities.Any(entity => entity is OpeningAssembly openingAssembly && openingAssembly.Properties.ExtendHeaderRightEndMethod == Shared.DisplayProperties.ExtendHeaderEnum.ExtendToWallOuter) ||
                parentWall.Entities.Any(entity => entity is PortalWoodComponent component && component.EndComponent))
            {
                if (parentWall.StartsAtRightEnd)
                {
                    displayStartSupportProperties = false;
                }
                else
                {
                    displayEndSupportProperties = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Need to override the base CalculateHeaderMemberOffset because parts of a Top Plate are not banded together.
        /// </summary>
        protected override float CalculateHeaderMemberOffset(Region2D startReg, Hashtable table)
        {
            // The offset is the gap from the start region's top down to the highest rectangle in
            // the table: YTop 100 with rectangle tops 90 and 95 gives 100 - 95 = 5.
            float maxTop = float.MinValue;
            foreach (HeaderStyleMemberProperties headerStyleMemberProperties in table.Keys)
            {
                FRect rect = table[headerStyleMemberProperties] as FRect;

                if (rect.Top > maxTop)
                {
                    maxTop = rect.Top;
                }
            }
            return (startReg.YTop - maxTop);
        }

        /// <summary>
        /// Tests if the specified type will have a plate
        /// </summary>
        /// <param name="type"></param>
        /// <returns>true if plate type has a plate</returns>
        public override bool ContainsPlateRow(PlateType type)
        {
            // Whether the capping row exists follows the HasCappingPlate setting, not whether a
            // row has been fabricated.
            if (type == PlateType.CappingPlate)
            {
                return TopPlateProperties.HasCappingPlate;
            }
            return base.ContainsPlateRow(type);
        }

        public override void Fabricate()
        {
            // Base plates are built first; the capping plate row is filled afterwards.
            base.Fabricate();

            if (TopPlateProperties.HasCappingPlate)
            {
                // Build the capping plate row
                NonDesignMaterialSelection cappingPlateMat = parentWall.Materials.CappingPlateMaterialPicker;
                // Centerline justification offsets the cap by half the leftover wall thickness: a
                // wall 5.5 thick with a 3.5 cap gives (5.5 - 3.5) / 2 = 1.
                float centerlineOffset = 0;
                if (TopPlateProperties.CappingPlateJustification == MemberJustification.Centerline)
                {
                    float thickness = cappingPlateMat.SelectedInstanceMaterial.GetMaterialDepth();
                    centerlineOffset = (parentWall.Thickness - thickness) / 2;
                }
                // Primary and Centerline build from the primary face; only Secondary builds from
                // the secondary face.
                bool buildOnPrimary = TopPlateProperties.CappingPlateJustification != MemberJustification.Secondary;
                WallMemberProperties wallMemberProps = WallMemberProperties.NewInstance(cappingPlateMat
                                                                                        , MemberType.CappingPlate
                                                                                        , MemberReduction.Uncut
                                                                                        , buildOnPrimary
                                                                                        , centerlineOffset
                                                                                        , OrientationModification.Normal
                                                                                        , WallMemberProductionStyle.Hybrid
                                                                                       );

                float materialWidth = cappingPlateMat.SelectedInstanceMaterial.GetMaterialWidth();

                OuterPlateRow cappingPlateRow = GetOuterPlateRow(PlateType.CappingPlate);

                // Adds one capping member per top rake segment, placed half the material width off
                // the segment and cut by vertical lines through the segment's end points. A null
                // result from the factory is skipped.
                foreach (LineSeg seg in parentWall.TopRakeSegments)
                {
                    LineEq startCutLine = seg.StartPoint.VerticalLine();
                    LineEq endCutLine = seg.EndPoint.VerticalLine();

                    LineEq newLine = new LineEq(seg).ParallelDis((materialWidth / 2.0f));

                    IWoodWallMember pWoodWallMem = WoodWallMemberFactory.NewIMemberInstance(cappingPlateRow, newLine, startCutLine, endCutLine, wallMemberProps);
                    if (pWoodWallMem != null)
                    {
                        cappingPlateRow.AddEntity(pWoodWallMem);
                    }
                }
                // Called once with true and once with false over the wall's StartMostX to EndMostX
                // range, after all capping members have been added.
                cappingPlateRow.FabricateHoldback(true, parentWall.StartMostX, parentWall.EndMostX);
                cappingPlateRow.FabricateHoldback(false, parentWall.StartMostX, parentWall.EndMostX);
            }
        }

        /// <summary>
        /// Adds a support stud assembly on each side of the header whose neighbouring component is
        /// neither an opening assembly nor a portal component. StartsAtRightEnd swaps the
        /// neighbours: the left support then checks endComponent instead of startComponent, and it
        /// is placed on the start side only when the wall does not start at its right end.
        /// </summary>
        public Region2DCollection FabricateHeaderSupports(Region2DCollection regionsToUse, IWoodWallComponent startComponent, IWoodWallComponent endComponent)
        {
            Region2DCollection supportRegions = new Region2DCollection();
            HeaderProperties headerProps = this.Properties.WallHeaderProperties;
            if ((parentWall.StartsAtRightEnd) 
                ? !(endComponent is IOpeningAssembly) && !(endComponent is IPortalWoodComponent) 
                : !(startComponent is IOpeningAssembly) && !(startComponent is IPortalWoodComponent))
            {
                supportRegions.__AddFast(CreateSupportStudAssembly(regionsToUse, 
                    headerProps.LeftSupportMaterial, 
                    !parentWall.StartsAtRightEnd));
            }
            if ((parentWall.StartsAtRightEnd)
                ? !(startComponent is IOpeningAssembly) && !(startComponent is IPortalWoodComponent)
                : !(endComponent is IOpeningAssembly) && !(endComponent is IPortalWoodComponent))
            {
                supportRegions.__AddFast(CreateSupportStudAssembly(regionsToUse, 
                    headerProps.RightSupportMaterial, 
                    parentWall.StartsAtRightEnd));
            }
            // The sorted result is also kept in _regions before it is returned.
            supportRegions.SortAndClean();
            _regions.Add(supportRegions);
            return supportRegions;
        }
        private Region2DCollection CreateSupportStudAssembly(Region2DCollection regionsToUse, NonDesignMaterialSelection material, bool isStartSide)
        {
            // The assembly width is the material's ActualWidth times its ply. On the start side
            // the bounding region starts at StartMostX; on the end side it ends at EndMostX.
            // Example: StartMostX 0, ActualWidth 1.5 and ply 2 give a start-side region from 0 to
            // 3.
            float xMin = regionsToUse.StartMostX;
            float xMax = regionsToUse.EndMostX;

            StudAssembly assembly = new StudAssembly();

            if (isStartSide)
            {
                xMax = xMin + (material.SelectedInstanceMaterial.ActualWidth * material.SelectedMaterialPly);
                assembly.RightFace = regionsToUse.StartMostX;
            }
            else
            {
                xMin = xMax - (material.SelectedInstanceMaterial.ActualWidth * material.SelectedMaterialPly);
                assembly.RightFace = regionsToUse.EndMostX - (material.SelectedInstanceMaterial.ActualWidth * material.SelectedMaterialPly);
            }

            Region2D downwallBoundingRegion = new Region2D(xMin, regionsToUse.BottomMostY, regionsToUse.TopMostY,
                xMax, regionsToUse.BottomMostY, regionsToUse.TopMostY);
            Region2DCollection pRegs = new Region2DCollection();
            // Each ply advances both faces by one ActualWidth, so the example above yields studs
            // between 0 and 1.5 and between 1.5 and 3. Each stud's region is removed from the
            // bounding region before the next is made. With ply 0 the loop does not run and the
            // result is empty.
            for (int i = 1; i <= material.SelectedMaterialPly; i++)
            {
                assembly.LeftFace = assembly.RightFace;
                assembly.RightFace = assembly.RightFace + material.SelectedInstanceMaterial.ActualWidth;

                Region2D pReg = this.CreateSupportStudMember(downwallBoundingRegion, assembly.LeftFace, assembly.RightFace, material);
                pRegs.__AddFast(pReg);
                downwallBoundingRegion.Remove(pReg);
            }
            pRegs.SortAndClean();
            return pRegs;
        }
        /// <summary>
        /// Builds one stud member cut by the region's bottom and top segments. Returns the member's
        /// bounding region, or null when the factory returns null.
        /// </summary>
        Region2D CreateSupportStudMember(Region2D region, float leftPosition, float rightPosition, NonDesignMaterialSelection material)
        {
            Region2D pningReturnRegion = null;
            float leftFace = leftPosition < region.XStart ? region.XStart : leftPosition;
            // Both faces are first clamped to the region's X range, and rightFace then holds their
            // midpoint, which places the member's line: left 1.5 and right 3 give |3 - 1.5| * 0.5
            // + 1.5 = 2.25.
            float rightFace = Math.Abs((rightPosition > region.XEnd ? region.XEnd : rightPosition) - leftFace) * 0.5f + leftFace;
            LineEq pLine = new LineEq(1, 0, -rightFace);

            WallMemberProperties wallMemberProps = WallMemberProperties.NewInstance(NonDesignMaterialSelection.NewInstance(material),
                 MemberType.Stud,
                 MemberReduction.Uncut,
                 this.BuildOnPrimary,
                 OrientationModification.Normal,
                 WallMemberProductionStyle.Hybrid
                );

            // The stud is added to this component itself, not to a plate row.
            IWoodWallMember pWoodWallMem = WoodWallMemberFactory.NewIMemberInstance(this, pLine, new LineEq(region.BtmSeg), new LineEq(region.TopSeg), wallMemberProps);

            if (pWoodWallMem != null)
            {
                this.AddEntity(pWoodWallMem);
                pningReturnRegion = new Region2D(pWoodWallMem.Regions.StartMostX, pWoodWallMem.Regions.BottomMostY, pWoodWallMem.Regions.TopMostY,
                                                              pWoodWallMem.Regions.EndMostX, pWoodWallMem.Regions.BottomMostY, pWoodWallMem.Regions.TopMostY);
            }
            return pningReturnRegion;
        }

        /// <summary>
        /// Walks the regions in order and makes one member per run of regions whose top segments
        /// lie on one line. Each member is cut at the run's start and end, and the covered regions
        /// are trimmed below it.
        /// </summary>
        protected override Region2DCollection FabricatePlate(MemberType type, Region2DCollection regionsToUse, bool addMaterial, PlateType plateType)
        {
            // Outer-plate holdbacks are refreshed against collinear neighbours before any outer
            // member is built.
            if (type == OuterPlateMemberType)
            {
                UpdateOverlappedCollinearVTPs();
            }
            Region2DCollection pningOutputRegion = new Region2DCollection();
            WallMemberProperties pMemberProp;
            // Outer plates take the very-top material picker; every other member type takes the
            // top plate picker.
            if (type == OuterPlateMemberType)
            {
                pMemberProp = WallMemberProperties.NewInstance(parentWall.Materials.VeryTopPlateMaterialPicker, type, MemberReduction.Uncut, this.BuildOnPrimary, OrientationModification.Normal, WallMemberProductionStyle.Hybrid);
            }
            else
            {
                pMemberProp = WallMemberProperties.NewInstance(parentWall.Materials.TopPlateMaterialPicker, type, MemberReduction.Uncut, this.BuildOnPrimary, OrientationModification.Normal, WallMemberProductionStyle.Hybrid);
            }
            float materialWidth = pMemberProp.ThinWidth;

            PlateRow plateRow = GetPlateRow(plateType);
            // Without a matching plate row nothing is built and an empty collection is returned.
            if (plateRow != null)
            {
                for (int i = 0; i < regionsToUse.Count; i++)
                {
                    Region2D startRegion = regionsToUse.GetItem(i);

                    // The member runs along a line half its ThinWidth below each region's top
                    // segment. topOfMember, a full ThinWidth below, is where the covered regions
                    // are trimmed.
                    LineEq topOfMember = new LineEq(startRegion.TopSeg.ParallelDis(-materialWidth));
                    LineEq centerline = new LineEq(startRegion.TopSeg.ParallelDis(-materialWidth / 2f));

                    float padOffset = 0f;
                    // A region that starts at the wall start (XStart within tolerance of zero)
                    // moves its start cut by the wall's start pad offset.
                    if (startRegion.XStart < Shared.Units.ToleranceDistance)
                    {
                        padOffset = ((WoodWall)ParentWall).PadOffsetAtEnd(WallInputEnd.Start);
                    }

                    LineEq startLine = new LineEq(-1, 0, startRegion.XStart + padOffset);
                    LineEq endLine = new LineEq(startRegion.TopSeg);

                    Region2D endRegion = startRegion;
                    int lastMemberIndex = i;

                    padOffset = 0f;
                    // The end pad offset applies only when this region ends at the wall length. If
                    // later regions are merged in, this end cut is replaced by one at the last
                    // merged region's XEnd, less the end pad offset when it ends at the wall length.
                    if (Math.Abs(((WoodWall)ParentWall).Length - startRegion.XEnd) < Shared.Units.ToleranceDistance)
                    {
                        padOffset = ((WoodWall)ParentWall).PadOffsetAtEnd(WallInputEnd.End);
                    }

                    LineEq endCut = new LineEq(-1, 0, startRegion.XEnd - padOffset);

                    // Following regions join this member while their top line is parallel and
                    // their top start point lies on this region's top line; the first region that
                    // fails stops the scan. Example: flat regions 0-100 and 100-200 followed by a
                    // sloped region 200-300 give one member from 0 to 200 and another for the
                    // slope.
                    for (int j = i + 1; j < regionsToUse.Count; j++)
                    {
                        Region2D comparedRegion = regionsToUse.GetItem(j);
                        LineEq comparedRegLine = new LineEq(comparedRegion.TopSeg);
                        if (endLine.IsParallel(comparedRegLine) &&
                            endLine.Distance(comparedRegion.TopStartPt) < Daldaren.Shared.Units.ToleranceDistance)
                        {
                            // Same end-pad rule as above, applied to the merged region's XEnd.
                            endCut = new LineEq(-1, 0, comparedRegion.XEnd - (Math.Abs(((WoodWall)ParentWall).Length - comparedRegion.XEnd) < Shared.Units.ToleranceDistance ? ((WoodWall)ParentWall).PadOffsetAtEnd(WallInputEnd.End) : 0f));
                            lastMemberIndex = j;
                            endRegion = comparedRegion;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // The member is created and trimmed even when addMaterial is false; the flag
                    // only decides whether it is added to the row.
                    IWoodWallMember pWoodWallMem = WoodWallMemberFactory.NewIMemberInstance(plateRow, centerline, startLine, endCut, pMemberProp);
                    if (pWoodWallMem != null)
                    {
                        if (addMaterial)
                        {
                            plateRow.AddEntity(pWoodWallMem);
                        }
                        LineEq btm = new LineEq(startRegion.BtmSeg);
                        // If the member's start or end dips below the bottom of its first or last
                        // region, that end is trimmed back to the region's bottom line.
                        if (pWoodWallMem.Start.Y < startRegion.YBtm)
                        {
                            pWoodWallMem.TrimToLine(btm, true);
                        }
                        btm = new LineEq(endRegion.BtmSeg);
                        if (pWoodWallMem.End.Y < endRegion.YBtm)
                        {
                            pWoodWallMem.TrimToLine(btm, false);
                        }
                        // Every region this member covers is trimmed below the member and
                        // returned, but only when the factory produced a member.
                        for (int j = i; j <= lastMemberIndex; j++)
                        {
                            Region2D pReg = regionsToUse.GetItem(j).Trim(topOfMember, Region2D.TrimType.Top);
                            pningOutputRegion.Add(pReg);
                        }
                    }
                    // Skips the merged regions; the loop increment then moves to the first region
                    // that was not merged.
                    i = lastMemberIndex;
                }
            }

            return pningOutputRegion;
        }

        /// <summary>
        /// Adjusts the outer-plate left and right holdbacks so this wall's outer plate caps a
        /// collinear neighbour's plate when CheckHeldToCollinearPlateOverlap reports a qualifying
        /// overlap. It also resets holdbacks held to a collinear plate once they no longer apply.
        /// </summary>
        private void UpdateOverlappedCollinearVTPs()
        {
            float padDistance = 0f;

            IEditablePlates pPlates = null;
            NonDesignMaterialSelection nonDesignMaterialSelection;

            IWoodWall pnCappedWall = null;
            ConnectionObject pnCappedConnection = null;

            OuterIntersectionJobProperties pnJobProps = parentWall.WallIntersectionProps.VTP_JobProperties;

            // Nothing changes unless this wall's collinear connection is Capping, and user-defined
            // holdbacks are left alone.
            if (parentWall.Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.Capping)
            {
                if (!OuterPlateLeftHoldBack.UserDefined)
                {
                    bool CheckHeldToCollinearPlateOverlap = this.CheckHeldToCollinearPlateOverlap(true);
                    // A holdback held to the collinear plate but with a near-zero value, or held
                    // when no overlap qualifies any more, is reset to a new instance of the plain
                    // plate left holdback. The second test then sees the reset value.
                    if ((OuterPlateLeftHoldBack.HeldToCollinearPlate && OuterPlateLeftHoldBack.Holdback < Shared.Units.ToleranceDistance)
                         || (!(CheckHeldToCollinearPlateOverlap) && OuterPlateLeftHoldBack.HeldToCollinearPlate))
                    {
                        OuterPlateLeftHoldBack = HoldBack.NewInstance(PlateLeftHoldBack);
                    }
                    if (CheckHeldToCollinearPlateOverlap && !OuterPlateLeftHoldBack.HeldToCollinearPlate)
                    {
                        //Update holdback to cap the overlapped wall
                        pnCappedWall = parentWall.GetConnectingWall(parentWall.LeftEnd) as IWoodWall;
                        if (pnCappedWall.Properties.TopPlateProps.CollinearConnection == parentWall.Properties.TopPlateProps.CollinearConnection)
                        {
                            pnCappedConnection = parentWall.WallConnections_Get(pnCappedWall);
                            // At the left end, the allowed tie-plate holdback comes from this
                            // wall, is capped at the job's PreferredOverlapDistance, and is then
                            // extended by ExtensionTolerance. Example: allowed 20, preferred 12
                            // and tolerance 0.5 give 12.5, stored with the capped connection.
                            float allowedTiePlateHoldback = parentWall.GetAllowedTiePlateHoldback(true, (parentWall.LeftEnd == WallInputEnd.Start), out padDistance, out pPlates, out nonDesignMaterialSelection);
                            allowedTiePlateHoldback = Math.Min(allowedTiePlateHoldback, pnJobProps.PreferredOverlapDistance);
                            OuterPlateLeftHoldBack = HoldBack.NewInstance(allowedTiePlateHoldback + pnJobProps.ExtensionTolerance, 0, pnCappedConnection, true);
                        }
                    }
                }

                if (!OuterPlateRightHoldBack.UserDefined)
                {
                    bool CheckHeldToCollinearPlateOverlap = this.CheckHeldToCollinearPlateOverlap(false);
                    // The right-end capping holdback is negative, so here a held value above
                    // negative tolerance is the stale case. This mirrors the left-end test.
                    if ((OuterPlateRightHoldBack.HeldToCollinearPlate && OuterPlateRightHoldBack.Holdback > -Shared.Units.ToleranceDistance)
                         || (!(CheckHeldToCollinearPlateOverlap) && OuterPlateRightHoldBack.HeldToCollinearPlate))
                    {
                        OuterPlateRightHoldBack = HoldBack.NewInstance(PlateRightHoldBack);
                    }

                    if (CheckHeldToCollinearPlateOverlap && !OuterPlateRightHoldBack.HeldToCollinearPlate)
                    {
                        //Update holdback to cap the overlapped wall
                        pnCappedWall = parentWall.GetConnectingWall(parentWall.RightEnd) as IWoodWall;
                        if (pnCappedWall.Properties.TopPlateProps.CollinearConnection == parentWall.Properties.TopPlateProps.CollinearConnection)
                        {
                            pnCappedConnection = parentWall.WallConnections_Get(pnCappedWall);
                            // At the right end, the allowed tie-plate holdback comes from the
                            // neighbouring wall. It is capped at PreferredOverlapDistance and
                            // negated, with no ExtensionTolerance added: allowed 20 and preferred
                            // 12 give -12.
                            float allowedTiePlateHoldback = pnCappedWall.GetAllowedTiePlateHoldback(true, (pnCappedWall.LeftEnd == WallInputEnd.Start), out padDistance, out pPlates, out nonDesignMaterialSelection);
                            allowedTiePlateHoldback = -Math.Min(allowedTiePlateHoldback, pnJobProps.PreferredOverlapDistance);
                            OuterPlateRightHoldBack = HoldBack.NewInstance(allowedTiePlateHoldback, 0, pnCappedConnection, true);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when every one of these holds: the wall at the chosen end is a wood
        /// wall sharing this wall's Capping collinear connection; it is collinear and meets at its
        /// opposite end (left end to the neighbour's End, right end to its Start); both walls have
        /// an attached outer plate; their top heights agree within tolerance; and their very-top
        /// plate materials match.
        /// </summary>
        protected bool CheckHeldToCollinearPlateOverlap(bool leftEnd)
        {
            // Sanity check: Verify that the neighbor walls are collinear with the holdback we are setting.
            // Certain operations can result in neighbor walls being not physically connected (just collinear),
            // there this new ood capping functionality is inappropriate and would cause a crash.
            WallInputEnd mInputEndofInput = leftEnd ? parentWall.LeftEnd : parentWall.RightEnd;
            IWoodWall pConnectingWall = parentWall.GetConnectingWall(mInputEndofInput) as IWoodWall;
            WallInputEnd inputEndofInput = default(WallInputEnd);
            if (pConnectingWall != null && parentWall.Properties.TopPlateProps.CollinearConnection == pConnectingWall.Properties.TopPlateProps.CollinearConnection
                        && parentWall.Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.Capping
                        && parentWall.IsCollinear(pConnectingWall, mInputEndofInput, out inputEndofInput))
            {
                IEditablePlates pningPlates = parentWall.GetPlateComponent(true) as IEditablePlates;
                IEditablePlates pPlate = pConnectingWall.GetPlateComponent(true) as IEditablePlates;

                if (pningPlates != null && pningPlates.HasAttachedOuterPlate() && pPlate != null && pPlate.HasAttachedOuterPlate()
                    && (((!leftEnd) && (inputEndofInput == WallInputEnd.Start)) || (leftEnd && (inputEndofInput == WallInputEnd.End)))
                    && Math.Abs(parentWall.GetWallTopHeight(mInputEndofInput, CoordinateSystem.Elevation) - pConnectingWall.GetWallTopHeight(inputEndofInput, CoordinateSystem.Elevation)) < Shared.Units.ToleranceDistance
                    && parentWall.Materials.VeryTopPlateMaterialPicker.SameContents(pConnectingWall.Materials.VeryTopPlateMaterialPicker))
                {
                    // Finally, the neighbour's outer holdback at the meeting end decides: a
                    // user-defined holdback there makes the result false.
                    HoldBack holdback = inputEndofInput == WallInputEnd.Start ? pPlate.OuterPlateStartHoldback : pPlate.OuterPlateEndHoldback;

                    return !holdback.UserDefined;
                }
            }
            return false;
        }

        /// <summary>
        /// These member types drive FabricatePlate's choice of material picker and whether the
        /// outer-plate holdbacks are refreshed.
        /// </summary>
        protected override MemberType OuterPlateMemberType { get { return MemberType.TopOuterPlate; } }
        protected override MemberType PlateMemberType { get { return MemberType.TopPlate; } }

        #region IPropertiesComponent
        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.TopPlate; }
        }
        public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                // Each read builds a new display object, carrying the header support flags and the
                // wall's ConcealProperties.
                bool displayStartSupportProperties, displayEndSupportProperties;
                GetHeaderSupportDisplayInfo(out displayStartSupportProperties, out displayEndSupportProperties);
                var topPlateProperties = new DisplayTopPlateProperties(Properties as TopPlateProperties, parentWall == null ? null : new DisplayWoodWallProperties(parentWall.Properties), displayStartSupportProperties, displayEndSupportProperties);
                topPlateProperties.ConcealProperties = parentWall.Properties.ConcealProperties;
                return topPlateProperties;
            }

            set
            {
                // Writes are ignored without a parent wall. The wall's properties are replaced
                // first, then the header display values are applied as a properties and
                // child-modified change; affectsPreview is not used.
                if (parentWall != null)
                {
                    var props = value as DisplayTopPlateProperties;
                    this.parentWall.Properties.TopPlateProps = value.GetBaseProperties() as TopPlateProperties;
                    SetHeaderDisplayProperties(props.DispPlateHeaderProps, EntityChangeType.Properties|EntityChangeType.ChildModified, out bool affectsPreview);
                }
            }
        }

        /// <summary>
        /// Reads ComponentDisplayProperties, so every check builds a full display object. Returns
        /// false when that object is not a DisplayTopPlateProperties.
        /// </summary>
        public override bool CreateHeader => (ComponentDisplayProperties as DisplayTopPlateProperties)?.BrowsableWallHeaderProps ?? false;
        #endregion

        public override int SortValue
        {
            get { return 200; }
        }

        public override bool CanBeBroken
        {
            get { return true; }
        }

        public override bool CanBeAutoBroken
        {
            get { return true; }
        }

        public override IEntity CreateCopy()
        {
            // Copies through the protected copy constructor, then calls RemoveConnectionHoldbacks
            // on the copy only.
            var ret = new TopPlates(this);
            ret.RemoveConnectionHoldbacks();
            return ret;
        }

        /// <summary>
        /// Reads the same properties lookup that ContainsPlateRow and Fabricate use for the capping
        /// plate.
        /// </summary>
        public override bool HasCappingPlate()
        {
            return TopPlateProperties.HasCappingPlate;
        }

        public override string EntityName
        {
            get { return "Top Plate"; }
        }

        public override string EntityTypeName
        {
            get { return "Top Plate"; }
        }

        public override InputMode SupportedInputModes
        {
            get { return base.SupportedInputModes; }
        }
    }
}
