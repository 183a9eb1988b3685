/*
 * Builds the bottom plates of a wood wall and reports their properties, materials and display
 * settings. Most values come from the parent wall and fall back to fixed defaults when no wall is
 * set. FabricatePlate walks the wall regions in order and merges each run of neighbouring regions
 * whose bottom edges lie on one line into a single plate member. It trims that member against the
 * top edges of the first and last regions in the run, then cuts the plate thickness off the bottom
 * of every region in the run. The display-property setter writes edits back into the parent wall's
 * bottom plate properties and then applies the header settings.
 */
namespace Daldaren.Entity
{
    using System;
    using System.Collections;
    using System.Runtime.Serialization;
    using Daldaren.Commonwall.Utilities;
    using Daldaren.Geometry;
    using Daldaren.Member;
    using Daldaren.PropertiesCommonWall;
    using Daldaren.PropertiesWoodwall;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.Woodwall.Utilities;
    using DisplayProperties = global::LormeNix.DisplayProperties;

    [Serializable]
    internal class BottomPlates : Plates, IBottomPlates, Daldaren.ServiceInterfaces.IEntity, ICloneable, global::LormeNix.Settings.ISupportedModes, Daldaren.Interfaces.IEntityID, IEditablePlates

    {
        /// <summary>
        /// With a parent wall this returns the wall's stored bottom plate properties. Without one
        /// it returns a new default instance on every call, so changes made to that instance are
        /// kept nowhere.
        /// </summary>
        public override PlateProperties Properties
        {
            get
            {
                if (this.parentWall != null)
                {
                    return this.parentWall.Properties.BottomPlateProps;
                }
                else
                {
                    return BottomPlateProperties.New();
                }
            }
        }

        /// <summary>
        /// Replaces the wall's bottom plate properties with a new instance that combines the
        /// current ones and the given header settings. This reads parentWall without a null check,
        /// so it needs a parent wall.
        /// </summary>
        protected override void UpdateHeaderProperties(DisplayHeaderProperties dispHeaderProps)
        {
            this.parentWall.Properties.BottomPlateProps = BottomPlateProperties.New_HeaderProps(
                this.Properties as BottomPlateProperties,
                HeaderProperties.NewInstance(dispHeaderProps.HeaderProperties));
        }

        /// <summary>
        /// Uses the selected bottom plate material's actual depth when both a wall and a material
        /// exist. Otherwise it uses 3.5 in LengthUnits.IF, converted to internal distance.
        /// </summary>
        public override float PlateMaterialDepth
        {
            get
            {
                float depth = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, global::Daldaren.Shared.Units.LengthUnits.IF);
                if (this.parentWall != null)
                {
                    if (this.parentWall.Materials.BottomPlateMaterialPicker.SelectedInstanceMaterial != null)
                    {
                        depth = this.parentWall.Materials.BottomPlateMaterialPicker.SelectedInstanceMaterial.ActualDepth;
                    }
                }
                return depth;
            }
        }
        /// <summary>
        /// Works like PlateMaterialDepth but reads the very-bottom (outer) plate picker, so the
        /// outer plate can use a different material.
        /// </summary>
        public override float OuterPlateMaterialDepth
        {
            get
            {
                float depth = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, global::Daldaren.Shared.Units.LengthUnits.IF);
                if (this.parentWall != null)
                {
                    if (this.parentWall.Materials.VeryBottomPlateMaterialPicker.SelectedInstanceMaterial != null)
                    {
                        depth = this.parentWall.Materials.VeryBottomPlateMaterialPicker.SelectedInstanceMaterial.ActualDepth;
                    }
                }
                return depth;
            }
        }

        /// <summary>
        /// Uses the width helper on the selected bottom plate material, or a default of 1.5 in
        /// LengthUnits.IF when no wall or material is set.
        /// </summary>
        public override float PlateMaterialWidth
        {
            get
            {
                float width = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, global::Daldaren.Shared.Units.LengthUnits.IF);
                if (this.parentWall != null)
                {
                    if (this.parentWall.Materials.BottomPlateMaterialPicker.SelectedInstanceMaterial != null)
                    {
                        width = CommonWallUtilities.GetMaterialWidth(this.parentWall.Materials.BottomPlateMaterialPicker.SelectedInstanceMaterial);
                    }
                }
                return width;
            }
        }
        /// <summary>
        /// Outer-plate counterpart of PlateMaterialWidth, read from the very-bottom plate picker.
        /// </summary>
        public override float OuterPlateMaterialWidth
        {
            get
            {
                float width = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, global::Daldaren.Shared.Units.LengthUnits.IF);
                if (this.parentWall != null)
                {
                    if (this.parentWall.Materials.VeryBottomPlateMaterialPicker.SelectedInstanceMaterial != null)
                    {
                        width = CommonWallUtilities.GetMaterialWidth(this.parentWall.Materials.VeryBottomPlateMaterialPicker.SelectedInstanceMaterial);
                    }
                }
                return width;
            }
        }
        /// <summary>
        /// Returns null when there is no parent wall, so callers must handle a missing picker.
        /// </summary>
        protected override Daldaren.Materials.NonDesignMaterialSelection MaterialSelection
        {
            get
            {
                if (this.parentWall != null)
                {
                    return this.parentWall.Materials.BottomPlateMaterialPicker;
                }
                else
                {
                    return null;
                }
            }
        }

        public BottomPlates() : base() { }

        public BottomPlates(Plates.HoldBack startHoldback, Plates.HoldBack endHoldback) : base(startHoldback, endHoldback) { }

        protected BottomPlates(BottomPlates platesToCopy) : base(platesToCopy) { }

#pragma warning disable IDE1006
        /// <summary>
        /// Deserialization constructor that the serialization runtime calls to rebuild the object;
        /// all state is restored by the base class.
        /// </summary>
        private BottomPlates(SerializationInfo info, StreamingContext context) : base(info, context) { }
#pragma warning restore IDE1006

        /// <summary>
        /// Returns how far the start region's bottom lies above the lowest bottom edge among the
        /// header member rectangles. Example: YBtm 10 with rectangle bottoms 4 and 6 gives min 4
        /// and a result of 6. An empty table leaves min at Single.MaxValue.
        /// </summary>
        protected override float CalculateHeaderMemberOffset(Region2D startReg, Hashtable table)
        {
            float min = System.Single.MaxValue;
            foreach (HeaderStyleMemberProperties prop in table.Keys)
            {
                FRect rect = table[prop] as FRect;
                if (rect.Bottom < min)
                {
                    min = rect.Bottom;
                }
            }
            return startReg.YBtm - min;
        }

        /// <summary>
        /// Returns the trimmed remains of the regions that received a plate. When addMaterial is
        /// false, members are still built and regions still trimmed, but nothing is added to the
        /// plate row. This reads parentWall directly, so it needs a parent wall.
        /// </summary>
        protected override Region2DCollection FabricatePlate(Daldaren.Member.MemberType type, Region2DCollection regionsToUse, bool addMaterial, Daldaren.Shared.DisplayProperties.PlateType plateType)
        {
            Region2DCollection rltReg = new Region2DCollection();

            WallMemberProperties memberProps;

            // Only the outer plate type takes its material from the very-bottom picker. Every
            // other type uses the bottom plate picker.
            if (type == this.OuterPlateMemberType)
            {
                memberProps = Daldaren.Shared.DisplayProperties.WallMemberProperties.NewInstance(
                    this.parentWall.Materials.VeryBottomPlateMaterialPicker,
                    type,
                    Daldaren.Member.MemberReduction.None,
                    this.BuildOnPrimary,
                    Daldaren.Shared.DisplayProperties.OrientationModification.OnEdge,
                    Daldaren.Member.WallMemberProductionStyle.None);
            }
            else
            {             
              memberProps = Daldaren.Shared.DisplayProperties.WallMemberProperties.NewInstance(
                    this.parentWall.Materials.BottomPlateMaterialPicker,
                    type,
                    Daldaren.Member.MemberReduction.None,
                    this.BuildOnPrimary,
                    Daldaren.Shared.DisplayProperties.OrientationModification.OnEdge,
                    Daldaren.Member.WallMemberProductionStyle.None);
            }
            float matThickness = memberProps.ThinWidth;

            // When the requested plate type has no row, no member is built and the result stays
            // empty.
            PlateRow plateRow = this.GetPlateRow(plateType);
            Region2DCollection trimReg = null;

            if (plateRow != null)
            {
                for (int plateIdx = 0; plateIdx < regionsToUse.Count; plateIdx++)
                {
                    Region2D curReg = regionsToUse.GetItem(plateIdx);
                    // topLine sits the full plate thickness from the bottom edge and is later used
                    // to cut the plate off the regions. botLine sits half the thickness away and
                    // is the line the member is built on.
                    LineEq topLine = new LineEq(curReg.BtmSeg.ParallelDis(matThickness));
                    LineEq botLine = new LineEq(curReg.BtmSeg.ParallelDis(matThickness / 2));

                    // Allow the first region to have an offset end, if the region is significantly offset from the start of the wall.
                    float endPad = 0;
                    // This test applies to any region that starts at the wall start within
                    // tolerance, not only index 0. Example: pad 2 with XStart 0 puts the start
                    // line at 2.
                    if (curReg.XStart < Daldaren.Shared.Units.ToleranceDistance)
                    {
                        endPad = ParentWall.PadOffsetAtEnd(WallInputEnd.StartWall);
                    }
                    LineEq startLine = new LineEq(-1, 0, curReg.XStart + endPad);
                    LineEq refLine = new LineEq(curReg.BtmSeg);
                    Region2D lastRegion = curReg;
                    // regCount and lastRegion track the last region merged into the current plate.
                    // They stay at the current region when nothing merges.
                    int regCount = plateIdx;

                    // Allow the last region to be offset from the end of the wall, if the wall goes past the last region.
                    endPad = System.Math.Abs(ParentWall.Length - curReg.XEnd) < Daldaren.Shared.Units.ToleranceDistance ? ParentWall.PadOffsetAtEnd(WallInputEnd.EndWall) : 0;
                    LineEq endLine = new LineEq(-1, 0, curReg.XEnd - endPad);
                    // Merging stops at the first region that is not parallel or not collinear.
                    // Only consecutive regions can share a plate.
                    for (int i = plateIdx + 1; i < regionsToUse.Count; i++)
                    {
                        Region2D nextReg = regionsToUse.GetItem(i);
                        LineEq nextLine = new LineEq(nextReg.BtmSeg);
                        // The reason why this is not checking dist at start and at end is because if we
                        // check dist at start that means that it will allow (say we have a gap)
                        // 10' gap see bottom plate coming in twice on two skewed walls.  Inote that we
                        // have to allow a skewed wall because we just did.
                        if (!refLine.IsParallel(nextLine) ||
                            refLine.Distance(nextReg.BtmStartPt) >= Daldaren.Shared.Units.ToleranceDistance)
                            break;
                        // A merged region moves the end to its own XEnd, less the end pad when it
                        // reaches the wall end, replacing the end line built above.
                        endPad = System.Math.Abs(ParentWall.Length - nextReg.XEnd) < Daldaren.Shared.Units.ToleranceDistance ? ParentWall.PadOffsetAtEnd(WallInputEnd.EndWall) : 0;
                        endLine = new LineEq(-1, 0, nextReg.XEnd - endPad);
                        regCount = i;
                        lastRegion = nextReg;
                    }

                    // If the factory returns null, no region in the run is trimmed or added. The
                    // outer loop still skips past the merged run.
                    IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(plateRow, botLine, startLine, endLine, memberProps);

                    if (member != null)
                    {
                        if (addMaterial)
                        {
                            plateRow.AddEntity(member);
                        }

                        LineEq line = new LineEq(curReg.TopSeg);
                        // The start is trimmed against the first region's top and the end against
                        // the last merged region's top. This keeps a plate on a sloped or short
                        // region from rising past that region.
                        if (member.Start.Y > curReg.YTop)
                        {
                            member.TrimToLine(line, true);
                        }
                        line = new LineEq(lastRegion.TopSeg);
                        if (member.End.Y > lastRegion.YTop)
                        {
                            member.TrimToLine(line, false);
                        }

                        // Every merged region loses the plate thickness from its bottom. trimReg
                        // is passed by reference and reused, and whatever each Trim call leaves in
                        // it is added to the result.
                        for (int i = plateIdx; i <= regCount; i++)
                        {
                            regionsToUse.GetItem(i).Trim(topLine, Region2D.TrimType.Bottom, ref trimReg);
                            rltReg.Add(trimReg);
                        }
                    }

                    // The loop's increment then moves to the first region not merged. Example:
                    // regions 0 and 1 collinear but 2 not gives regCount 1, and the next plate
                    // starts at 2.
                    plateIdx = regCount;
                }
            }
            return rltReg;
        }

        /// <summary>
        /// The outer plate type here selects the very-bottom picker in FabricatePlate.
        /// </summary>
        protected override MemberType OuterPlateMemberType
        {
            get
            {
                return MemberType.VeryBottomPlate;
            }
        }

        protected override MemberType PlateMemberType
        {
            get
            {
                return MemberType.BottomPlate;
            }
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.BottomPlate; }
        }

        /// <summary>
        /// Builds a new display object on each read, wrapping the current plate properties and the
        /// wall properties. It also copies the wall's conceal settings. A parent wall is required.
        /// </summary>
        public override DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                var bottomPlateProps = new Daldaren.Shared
                    .DisplayProperties
                    .DisplayBottomPlateProperties(this.Properties as Daldaren
                    .Shared.DisplayProperties.BottomPlateProperties, new Daldaren
                    .Shared.DisplayProperties.DisplayWoodWallProperties(this.parentWall.Properties)
                );
                bottomPlateProps.ConcealProperties = this.parentWall.Properties.ConcealProperties;
                return bottomPlateProps;
            }
            // Without a parent wall the assignment is ignored. Otherwise the base properties are
            // stored first, then the header display settings are applied as a Properties change.
            set
            {
                if (this.parentWall != null)
                {
                    Daldaren.Shared.DisplayProperties.DisplayBottomPlateProperties bProps = value as Daldaren.Shared.DisplayProperties.DisplayBottomPlateProperties;
                    this.parentWall.Properties.BottomPlateProps =
                        value.GetBaseProperties() as Daldaren.Shared.DisplayProperties.BottomPlateProperties;

                    bool found;
                    this.SetHeaderDisplayProperties(
                        bProps.DispPlateHeaderProps,
                        Daldaren.Shared.EntityChangeType.Properties,
                        out found);
                }
            }
        }

        /// <summary>
        /// True only when the display object is bottom-plate display properties with
        /// BrowsableWallHeaderProps set. Each read builds that display object again through the
        /// getter.
        /// </summary>
        public override bool CreateHeader
        {
            get
            {
                Daldaren.Shared.DisplayProperties.DisplayBottomPlateProperties prop = this.ComponentDisplayProperties as Daldaren.Shared.DisplayProperties.DisplayBottomPlateProperties;
                return prop != null && prop.BrowsableWallHeaderProps;
            }
        }

        public override int SortValue
        {
            get
            {
                return 100;
            }
        }
        /// <summary>
        /// Both break flags are fixed to true for bottom plates.
        /// </summary>
        public override bool CanBeBroken
        {
            get
            {
                return true;
            }
        }
        public override bool CanBeAutoBroken
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The copy is made through the copy constructor and then has its connection holdbacks
        /// removed, so it does not keep the source's wall-connection holdbacks.
        /// </summary>
        public override Daldaren.ServiceInterfaces.IEntity CreateCopy()
        {
            BottomPlates obj = new BottomPlates(this);

            obj.RemoveConnectionHoldbacks();

            return obj;
        }

        /// <summary>
        /// EntityName and EntityTypeName return the same fixed label.
        /// </summary>
        public override string EntityName
        {
            get { return "Bottom Plate"; }
        }

        public override string EntityTypeName
        {
            get { return "Bottom Plate"; }
        }
    }
}
