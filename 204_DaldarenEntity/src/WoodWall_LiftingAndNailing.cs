/*
 * Works out where a lifting point sits on the wall, and manages the wall's nailing regions and the
 * nailing lines of its sheets. CalculateProjectionPointAndAngle hit-tests the point first against
 * studs and then against top-plate members, and reports a stacked material depth and view angles.
 * The nailing side keeps shared state: a lazily built region component collection, a cached
 * library template, the last wall reference side and a pending copy source.
 * RefreshNailingRegionComponents runs a fixed pipeline over them: clear, rebuild, clip, split,
 * mirror, copy, then apply. Seam staggering finds seams between sheets, groups nailing lines by
 * seam, and pairs lines within each group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using LormeNix.Geometry.Utilities;
using Daldaren.Geometry;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.FramingModel.Interfaces.ProductionNotes;
using LormeNix.FramingModel.Interfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Interfaces.AutomationTrace;
using LormeNix.Interfaces.MaterialManagement;
using LormeNix.Persistence.Utilities.Xml;
using LormeNix.Settings;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.TrussBase.Interfaces;
using LormeNix.Truss.Helper.Interfaces.Model;
using LormeNix.Truss.Helper.Interfaces.Model.Driver;
using LormeNix.Truss.Helper.Interfaces.Model.PanelLifting;
using LormeNix.Truss.Helper.Interfaces.Model.JoistSpacing;
using LormeNix.Truss.Helper.Interfaces.Model.Attribute;
using LormeNix.Truss.Helper.Interfaces.Model.TieWall;
using LormeNix.Interfaces.AutomationXmlOutput;
using System.Windows.Forms;
using LormeNix.Truss.Helper.Interfaces.Model.AttributeValue;
using Daldaren.Shared;
using Daldaren.Shared.FileVersion;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Serialization;
using Daldaren.Shared.Woodwall;
using Daldaren.ServiceInterfaces.Exceptions;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Entity.SheetZones;
using Daldaren.Entity.BlockingPanelVertical;
using Daldaren.Entity.TopPlate;
using Daldaren.Entity;
using Daldaren.Member;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Common;
using LormeNix.MaterialManagement.Common.Utilities;
using LormeNix.MaterialManagement.BusinessUtilities;
using Daldaren.Shared.Drawing;
using LormeNix.TrialData.Enums;
using Daldaren.Acoustic.Interfaces;
using Daldaren.Woodwall.Utilities;
using Daldaren.ServiceInterfaces.Drawings;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces.BOM;
using LormeNix.Materials.Common;
using Daldaren.ServiceInterfaces.NailingRegionComponents.Drawing;
using Daldaren.ServiceInterfaces.Conversion;
using Daldaren.Materials.Utilities.Drawing.Insights;
using Daldaren.Interfaces;
using Daldaren.ServiceManager.Commands.Interfaces;
using LormeNix.FramingModel.Interfaces.PlanCheckAdapter;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Entity.NailingRegionComponents;
using Daldaren.Shared.DisplayProperties.EntityDisplayProperties;
using Point3D = Daldaren.Geometry.Point3D;

namespace Daldaren.Entity
{
    /// <summary>
    /// Business logic object representing a wood wall.
    /// </summary>
    internal partial class WoodWall : CommonWall, IWoodWall, IPanelLifting, IProvideNailingRegionComponents
    {
        #region Methods

		#region Methods - Public

        /// <summary>
        /// Outputs are depth 0 and both angles 0 unless a member covers the point. A qualifying
        /// stud wins first, and the method returns on the first such stud. Otherwise a top-plate
        /// member is tried, and in that case planViewAngle stays 0.
        /// </summary>
        public void CalculateProjectionPointAndAngle(ILiftingPoint liftingPoint, out Point3D projectionPoint, out float depth, out float elevationViewAngle, out float planViewAngle)
        {
            var elevationViewPoint = liftingPoint.Center;

            // The projection point is set before any hit test, so it is valid even when no member
            // covers the point.
            projectionPoint = TranformElevationPointToProjection(elevationViewPoint);

            // Here we handle the case were the point is not blocked by any wall member.
            // In that case, elevationViewAngle is zero.
            depth = 0;
            // Added to a hit member's centre-segment angle. For example, an angle of 0.5 rad from
            // FindAngleToHorizontal gives 0.5 + π/2 ≈ 2.071 rad.
            const float KScreenCompensation = (float)Math.PI / 2;
            elevationViewAngle = 0;
            planViewAngle = 0;

            // We follow the structure established in other entities and don't mirror our liftingPoint
            // unless the elevation 
            var pointKludge = StartsAtRightEnd
                    ? new FPoint(MirrorElevation(elevationViewPoint.X), elevationViewPoint.Y)
                    : new FPoint(elevationViewPoint.X, elevationViewPoint.Y);
            // Hit tests below use pointKludge, whose X has been passed through MirrorElevation
            // when StartsAtRightEnd is true.
            var studSearchEntities = EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(WoodWallMember), true);
            if (studSearchEntities != null && studSearchEntities.Any())
            {
                foreach(IWoodWallMember entity in studSearchEntities)
                {
                    // Loose members, non-vertical members and members of flat material never count
                    // as the blocking stud.
                    if (!entity.IsLooseMember && entity.IsVertical && !entity.Properties.MaterialPicker.SelectedMaterialIsFlat)
                    {
                        // Only members whose parent component is CommonStuds or CriticalStud are
                        // tested; other vertical members fall through to the plate search.
                        if (
                                    entity.ParentComponent.ComponentTypeName == WoodWallComponent.CommonStuds
                                    || entity.ParentComponent.ComponentTypeName == WoodWallComponent.CriticalStud
                                )
                        {
                            // The first match in the order of Entities decides the result, so when
                            // studs overlap the enumeration order picks the winner.
                            if(entity.Poly.IsPointInsideConvexPoly(pointKludge))
                            {
                                // A stud's depth is always its ThinDepth, unlike plates, which go
                                // through CalculateMaterialDepth.
                                depth = entity.Properties.ThinDepth;
                                elevationViewAngle = entity.CenterSegment.FindAngleToHorizontal()+ KScreenCompensation;
                                planViewAngle = RefSegment.FindAngleToHorizontal();
                                return;
                            }
                        }
                    }
                }
            }

            // Plates come from AssociatedEntities, not from the wall's own Entities collection.
            var plateEntities = AssociatedEntities.Filter(false, typeof(TopPlates));
            var wwmInPlates = new List<IWoodWallMember>();
            IWoodWallMember plateWWMContainingPoint = null;
            if (plateEntities != null)
            {
                foreach (IEntity plate in plateEntities)
                {
                    var wwmsInPlate = EntityEnumerableUtilities.GetAllEntitiesOfType(
                            (IEntityParent)plate, typeof(WoodWallMember), true);
                    // The loop does not stop at a hit, so if several plate members contain the
                    // point, the last one tested sets the angle and becomes
                    // plateWWMContainingPoint.
                    foreach (WoodWallMember wwmInPlate in wwmsInPlate)
                    {
                        if (wwmInPlate.IsLooseMember)
                            continue;

                        if (wwmInPlate.Poly.IsPointInsideConvexPoly(pointKludge))
                        {
                            elevationViewAngle = wwmInPlate.CenterSegment.FindAngleToHorizontal()+ KScreenCompensation;
                            plateWWMContainingPoint = wwmInPlate;
                        }
                        // Every non-loose plate member is collected, whether or not it contains
                        // the point, so it can be checked later as an additional plate.
                        wwmInPlates.Add(wwmInPlate);
                    }
                }

                // When no plate member contains the point, depth stays 0 and elevationViewAngle
                // stays 0.
                if (plateWWMContainingPoint != null)
                {
                    // Depth starts from the containing member. Each collected member that is
                    // parallel to it and whose polygon top is less than its top (compared with
                    // Units.ToleranceDistance) adds its own depth. For example, 1.5 + 1.5 = 3.0
                    // for one extra plate.
                    depth = CalculateMaterialDepth(plateWWMContainingPoint);
                    // find any additional plates above the one that we found in our linear search
                    var additionalPlates =  wwmInPlates.FindAll(p=>p.CenterSegment.IsParallel(plateWWMContainingPoint.CenterSegment) && p.Poly.Top().IsLessThan(plateWWMContainingPoint.Poly.Top(), Units.ToleranceDistance));
                    if(additionalPlates != null && additionalPlates.Any())
                    {
                        foreach(IWoodWallMember wwm in additionalPlates)
                        {
                            depth += CalculateMaterialDepth(wwm);
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Flat material contributes ThinDepth and anything else contributes ThinWidth. For
        /// example, a member with ThinDepth 1.5 and ThinWidth 3.5 yields 1.5 when flat and 3.5
        /// otherwise.
        /// </summary>
        public float CalculateMaterialDepth(IWoodWallMember woodWallMember)
        {
            var props = woodWallMember.Properties;
            return props.MaterialPicker.SelectedMaterialIsFlat ? props.ThinDepth : props.ThinWidth;
        }
        #endregion

        #endregion

        #region IWoodWall

		/// <summary>
		/// Constant for this class.
		/// </summary>
		public bool IsWallPanel
		{
			get { return true; }
		}

		/// <summary>
		/// Constant for this class.
		/// </summary>
		public bool IsFloorPanel
		{
			get { return false; }
		}

        /// <summary>
        /// Drawing masks shown while editing nailing regions. The wall, sheathing-line and
        /// sheet-zone masks are ORed in for both values of their first argument, together with the
        /// BPV, bottom-plate and sheet-nailing-elevation masks.
        /// </summary>
        Mask IProvideNailingRegionComponents.GetEditModeVisibilityOnMasks()
        {
            return DrawingMaskCache.Wall(true, false) |
                   DrawingMaskCache.Wall(false, false) |
                   DrawingMaskCache.SheathingLines(true, false) |
                   DrawingMaskCache.SheathingLines(false, false) |
                   DrawingMaskCache.SheetZoneVisibility(true, false) |
                   DrawingMaskCache.SheetZoneVisibility(false, false) |
                   DrawingMaskCache.BPVCripples |
                   DrawingMaskCache.BPVBlocks |
                   DrawingMaskCache.BPVHeaderShading |
                   DrawingMaskCache.BPVRungs |
                   DrawingMaskCache.BPVStudTypeIndicators |
                   DrawingMaskCache.WoodWallBottomPlateView |
                   DrawingMaskCache.BottomPlateViewSheetZone |
                   DrawingMaskCache.SheetNailingElevation_Switch |
                   DrawingMaskCache.SheetNailingElevation_External |
                   DrawingMaskCache.SheetNailingElevation_Internal;
        }

        /// <summary>
        /// Builds a new collection on every call from the NailingLines of each ISheetMember
        /// returned by Entities.Filter, so adding to the result does not change the sheets' own
        /// line collections.
        /// </summary>
        public NailingLineCollection GetNailingLines()
        {
            var nailingLineCollection = new NailingLineCollection();

            foreach (ISheetMember sheetMember in Entities.Filter(true, typeof(ISheetMember)))
            {
                nailingLineCollection.AddRange(sheetMember.NailingLines);
            }

            return nailingLineCollection;
        }

        /// <summary>
        /// Works on a fresh result of GetNailingLines, so the sheets' own collections are not
        /// passed to the combination utility.
        /// </summary>
        public NailingLineCollection GetCombinedNailingLines()
        {
            var nailingLines = GetNailingLines();
            return NailingLineCombinationUtility.GetCombinedNailingLines(nailingLines);
        }

        /// <summary>
        /// True only in elevation view, when fasteners are specified or the template has
        /// user-defined regions, and the wall has no primary or secondary material layers.
        /// </summary>
        bool IProvideNailingRegionComponents.IsValidForEditNailLinesCommand(ViewType viewType)
        {
            return viewType == ViewType.Elevation &&
                    (Properties.SheathingProps.SheetZoneProps.SpecifyFasteners || AnyUserDefinedTemplateNailingRegions) &&
                    Properties.PrimaryMaterialLayerCount == 0 && Properties.SecondaryMaterialLayerCount == 0;
        }

        /// <summary>
        /// False when no template is selected or the selected template is not a
        /// WallNailingLibraryTemplate.
        /// </summary>
        private bool AnyUserDefinedTemplateNailingRegions
        {
            get
            {
                var nailProvider = this as IProvideNailingRegionComponents;
                var nailLibTemplate = nailProvider?.SelectedNailingLibraryTemplate as WallNailingLibraryTemplate;

                if(nailLibTemplate!= null)
                    return nailLibTemplate.AnyUserDefined;

                return false;
            }
        }

        /// <summary>
        /// Created on first read and bound to this wall. After the setter stores null, as
        /// RemoveAllNailingComponents does, the next read builds a new empty collection.
        /// </summary>
        NailingRegionComponentCollection IProvideNailingRegionComponents.NailingRegionComponents
        {
            get
            {
                if(_nailingRegionComponentsCollection == null)
                {
                    _nailingRegionComponentsCollection = new NailingRegionComponentCollection(this);
                }

                return _nailingRegionComponentsCollection;
            }
            set { _nailingRegionComponentsCollection = value; }
        }

        /// <summary>
        /// Rebuilt on every read. Each ordered pair of sheet members is tested, including a sheet
        /// with itself. A top/bottom edge overlap is checked before a left/right one, so a pair
        /// gives at most one seam. Every seam gets a new Guid key.
        /// </summary>
        private Dictionary<Guid,LineSeg> SheetSeamMap
        {
            get

            {
                var seamMap = new Dictionary<Guid, LineSeg>();

                foreach (ISheetMember sheetMember in Entities.Filter(true,typeof(ISheetMember)))
                {
                    foreach (ISheetMember sheetMemberTwo in Entities.Filter(true, typeof(ISheetMember)))
                    {
                        if (WallNailingRegionComponentsUtility.TopAndBottomEdgesOverlap(sheetMember.SheetPolygon, sheetMemberTwo.SheetPolygon, out var seamHorizontalLine))
                        {
                            seamMap.Add(Guid.NewGuid(), seamHorizontalLine);
                        }
                        else if (WallNailingRegionComponentsUtility.LeftAndRightEdgesOverlap(sheetMember.SheetPolygon, sheetMemberTwo.SheetPolygon, out var seamVerticalLine))
                        {
                            seamMap.Add(Guid.NewGuid(), seamVerticalLine);
                        }
                    }
                }

                return seamMap;
            }
        }

        /// <summary>
        /// Each nailing line joins at most one seam group: the first seam key, in dictionary order,
        /// that is parallel to its centre line and meets its support region in the wall direction.
        /// Seams that no line matches get no entry.
        /// </summary>
        private Dictionary<Guid,NailingLineCollection> GetNailingLineSeamMap(IEnumerable<ISheetMember> sheets, Dictionary<Guid,LineSeg> sheetSeamMap)
        {
            var nailSeamMap = new Dictionary<Guid,NailingLineCollection>();
            foreach (ISheetMember sheet in sheets)
            {
                foreach (NailingLine nailingLine in sheet.NailingLines)
                {
                    foreach (Guid seamKey in sheetSeamMap.Keys)
                    {
                        if (nailingLine.CenterLine.IsParallel(sheetSeamMap[seamKey]) &&
                            nailingLine.NailingSupportRegionInWallDirection.IsLineIntersectingOrInside(sheetSeamMap[seamKey]))
                        {
                            // A group is created only when its first line arrives, so every group
                            // in the result holds at least one line.
                            if(!nailSeamMap.Keys.Contains(seamKey))
                            {
                                nailSeamMap.Add(seamKey, new NailingLineCollection());
                            }
                            nailSeamMap[seamKey].TryAdd(nailingLine);
                            break;
                        }
                    }
                }
            }

            return nailSeamMap;
        }

        /// <summary>
        /// Greedy pairing within one seam group. Each line that is not yet a partner is marked as
        /// staggered against the first other line that is not yet staggered and passes
        /// IsValidForSeamStagger. For example, with a valid pair A, B: A gets StaggerSeamLine, then
        /// B is skipped as lineOne because it is now a partner.
        /// </summary>
        private void SetStaggeredSeamLines(NailingLineCollection nailingLines)
        {
            foreach (var lineOne in nailingLines)
            {
                foreach (var lineTwo in nailingLines)
                {
                    if (ReferenceEquals(lineOne, lineTwo) || lineOne.IsPartnerOfStaggeredSeamLine || lineTwo.StaggerSeamLine || !IsValidForSeamStagger(lineOne, lineTwo)) continue;
                    lineOne.StaggerSeamLine = true;
                    lineTwo.IsPartnerOfStaggeredSeamLine = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Staggering is decided per seam, so lines are only ever paired with lines on the same
        /// seam.
        /// </summary>
        void IProvideNailingRegionComponents.SetStaggeredSeamLines()
        {
            var nailSeamMap = GetNailingLineSeamMap(Entities.Filter<ISheetMember>(true), SheetSeamMap);
            foreach (Guid seamKey in nailSeamMap.Keys)
            {
                SetStaggeredSeamLines(nailSeamMap[seamKey]);
            }
        }

        /// <summary>
        /// Both lines need exactly one row, end gaps and calculated spacings equal within
        /// Units.ToleranceDistance, and at least one segment each. Only the first segment of each
        /// line is compared.
        /// </summary>
        private bool IsValidForSeamStagger(NailingLine nailingLineOne, NailingLine nailingLineTwo)
        {
            bool isValidForStagger = false;
            if (nailingLineOne.RowCount == 1 && nailingLineTwo.RowCount == 1 &&
                nailingLineOne.Properties.FastenerEndGap.IsEqual(nailingLineTwo.Properties.FastenerEndGap, Units.ToleranceDistance) &&
                nailingLineOne.CalculatedSpacing.IsEqual(nailingLineTwo.CalculatedSpacing, Units.ToleranceDistance) &&
                nailingLineOne.NailingLineSegs.Any() && nailingLineTwo.NailingLineSegs.Any())
            {
                var lineSeg = nailingLineOne.NailingLineSegs.First();
                var lineSegTwo = nailingLineTwo.NailingLineSegs.First();
                // The start-to-start and end-to-end connectors must both be perpendicular to the
                // first segment, meaning the lines lie side by side with aligned ends. For
                // example, (0,0)-(0,10) and (1,0)-(1,10) pass, while (0,0)-(0,10) and (1,2)-(1,12)
                // fail.
                var lineSegC = new LineSeg(lineSeg.StartPoint, lineSegTwo.StartPoint);
                var lineSegD = new LineSeg(lineSeg.EndPoint, lineSegTwo.EndPoint);
                var lineEqualationC = new LineEq(lineSegC);
                var lineEqualationD = new LineEq(lineSegD);
                var lineEqualationSegOne = new LineEq(lineSeg);

                if ((lineEqualationSegOne.IsPerpendicular(lineEqualationC)
                        && lineEqualationSegOne.IsPerpendicular(lineEqualationD)))
                {
                    isValidForStagger = true;
                }
            }

            return isValidForStagger;
        }

        /// <summary>
        /// The order of steps matters. Manual regions lose their support polygons and the sheet
        /// lines are refreshed before the utilities recreate components through the callback.
        /// Clipping must finish before lines are split against the components. Mirroring and any
        /// pending copy happen before properties are applied to the lines.
        /// </summary>
        void IProvideNailingRegionComponents.RefreshNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback)
        {
            var wallNailingComponentsProvider = this as IProvideNailingRegionComponents;

            // Only manual regions are touched here, and they keep their component and properties
            // but lose their support polygons.
            ClearManualRegions(wallNailingComponentsProvider);

            foreach (ISheetMember sheetMember in Entities.Filter(true, typeof(ISheetMember)))
            {
                sheetMember.RefreshNailingLines();
            }

            WallNailingRegionComponentsUtility.CreateSheetMemberNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateWallJunctionNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateBeamPocketNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateWallBlockingNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateWallPlatesNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateWallVeryTopBottomPlatesNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateOpeningAssemblyNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateWallHeaderNailingRegionComponents(updateComponentsCallback, this);
            WallNailingRegionComponentsUtility.CreateCustomComponentNailingRegionComponents(updateComponentsCallback, this);

            // After general clipping, three passes each pair one region type with a predicate over
            // region types. BottomPlateArea is paired with every type except itself.
            wallNailingComponentsProvider.NailingRegionComponents.ClipNailingRegionComponents();
            wallNailingComponentsProvider.NailingRegionComponents.ClipNailingSupportPolygonsByType(NailingRegionType.BeamPocketArea,
                                              r => r == NailingRegionType.WallingSheet || r == NailingRegionType.OpeningSheet || r == NailingRegionType.StairWellSheet);
            wallNailingComponentsProvider.NailingRegionComponents.ClipNailingSupportPolygonsByType(NailingRegionType.BlockingArea,
                                                          r => r == NailingRegionType.WallingSheet || r == NailingRegionType.StairWellSheet);
            wallNailingComponentsProvider.NailingRegionComponents.ClipNailingSupportPolygonsByType(NailingRegionType.BottomPlateArea, r => r != NailingRegionType.BottomPlateArea);

            wallNailingComponentsProvider.SplitNailingLines();

            // The stored side is updated before mirroring, so a second refresh with the same view
            // setting does not mirror again.
            if (_currentWallReferenceSide != ProgramSettings.WallElevationViewSide)
            {
                _currentWallReferenceSide = ProgramSettings.WallElevationViewSide;
                WallNailingRegionComponentsUtility.MirrorNailingRegionProperties(this);
            }

            // A pending copy is applied once. Manual regions from the source are re-added through
            // the callback with new Guids, other properties are matched by region polygon, and
            // then the flag and source are cleared.
            if (_requiresNailingRegionPropertiesCopy)
            {
                foreach (NailingRegionComponent nailingRegionComponent in _sourceNailingRegionComponentCollectionToCopy)
                {
                    if (nailingRegionComponent.Properties.RegionType == NailingRegionType.ManualNailRegion)
                        updateComponentsCallback(Guid.NewGuid(), nailingRegionComponent.PolygonComponents, nailingRegionComponent.Properties, StartsAtRightEnd);
                }

                wallNailingComponentsProvider.CopyNailingRegionProperties(_sourceNailingRegionComponentCollectionToCopy);
                _requiresNailingRegionPropertiesCopy = false;
                _sourceNailingRegionComponentCollectionToCopy = null;
            }

            wallNailingComponentsProvider.NailingRegionPropertiesChanged();
        }
        /// <summary>
        /// Static. Manual components stay in the collection and only their support polygons are
        /// cleared.
        /// </summary>
        private static void ClearManualRegions(IProvideNailingRegionComponents wallNailingComponentsProvider)
        {
            foreach (NailingRegionComponent nailingRegionComponent in wallNailingComponentsProvider.NailingRegionComponents)
            {
                if (nailingRegionComponent.Properties.RegionType == NailingRegionType.ManualNailRegion)
                {
                    nailingRegionComponent.PolygonComponents.ClearNailingSupportPolygons();
                }
            }
        }

        void IProvideNailingRegionComponents.RemoveManualNailingComponents()
        {
            ((IProvideNailingRegionComponents) this).NailingRegionComponents.RemoveAllManualNailingRegionComponents();
        }

        /// <summary>
        /// Drops the whole collection, and the getter builds an empty one on the next read.
        /// </summary>
        void IProvideNailingRegionComponents.RemoveAllNailingComponents()
        {
            ((IProvideNailingRegionComponents) this).NailingRegionComponents = null;
        }

        /// <summary>
        /// For each sheet, its lines are rescanned until a full pass yields no split. Each pass
        /// stops at the first line that splits, and only after the scan is the piece returned
        /// through newLine added to the sheet.
        /// </summary>
        void IProvideNailingRegionComponents.SplitNailingLines()
        {
            var collection = ((IProvideNailingRegionComponents)this).NailingRegionComponents;

            foreach (ISheetMember sheetMember in Entities.Filter(true, typeof(ISheetMember)))
            {
                NailingLine newLine;
                do
                {
                    // Reset before every pass, so a pass in which no line splits leaves it null
                    // and ends the loop.
                    newLine = null;
                    //walk the collection, looking for a line that needs splitting
                    foreach (NailingLine nailingLine in sheetMember.NailingLines)
                    {
                        if (collection.TrySplitNailingLineToComponents(nailingLine, ref newLine))
                        {
                            break;//this line has split
                        }
                    }

                    // EntityChanged is raised only when TryAdd accepts the piece, but the loop
                    // continues whenever newLine is non-null.
                    if (newLine != null && sheetMember.NailingLines.TryAdd(newLine))
                    {
                        EntityChanged(sheetMember, EntityChangeType.Properties);
                    }
                    //if newLine is null, then no need to recast the entity. If it isn't, keep going until we get a null return value
                    //meaning all lines have been completely split.

                } while (newLine != null);

            }
        }

        /// <summary>
        /// A null source does nothing. Components whose region polygon has no match in the source
        /// keep their current properties.
        /// </summary>
        void IProvideNailingRegionComponents.CopyNailingRegionProperties(NailingRegionComponentCollection sourceCollection)
        {
            var wallNailingComponentsProvider = this as IProvideNailingRegionComponents;

            if (sourceCollection != null)
            {
                foreach (NailingRegionComponent nailingRegionComponent in wallNailingComponentsProvider.NailingRegionComponents)
                {
                    var regionPolygon = nailingRegionComponent.PolygonComponents.RegionPolygon;
                    NailingRegionProperties nailingRegionProperties = null;

                    if (sourceCollection.TryGetNailingRegionPropertiesForRegionPolygon(regionPolygon,
                                                                                       ref nailingRegionProperties))
                    {
                        nailingRegionComponent.Properties = NailingRegionProperties.Copy(nailingRegionProperties);
                    }
                }
            }
        }

        /// <summary>
        /// Current sheet lines are gathered before the region properties are applied to them, and
        /// the parent is notified only afterwards.
        /// </summary>
        void IProvideNailingRegionComponents.NailingRegionPropertiesChanged()
        {
            var wallNailingComponentsProvider = (IProvideNailingRegionComponents) this;
            var nailingLines = wallNailingComponentsProvider.GetNailingLines();
            wallNailingComponentsProvider.NailingRegionComponents.ApplyWallNailingRegionProperties(nailingLines);
            Parent.EntityChanged(this, EntityChangeType.Properties);
        }

        /// <summary>
        /// Loose attachment marks every sheet member loose, and any other value marks them all not
        /// loose. Each sheet's nailing lines are then refreshed.
        /// </summary>
        void IProvideNailingRegionComponents.SetSheathingAndFastenerAttachment(Attachment attachment)
        {
            foreach (ISheetMember sheetMember in Entities.Filter(true, typeof(ISheetMember)))
            {
                sheetMember.IsLooseMember = attachment == Attachment.Loose;
                sheetMember.RefreshNailingLines();
            }
        }

        /// <summary>
        /// Read lazily from SheetZoneProps when nothing is cached, so setting null makes the next
        /// read reload the template from the wall properties.
        /// </summary>
        PropertiesBase IProvideNailingRegionComponents.SelectedNailingLibraryTemplate
        {
            get
            {
                if (_selectedNailingLibraryTemplate == null)
                {
                    _selectedNailingLibraryTemplate = Properties.SheathingProps.SheetZoneProps.SelectedWallNailingLibraryTemplate;
                }

                return _selectedNailingLibraryTemplate;
            }
            set
            {
                _selectedNailingLibraryTemplate = value;
            }
        }

        /// <summary>
        /// Acts only when the selected template is a WallNailingLibraryTemplate. Manual regions are
        /// skipped, and components whose region type yields no library properties keep what they
        /// have.
        /// </summary>
        void IProvideNailingRegionComponents.LibraryPropertiesSet()
        {
            bool refreshRegionProperties = false;
            var wallLibraryTemplate = ((IProvideNailingRegionComponents)this).SelectedNailingLibraryTemplate;

            if (wallLibraryTemplate != null)
            {
                var woodWallLibraryTemplate = wallLibraryTemplate as WallNailingLibraryTemplate;

                if (woodWallLibraryTemplate != null)
                {
                    foreach (NailingRegionComponent component in ((IProvideNailingRegionComponents)this).NailingRegionComponents)
                    {
                        var regionType = component.Properties.RegionType;
                        if (regionType != NailingRegionType.ManualNailRegion)
                        {
                            var newProps = GetNailingRegionLibraryProperties(regionType, woodWallLibraryTemplate);
                            if (newProps != null)
                            {
                                SetNailingRegionLibraryProperties(component, newProps);
                                refreshRegionProperties = true;
                            }
                        }
                    }
                }
            }

            // Properties are reapplied and the parent notified once, and only if at least one
            // component received new library properties.
            if (refreshRegionProperties)
            {
                ((IProvideNailingRegionComponents)this).NailingRegionPropertiesChanged();
            }
        }

        #endregion
    }
}
