/*
 * Supplies the wood wall's plate depths and plate materials, its openings, a check for whether a
 * structural item bears on one of the wall's assemblies, its link heights, and the elevation
 * auto-dimension profile. The two public profile methods handle elevation views only and both
 * route to GetElevAutoDimensionProfile. That method builds one counter-clockwise elevation polygon
 * and passes it, sometimes adjusted, through a fixed sequence of Add* helpers, each gated by a
 * WallAutoDimensionProperties flag unless program settings are ignored. The helpers append
 * segments to a shared AutoDimensionProfile, and BeautifyAutodim runs once all of them are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Materials;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Commonwall.Utilities;
using Daldaren.Interfaces;

using PCWall = Daldaren.PropertiesCommonWall;
using IWalls = Daldaren.ServiceInterfaces;
using LGSUtils = Daldaren.Geometry.Utilities;
using Daldaren.Utilities;
using Daldaren.ModeledWall.Interface;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Defaults.Interfaces;
using System.Drawing;
using Daldaren.Entity.SheetZones;
using Daldaren.FramingModel.Materials;
using Daldaren.PropertiesWoodWall;
using Daldaren.PropertiesWoodWall.Enums;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Entity.PanelLifting;
using Daldaren.FramingModel.Panels;
using Daldaren.Access.Materials;
using Daldaren.Materials.MaterialProvider;
using Daldaren.FabricatedItems.Interfaces;
using Daldaren.BuildingCode;
using Daldaren.Naming;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, IWoodWall
    {
        #region Panel Construction Methods

        #region Top Plates

        /// <summary>
        /// The depth where placement of entities should begin.
        /// </summary>
        public override float MinimumWidthOfTopPlates
        {
            get
            {
                // Starts from the top plate's material depth and, when an outer plate exists,
                // keeps whichever of the two depths is smaller. For example, a top plate 3.5 deep
                // with an outer plate 2.5 deep gives 2.5. The cast assumes Properties is a
                // WoodWallProperties.
                var minWidth = CommonWallUtilities.GetMaterialDepth(this.Materials.GetMaterialPicker(Member.MemberType.TopPlate).SelectedInstanceMaterial);
                if ((Properties as WoodWallProperties).TopPlateProps.HasOuterPlate)
                {
                    var outerPlateMaterialPicker = this.Materials.GetMaterialPicker(Member.MemberType.VeryTopPlate);
                    if (CommonWallUtilities.GetMaterialDepth(outerPlateMaterialPicker.SelectedInstanceMaterial) < minWidth)
                        minWidth = CommonWallUtilities.GetMaterialDepth(outerPlateMaterialPicker.SelectedInstanceMaterial);
                }
                return minWidth;
            }
        }

        /// <summary>
        /// Gets or calculates the total depth of top plates associated with the given instance.
        /// </summary>
        /// <value>The total depth of top plates.</value>
        public override float TotalDepthOfTopPlates
        {
            // Passing true asks the plate component for the top plates; TotalDepthOfBottomPlates
            // passes false for the bottom plates. Each read calls GetPlateComponent again rather
            // than caching a value.
            get { return GetPlateComponent(true).TotalPlateWidth; }
        }

        /// <summary>
        /// Read straight from the top plate properties, so it follows any change to them at once.
        /// </summary>
        public override bool CappingPlateChangesWallTopHeight
        {
            get { return (Properties as WoodWallProperties).TopPlateProps.CappingPlateChangesWallTopHeight; }
        }

        /// <summary>
        /// Get the material used for the capping plate, if it is present.
        /// </summary>
        public override IInventoryMaterial CappingPlateMaterial
        {
            get
            {
                // Returns null when the wall has no capping plate, so callers must handle a
                // missing material. The material comes from the capping picker in
                // MaterialProperties, not from the Materials collection the other plate properties
                // use.
                if ((this.Properties as WoodWallProperties).TopPlateProps.HasCappingPlate)
                    return (this.Properties as WoodWallProperties).MaterialProperties.CappingPlateMaterialPicker.SelectedInventoryMaterial;
                return null;
            }
        }

        /// <summary>
        /// Gets or calculates the total depth of bottom plates associated with the given instance.
        /// </summary>
        /// <value>The total depth of bottom plates.</value>
        public float TotalDepthOfBottomPlates
        {
            // Same source as TotalDepthOfTopPlates, with false selecting the bottom plates.
            get { return GetPlateComponent(false).TotalPlateWidth; }
        }

        /// <summary>
        /// The material to use for the top plate of this wall.
        /// </summary>
        public override IInventoryMaterial TopPlateMaterial
        {
            get
            {
                // Reads the same picker that TopPlateMaterialSelection returns, so changing that
                // picker's selection changes this value.
                return this.Materials.GetMaterialPicker(Member.MemberType.TopPlate).SelectedInventoryMaterial;
            }
        }

        /// <summary>
        /// Material picker for top plate material.
        /// </summary>
        public override NonDesignMaterialSelection TopPlateMaterialSelection
        {
            get
            {
                return this.Materials.GetMaterialPicker(Member.MemberType.TopPlate);
            }
        }

        /// <summary>
        /// The material to use for the outer plate of this wall.
        /// </summary>
        public override IInventoryMaterial VeryTopPlateMaterial
        {
            get
            {
                // Reads the same VeryTopPlate picker that VeryTopPlateMaterialSelection returns,
                // so both always agree.
                return this.Materials.GetMaterialPicker(Member.MemberType.VeryTopPlate).SelectedInventoryMaterial;
            }
        }

        /// <summary>
        /// Material picker for outer plate material.
        /// </summary>
        public override NonDesignMaterialSelection VeryTopPlateMaterialSelection
        {
            get
            {
                return this.Materials.GetMaterialPicker(Member.MemberType.VeryTopPlate);
            }
        }

        #endregion Top Plates
        #region Openings

        /// <summary>
        /// Return the openings in this wall.
        /// </summary>
        public override IOpeningInformation[] WallOpenings
        {
            get
            {
                // Copies the untyped ArrayList into a new typed array on each read, so callers can
                // change the array without affecting the wall. The foreach casts every element to
                // IOpeningInformation.
                ArrayList openingCol = GetPlanPolygonOpeningInfoCollection();

                var array = new IOpeningInformation[openingCol.Count];
                int count = 0;
                foreach (IOpeningInformation opening in openingCol)
                {
                    array[count++] = opening;
                }
                return array;
            }
        }
        #endregion Openings

        #region Bearing Assemblies

        /// <summary>
        /// Returns true if the given support is supported by one of the bearing assemblies in the given wall (this.)
        /// </summary>
        public override bool SupportedByBearingAssembly(IStructural supported, out bool supportedByVerticalMember, out List<IMaterial> bearingMaterials)
        {
            // Both out values are set before the search, so a false result still returns an empty
            // list and false for the vertical-member flag.
            supportedByVerticalMember = false;
            bearingMaterials = new List<IMaterial>();
            bool result = false;
            // Scans every entity in the wall and stops at the first assembly that supports the
            // item, so bearingMaterials only ever holds materials from that one assembly.
            foreach (IEntity wallEntity in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IEntity)))
            {
                if (wallEntity is BeamPocket)
                {
                    BeamPocket beam = wallEntity as BeamPocket;
                    bool contains = false;
                    // A beam pocket counts only when the supported item is listed in its
                    // SupportedEntities, compared with ==.
                    foreach (IStructural structual in beam.SupportedEntities)
                    {
                        if (structual == supported)
                        {
                            contains = true;
                            break;
                        }
                    }
                    //This bp doesn't have this supported.
                    if (!contains)
                        continue;

                    //For cap beams, the material of the cap and the material of the CSI are used
                    if (beam.Properties.CreateCap)
                    {
                        // With a cap, the bearing materials are those of the pocket's Beam members
                        // and the vertical-member flag stays false. Without a cap, the materials
                        // come from its critical studs and the flag is set.
                        foreach (IEntity entity in beam.InternalEntities)
                        {
                            if (entity is WoodWallMember && (entity as WoodWallMember).Type == Member.MemberType.Beam)
                            {
                                bearingMaterials.Add((entity as WoodWallMember).Properties.MaterialPicker.SelectedInstanceMaterial);
                            }
                        }
                    }
                    else
                    {
                        supportedByVerticalMember = true;
                        foreach (IEntity entity in beam.InternalEntities)
                        {
                            if (entity is WoodWallMember && (entity as WoodWallMember).Type == Member.MemberType.CriticalStud)
                            {
                                bearingMaterials.Add((entity as WoodWallMember).Properties.MaterialPicker.SelectedInstanceMaterial);
                            }
                        }
                    }

                    // A matching beam pocket returns true even if none of its internal members
                    // have the wanted type, which leaves bearingMaterials empty.
                    result = true;
                    break;
                }
                else if (wallEntity is CriticalStuds)
                {
                    CriticalStuds criticalStuds = wallEntity as CriticalStuds;
                    // Critical studs are considered only when plates extend through Top or Both.
                    // Bottom-only or no extension never supports an item.
                    if (criticalStuds.Properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Top ||
                        criticalStuds.Properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
                    {
                        // The supported item's plan polygon goes through
                        // PlanViewTransformer.Reverse so its leftmost and rightmost X can be
                        // compared with the stud extents.
                        PolygonN supportedLocalPolygon = PlanViewTransformer.Reverse(supported.PlanPolygon);
                        float critStudStart, critStudEnd;
                        criticalStuds.GetStartAndEnd(criticalStuds.Properties, out critStudStart, out critStudEnd);
                        // The stud span must enclose the item's span on both sides, within
                        // Units.ToleranceDistance. For example, studs from 10 to 14 support an
                        // item spanning 10.5 to 13.5, but not one spanning 9 to 13.
                        bool greaterThanStart = critStudStart.IsLessThan(supportedLocalPolygon[supportedLocalPolygon.iIndexOfLeftMostPoint()].X, Units.ToleranceDistance);
                        bool lessThanEnd = critStudEnd.IsGreaterThan(supportedLocalPolygon[supportedLocalPolygon.iIndexOfRightMostPoint()].X, Units.ToleranceDistance);
                        if (greaterThanStart && lessThanEnd)
                        {
                            supportedByVerticalMember = true;
                            result = true;

                            foreach (IEntity internalEntity in criticalStuds.InternalEntities)
                            {
                                if (internalEntity is WoodWallMember && (internalEntity as WoodWallMember).Type == Member.MemberType.CriticalStud)
                                {
                                    bearingMaterials.Add((internalEntity as WoodWallMember).Properties.MaterialPicker.SelectedInstanceMaterial);
                                }
                            }
                            break;
                        }
                    }
                }
                else if (wallEntity is OuterStudAssembly)
                {
                    OuterStudAssembly outerStud = wallEntity as OuterStudAssembly;
                    // Outer stud assemblies accept any extension other than None, which is looser
                    // than the Top/Both rule for critical studs. Only members of type Outer supply
                    // materials.
                    if (outerStud.Props.ExtendPlatesSelector != PlatesToExtendComponentsThrough.None)
                    {
                        PolygonN supportedLocalPolygon = PlanViewTransformer.Reverse(supported.PlanPolygon);
                        float start, end;
                        outerStud.Extents(out start, out end);
                        bool greaterThanStart = start.IsLessThan(supportedLocalPolygon[supportedLocalPolygon.iIndexOfLeftMostPoint()].X, Units.ToleranceDistance);
                        bool lessThanEnd = end.IsGreaterThan(supportedLocalPolygon[supportedLocalPolygon.iIndexOfRightMostPoint()].X, Units.ToleranceDistance);
                        if (greaterThanStart && lessThanEnd)
                        {
                            supportedByVerticalMember = true;
                            result = true;

                            foreach (IEntity internalEntity in outerStud.InternalEntities)
                            {
                                if (internalEntity is WoodWallMember && (internalEntity as WoodWallMember).Type == Member.MemberType.Outer)
                                {
                                    bearingMaterials.Add((internalEntity as WoodWallMember).Properties.MaterialPicker.SelectedInstanceMaterial);
                                }
                            }
                            break;
                        }
                    }
                }
            }
            // False when no beam pocket lists the item and no stud assembly encloses it.
            return result;
        }
        #endregion Bearing Assemblies

        #region ILinkToEntity implementation

        public LinkingType LinkingType
        {
            get
            {
                // Always Angular for wood walls.
                return LinkingType.Angular;
            }
        }

        public Dictionary<LinkLocation, float> LinkToEntityHeight
        {
            get
            {
                // A new dictionary is built on each read. The heights are read once so all three
                // entries use the same values. For example, top 96 and bottom 0 give a middle of
                // 48.
                var dict = new Dictionary<LinkLocation, float>();
                var topHeight = TopHeight;
                var bottomHeight = BottomHeight;
                dict.Add(LinkLocation.Top, topHeight);
                dict.Add(LinkLocation.Bottom, bottomHeight);
                dict.Add(LinkLocation.Middle, (topHeight + bottomHeight) / 2);
                return dict;
            }
        }

        #endregion ILinkToEntity implementation


        /// <summary>
        /// Calculate the auto dimension profile. Will return null if viewtype is not that of the IAutoDimensionable.
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="dimensionProperties"></param>
        /// <returns></returns>
        public AutoDimensionProfile GetCompleteAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
        {
            // Passes true so every dimension group is added whatever the program settings say.
            // Views other than elevation get null.
            if (viewType == ViewType.Elevation)
            {
                return GetElevAutoDimensionProfile(dimensionProperties, true);
            }
            return null;
        }


        /// <summary>
        /// Calculate the auto dimension profile. Will return null if viewtype is not that of the IAutoDimensionable.
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="dimensionProperties"></param>
        /// <returns></returns>
        public AutoDimensionProfile GetAutoDimensionProfile(ViewType viewType, IDimensionProperties dimensionProperties)
        {
            // Passes false so each dimension group is added only when its AutoDimensionProps flag
            // is on.
            if (viewType == ViewType.Elevation)
            {
                return GetElevAutoDimensionProfile(dimensionProperties, false);
            }
            return null;
        }

        private AutoDimensionProfile GetElevAutoDimensionProfile(IDimensionProperties dimensionProperties, bool ignoreProgramSettings)
        {
            // The profile starts empty, and each Add* helper below appends segments to it in turn.
            AutoDimensionProfile result = new AutoDimensionProfile(dimensionProperties, 0, 0, 0, 0);
            WallAutoDimensionProperties dimProps = AutoDimensionProps;
            //Note: Clockwise and counter clockwise aren't reliable for pixel grid. Thus we constructed the poly and will do a sanity check for direction.
            PolygonN polyElev = GetFabricatedWallElevPolygon(0);
            // After this step the polygon is never clockwise, so every helper receives the same
            // winding.
            if (polyElev.IsClockwise())
                polyElev.Reverse();

            // Header extensions are measured before the packer adjustment, so they use the
            // unadjusted outline. Every helper after it sees the adjusted polygon.
            if (ignoreProgramSettings || dimProps.AutodimHeaderExtension)
                AddHeaderExtensionDimensions(result, polyElev, dimProps);

            // Passed by ref so the packer component can replace the polygon that all later helpers
            // use.
            AdjustElevPolygonForBPPackers(ref polyElev);

            if (ignoreProgramSettings || dimProps.AutodimMajorComponents)
                AddMajorComponentDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimStrapping)
            {
                //Loose top/Vertical boards
                PolygonN polyElevLoose = GetFabricatedWallElevPolygon(-LooseVeryTopPlateAdjustment());
                AddLayerHoldBackDimension(result, polyElevLoose, dimProps, true);
                AddChainStrappingDimensions(result, polyElevLoose, dimProps, true);
            }

            if (ignoreProgramSettings || dimProps.AutodimWallLength)
                AddWallLengthDimension(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimWallHeight)
                AddWallHeightDimensions(result, polyElev, dimProps, ignoreProgramSettings);

            if (ignoreProgramSettings || dimProps.AutodimChainStuds != ChainStudsDimension.None)
                AddChainStudDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimOpeningChain)
                AddOpeningChainDimensions(result, polyElev, dimProps);

            // Opening sizes are added when either the window height flag or the opening width flag
            // is on; the helper gets ignoreProgramSettings to decide which to draw.
            if (ignoreProgramSettings || dimProps.AutodimWindowHeight || dimProps.AutodimOpeningWidth)
                AddOpeningSizeDimensions(result, polyElev, dimProps, ignoreProgramSettings);

            // Header heights are added if any of three settings asks for them: a header height
            // type other than None, opening drop-off height, or window sill height.
            if (ignoreProgramSettings || dimProps.AutodimHeaderHeightType != AutoDimHeaderHeight.None ||
                dimProps.AutodimOpeningDropOffHeight || dimProps.AutodimWindowSillHeight)
            {
                AddHeaderHeightDimensions(result, polyElev, dimProps);
            }


            if (ignoreProgramSettings || dimProps.AutodimBracing)
                AddBracingDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimVTP)
                AddVTPDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimBlockingHeight)
                AddBlockingHeightDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimUDMItems)
                AddUDMDimensons(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimSquare)
                AddWallSquareDimension(result, polyElev);

            if (ignoreProgramSettings || dimProps.AutodimBrickwork)
                AddBrickworkDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimInternalRoom)
                AddInternalRoomDimensions(result, polyElev, dimProps);

            // Junction dimensions need both the internal room flag and IncludeJunctionDimension,
            // unless program settings are ignored.
            if (ignoreProgramSettings || (dimProps.AutodimInternalRoom && dimProps.IncludeJunctionDimension))
                AddJunctionDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimSheathing)
                AddSheathingDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimBeamPocketHeight)
                AddBeamPocketHeightDimension(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimHeaderCrippleChain)
                AddHeaderCrippleChainDimensions(result, polyElev, dimProps);

            if (ignoreProgramSettings || dimProps.AutodimSillCrippleChain)
                AddSillCrippleChainDimensions(result, polyElev, dimProps);

            // These two run unconditionally. First cripple dimensions decide for themselves from
            // the ignore flag, and the packer count adds nothing when there are no packers.
            AddFirstCrippleDimensions(result, polyElev, dimProps, ignoreProgramSettings);
            AddBottomPlatePackerCount(result, polyElev);

            // Runs last so it sees every segment the helpers added.
            BeautifyAutodim(dimensionProperties, result);

            return result;
        }

        /// <summary>
        /// We need to do custom offset for outer vertical plate. Find offset used in calculating the polyElev.
        /// </summary>
        private float LooseVeryTopPlateAdjustment()
        {
            // Only a Loose outer plate shifts the strapping polygon, by the full ActualWidth of
            // the very top plate's instance material. For example, a width of 1.5 gives a polygon
            // built with an offset of -1.5; any other type gives 0.
            WoodWallProperties p = (WoodWallProperties) Properties;
            if (p.TopPlateProps.OuterPlateProps.Type == OuterPlateProperties.OPType.Loose)
                return p.MaterialProperties.VeryTopPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
            return 0;
        }

        /// <summary>
        /// Adjusts polygon so we don't dimension over packers also. Function does nothing if it can't find the entity.
        /// </summary>
        /// <param name="polygon"></param>
        private void AdjustElevPolygonForBPPackers(ref PolygonN polygon)
        {
            BottomPlatePackerComponent comp = GetBottomPlatePackerComponent();
            // Without a packer component the polygon is left unchanged.
            comp?.AdjustElevPolygonForBPPackers(ref polygon);
        }

        /// <summary>
        /// Adds total count for bottom plate packers to dimension. Function does nothing if it can't find the entity.
        /// </summary>
        private void AddBottomPlatePackerCount(AutoDimensionProfile profile, PolygonN polyElev)
        {
            BottomPlatePackerComponent comp = GetBottomPlatePackerComponent();

            if (comp != null)
            {
                // Counts only entities implementing IBottomPlatePackerMember, so other entities in
                // the component never raise the count. A count of zero adds no segment.
                int cnt = comp.Entities.Count(p => p is IBottomPlatePackerMember);

                if (cnt > 0)
                {
                    string dimensionText;
                    // For Below attachment the text uses the BottomPlatePackerCountAbove string,
                    // formatted with the packer thickness as display distance and the count. Any
                    // other attachment gets the fixed BottomPlatePackerCountBelow string with no
                    // numbers.
                    if (comp.Attachment == Attachment.Below)
                        dimensionText = string.Format(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.BottomPlatePackerCountAbove),
                                                      UnitsFactory.DefaultInstance.InternalToDisplayString(comp.Material.Thickness, Units.Type.Distance, true),
                                                      cnt.ToString());
                    else
                        dimensionText = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.BottomPlatePackerCountBelow);

                    // Anchored at the polygon's bottom-right corner. The segment runs right by
                    // AdditionalDimensionOffset, with its text at a tenth of that. For example, an
                    // offset of 10 draws from Right to Right+10 with the text at Right+1, on nest
                    // level 105.
                    FPoint ptExtLine = new FPoint(polyElev.Right(), polyElev.Bottom());
                    FPoint ptTextLoc = new FPoint(ptExtLine.X + AdditionalDimensionOffset * .1f, ptExtLine.Y);
                    FPoint start = ptExtLine;
                    FPoint end = new FPoint(ptExtLine.X + AdditionalDimensionOffset, ptExtLine.Y);
                    profile.Add(new AutoDimensionSegment(start, end, AutoDimensionOrientation.Vertical, 105, false,
                                                         DimensionFormat.Custom, false, false, ptTextLoc, dimensionText,
                                                         DimensionPurpose.BottomPlatePackerCount));
                }
            }

        }

        /// <summary>
        /// Extra space between point where we're placing dimensions and first extension line.
        /// </summary>
        private float AdditionalDimensionOffset
        {
            get
            {
                // Equals the elevation label font size, so the gap before extension lines grows
                // with the label text.
                return ElevPartLabelSettings.Font.Size;
            }
        }

        /// <summary>
        /// Calculate the wall length and sets the width height and thickness members
        /// </summary>
        private void AddWallLengthDimension(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
        {
            FPoint ebpOutsideAtStart;
            FPoint ebpInsideAtStart;
            FPoint ebpOutsideAtEnd;
            FPoint ebpInsideAtEnd;
            // Gets the bottom plate's outside and inside edge points at both wall ends, in
            // elevation coordinates.
            TransformPlanPointsToElevationBP(out ebpOutsideAtStart, out ebpInsideAtStart, out ebpOutsideAtEnd, out ebpInsideAtEnd);

            float start = 0f;
            float end = 0f;

            // Example with outside 0 to 100 and inside 4 to 96: Closest gives 0 to 100 (smallest
            // start, largest end), and Furthest gives 4 to 96. Longest takes whichever face has
            // the larger span, with ties going to the outside face. Any other method leaves both
            // ends at 0.
            switch (AutoDimensionProps.MemberLengthMethod)
            {
                case WallMemberLengthMethod.MemberLengthClosest:
                    start = Math.Min(ebpOutsideAtStart.X, ebpInsideAtStart.X);
                    end = Math.Max(ebpOutsideAtEnd.X, ebpInsideAtEnd.X);

                    break;
                case WallMemberLengthMethod.MemberLengthFurthest:
                    start = Math.Max(ebpOutsideAtStart.X, ebpInsideAtStart.X);
                    end = Math.Min(ebpOutsideAtEnd.X, ebpInsideAtEnd.X);
                    break;
                case WallMemberLengthMethod.MemberLengthLongest:
                    //Longest (Lower of the lower points or higher of the higher points
                    if ((ebpInsideAtEnd.X - ebpInsideAtStart.X) > (ebpOutsideAtEnd.X - ebpOutsideAtStart.X))
                    {
                        start = ebpInsideAtStart.X;
                        end = ebpInsideAtEnd.X;
                    }
                    else
                    {
                        start = ebpOutsideAtStart.X;
                        end = ebpOutsideAtEnd.X;
                    }
                    break;
            }

            int nestLevelForOverallLength = NestLevelOverallLength(dimProps);

            //Overall Length
            float elevY = (dimProps.OverallLengthDimLocation == AutoDimElevLocation.ElevAbove) ? polyElev.Top() : polyElev.Bottom();

            FPoint p3 = new FPoint(start, elevY);
            FPoint p4 = new FPoint(end, elevY);

            // The overall length segment spans the chosen start to end, on the nest level given by
            // NestLevelOverallLength.
            result.Add(new AutoDimensionSegment(p3, p4, AutoDimensionOrientation.Vertical, nestLevelForOverallLength,
                                                false, DimensionFormat.Length, true, false, DimensionPurpose.Length));

            // A second, custom-text segment starts at the length's end and runs
            // AdditionalDimensionOffset further right, with the AutodimWallLengthToEnd label a
            // tenth of the offset past the end. Both segments share the same nest level.
            FPoint ptExtLine = new FPoint(end + AdditionalDimensionOffset * .1f, elevY);
            FPoint start2 = new FPoint(end, ptExtLine.Y);
            FPoint end2 = new FPoint(end + AdditionalDimensionOffset, ptExtLine.Y);
            result.Add(new AutoDimensionSegment(start2, end2, AutoDimensionOrientation.Vertical, nestLevelForOverallLength,
                false, DimensionFormat.Custom, true, false, ptExtLine,
                Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.AutodimWallLengthToEnd),
                DimensionPurpose.Length));
        }


        /// <summary>
        /// Ensures that the visible index for the curPolyEntry is valid for the array.
        /// </summary>
        /// <param name="currentSelectedPoint"> Index in array to use.</param>
        /// <param name="curPoly">Array to use count of</param>
        /// <returns></returns>
        private static int EnsurePointIsWithinPolygon(int currentSelectedPoint, PolygonN curPoly)
        {
            // Wraps an index by a single polygon length only. For example, with 5 points, -1 gives
            // 4 and 6 gives 1. Indices more than one length out of range come back still out of
            // range.
            if (currentSelectedPoint < 0)
                return curPoly.Points.Length + currentSelectedPoint;
            if (currentSelectedPoint > curPoly.Points.Length - 1)
                return currentSelectedPoint - curPoly.Points.Length;
            return currentSelectedPoint;
        }

        /// <summary>
        /// Find the modified width of a plate over an angled segment.
        /// </summary>
        private static float FindWidthOfAngledTopPlate(LineSeg segPlateFollows, float plateMaterialWidth)
        {
            // Horizontal segments keep the material width and vertical ones give 0.
            if (segPlateFollows.IsHorizontal(Units.ToleranceDistance))
            {
                return plateMaterialWidth;
            }
            else if (segPlateFollows.IsVertical(Units.ToleranceDistance))
            {
                //Not sure how you'd have a vertical plate. But just in case.
                return 0;
            }
            else
            {
                // For a sloped segment, the angle is measured from the vertical line through its
                // start. One full turn is removed if the angle exceeds 2π, and the width is
                // divided by the sine. For example, a segment 60° from vertical turns a 3.5 plate
                // into about 4.04.
                float angle = segPlateFollows.StartPoint.VerticalLine().Angle(new LineEq(segPlateFollows));
                angle = angle > 2 * Math.PI ? angle - (float)(2 * Math.PI) : angle;
                return (float)(plateMaterialWidth / Math.Sin(angle));
            }
        }

        private void AddLayerHoldBackDimension(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps, bool isPrimary)
        {
            float leftPositionInPolygon;
            float rightPositionInPolygon;

            // Left and right are swapped when the wall starts at its right end, so the holdback
            // and overlap dimensions follow the wall's start.
            if (StartsAtRightEnd)
            {
                rightPositionInPolygon = polyElev.Left();
                leftPositionInPolygon = polyElev.Right();
            }
            else
            {
                leftPositionInPolygon = polyElev.Left();
                rightPositionInPolygon = polyElev.Right();
            }

            float topPositionInPolygon = polyElev.Top();
            float bottomPositionInPolygon = polyElev.Bottom();
            bool isOutermostDim = false;
            bool showText = true;
            bool canChain = false;
            SheetZone zone = AutoSheetZone as SheetZone;

            // Without an auto sheet zone no holdback or overlap dimensions are added.
            if (zone == null)
            {
                return;
            }

            // Only layers whose primary flag matches isPrimary are dimensioned, and strapping
            // layers that carry strapping properties are skipped.
            foreach (MaterialLayerProperties layerProps in (Properties as WoodWallProperties).MaterialLayersPropertiesList)
            {
                Mask sheetNumMask = zone.MaterialLayerDimensionMask(layerProps);
                if (layerProps.IsPrimaryLayer == isPrimary)
                {
                    if (layerProps.IsStrapping && layerProps.StrappingProperties != null) continue;
                    IMaterialLayer foundLayer = null;
                    // Takes the first layer entity whose primary flag and layer number match the
                    // properties. Overlap distances are then read from that entity, while their
                    // gating reads the properties.
                    foreach (IMaterialLayer layer in ((EntityBase)this).Entities.Filter<IMaterialLayer>())
                    {
                        if (layer.IsPrimaryLayer == layerProps.IsPrimaryLayer && layer.LayerNumber == layerProps.LayerNumber)
                        {
                            foundLayer = layer;
                            break;
                        }
                    }
                    // This return, not a continue, ends the whole method, so later layers are not
                    // dimensioned either.
                    if (foundLayer == null) return;  //should find one but just in case
                    // The holdbacks belong to the zone, not the layer, so each matching layer adds
                    // them again. Bottom holdback runs at the left position from the bottom edge
                    // down by the holdback amount, on nest level 1.
                    if (Math.Abs(zone.AutoSheetZoneProps.BottomEdgePanelHoldback) > Units.ToleranceDistance)//BottomHoldback
                    {
                        FPoint ptElevBottomLeft = new FPoint(leftPositionInPolygon, bottomPositionInPolygon);
                        FPoint ptElevBottomAboveLeft = new FPoint(leftPositionInPolygon, bottomPositionInPolygon - zone.AutoSheetZoneProps.BottomEdgePanelHoldback);

                        result.Add(new AutoDimensionSegment(ptElevBottomLeft, ptElevBottomAboveLeft,
                                                            AutoDimensionOrientation.Horizontal, 1, isOutermostDim,
                                                            DimensionFormat.Length, showText, canChain,
                                                            DimensionPurpose.PanelHoldback, sheetNumMask, sheetNumMask));
                    }
                    // Top holdback runs at the right position from the top edge up by the holdback
                    // amount, on nest level -1.
                    if (Math.Abs(zone.AutoSheetZoneProps.TopEdgePanelHoldback) > Units.ToleranceDistance) //TopHoldback
                    {
                        FPoint ptElevTopLeft = new FPoint(rightPositionInPolygon, topPositionInPolygon);
                        FPoint ptElevTopAboveLeft = new FPoint(rightPositionInPolygon, topPositionInPolygon + zone.AutoSheetZoneProps.TopEdgePanelHoldback);

                        result.Add(new AutoDimensionSegment(ptElevTopLeft, ptElevTopAboveLeft,
                                                            AutoDimensionOrientation.Horizontal, -1, isOutermostDim,
                                                            DimensionFormat.Length, showText, canChain,
                                                            DimensionPurpose.PanelHoldback, sheetNumMask, sheetNumMask));
                    }
                    // Start overlap is measured along the top edge from the right position, moving
                    // right if the wall starts at its right end and left otherwise. Its nest level
                    // is the layer number.
                    if (Math.Abs(layerProps.StartOverlapOffset) > Units.ToleranceDistance)
                    {
                        int level = NestLevelChainStuds(dimProps);
                        FPoint ptElevFromLeft = new FPoint(rightPositionInPolygon, topPositionInPolygon);
                        FPoint ptElevToLeft = StartsAtRightEnd ? new FPoint(rightPositionInPolygon + foundLayer.StartOverlapOffset, topPositionInPolygon)
                                                               : new FPoint(rightPositionInPolygon - foundLayer.StartOverlapOffset, topPositionInPolygon);

                        result.Add(new AutoDimensionSegment(ptElevFromLeft, ptElevToLeft,
                                                            AutoDimensionOrientation.Vertical, layerProps.LayerNumber, isOutermostDim,
                                                            DimensionFormat.Length, showText, canChain,
                                                            DimensionPurpose.PanelHoldback, sheetNumMask, sheetNumMask));
                    }
                    // End overlap mirrors the start case from the left position, with the
                    // directions reversed.
                    if (Math.Abs(layerProps.EndOverlapOffset) > Units.ToleranceDistance)
                    {
                        FPoint ptElevFromLeft = new FPoint(leftPositionInPolygon, topPositionInPolygon);
                        FPoint ptElevToLeft = StartsAtRightEnd ? new FPoint(leftPositionInPolygon - foundLayer.EndOverlapOffset, topPositionInPolygon)
                                                               : new FPoint(leftPositionInPolygon + foundLayer.EndOverlapOffset, topPositionInPolygon);

                        result.Add(new AutoDimensionSegment(ptElevFromLeft, ptElevToLeft,
                                                            AutoDimensionOrientation.Vertical, layerProps.LayerNumber, isOutermostDim,
                                                            DimensionFormat.Length, showText, canChain,
                                                            DimensionPurpose.PanelHoldback, sheetNumMask, sheetNumMask));
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the wall height and sets the width height and thickness members
        /// </summary>
        private void AddWallHeightDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps, bool ignoreProgramSettings)
        {
            //Wall Height (Will also calc Dimensions - but we'll just use polyElev passed in.)
            float elevationLeft, elevationRight;
            // Elevation extents for each end are passed on to the overload with the plate heights.
            GetElevationExtents(out elevationLeft, out elevationRight);

            int plate_levelLeft, plate_levelRight, starterLevelLeft, starterLevelRight, insidePlate_levelLeft, insidePlate_levelRight;
            float plateTopLeft, plateTopRight, plateBottomLeft, plateBottomRight, insidePlateTopLeft, insidePlateTopRight;

            // Plate top and bottom heights and inside plate tops are found on both ends of
            // polyElev. Loose plates are counted only when IncludeLoosePlatesInWallHeights is set.
            GetDimensionHeightPoints(polyElev, dimProps.IncludeLoosePlatesInWallHeights, this,
                                     out plate_levelLeft, out plate_levelRight, out starterLevelLeft, out starterLevelRight, out insidePlate_levelLeft, out insidePlate_levelRight,
                                     out plateTopLeft, out plateBottomLeft, out plateTopRight, out plateBottomRight, out insidePlateTopLeft, out insidePlateTopRight);

            // The overload with explicit heights adds the actual segments. This method only
            // gathers the heights it needs.
            AddWallHeightDimensions(result, polyElev, dimProps, ignoreProgramSettings, plateTopLeft, plateBottomLeft,
                                    elevationLeft, plateTopRight, plateBottomRight, elevationRight, insidePlateTopLeft,
                                    insidePlateTopRight);
        }

        #endregion Panel Construction Methods
    }
}
