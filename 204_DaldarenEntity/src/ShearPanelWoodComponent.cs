/*
 * Builds and maintains a shear panel component inside a wood wall. It handles two kinds of panel:
 * a manufactured panel (PanelType Shear), and a framed assembly whose sheathing is a sheet zone
 * entity held in containedPrimaryZone and registered with the parent wall. FinalizeFabrication
 * places the panel member by justification, bottom height and placement, trims it to the wall's
 * available regions, then adds outer studs or end posts, adjusts plates and fills a small gap
 * above with pad members. Regions built from the panel and its child members feed material cutting
 * and interference checks, and both region caches are filled lazily and excluded from
 * serialization. The class also reports a material list entry, drawing masks, distributed gravity
 * loads, perforation parameters from rough openings, and holdown limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Materials;

using Daldaren.Shared.DrawingPrimitives;

using Daldaren.ServiceInterfaces;
using Daldaren.Entity;
using Daldaren.Commonwall.Utilities;
using Daldaren.Interfaces;
using Daldaren.Woodwall.Utilities;
using Daldaren.Engineering;
using LormeNix.LoadingDefinitions;
using LormeNix.Geometry.Utilities;
using LormeNix.Settings;

namespace Daldaren.Entity {
    [Serializable]
    internal partial class ShearPanelWoodComponent : ShearPanelComponent, IShearPanelWoodComponent {
        /// <summary>
        /// Gate for CreateSheetZone. It starts true and is set back to true on every Properties
        /// assignment. CreateSheetZone clears it only after it actually builds a zone, so later
        /// calls return the existing zone instead of building another one until the properties
        /// change again.
        /// </summary>
        private bool forceSheetFabrication = true;
        /// <summary>
        /// Filled on first read of AvailableRegions from the parent wall's regions minus plates.
        /// The setter can replace it. Being NonSerialized, it is null after deserialization, and
        /// the next read rebuilds it.
        /// </summary>
        [NonSerialized]
        private Daldaren.Woodwall.Utilities.Region2DCollection availableRegions;
        /// <summary>
        /// Cache behind InterferenceDetectionRegions. It is null until first read and reset to null
        /// by ClearInterferenceDetectionCache.
        /// </summary>
        [NonSerialized]
        private Daldaren.Woodwall.Utilities.Region2DCollection interferenceDetectionRegions;

        // Required to have an object that discerns an empty sheetzone with a sheet zone containing all
        // "none" regions
        private Daldaren.Entity.SheetZones.ISheetZone containedPrimaryZone;

        #region CONSTRUCTORS
        /// <summary>
        /// Creates the component from the given properties. The sheet zone is not built here;
        /// Create and the Properties setter do that.
        /// </summary>
        public ShearPanelWoodComponent(ShearPanelProperties props) : base(props) { }

        /// <summary>
        /// Copy constructor used by CreateCopy and Copy. Only base state comes across, so the copy
        /// starts with forceSheetFabrication true, empty region caches and no sheet zone.
        /// </summary>
        protected ShearPanelWoodComponent(ShearPanelWoodComponent componentToCopy) : base(componentToCopy) { }
        #endregion CONSTRUCTORS
        #region PROPERTIES
        /// <summary>
        /// The setter compares whether a sheet zone was wanted before and after the assignment,
        /// then creates, removes or rebuilds the zone, keeping the parent wall's entity list in
        /// step with containedPrimaryZone.
        /// </summary>
        public override ShearPanelProperties Properties {
            get => base.Properties;
            set {
                // The sheet-zone test against the old properties. A zone is wanted when the panel
                // is not a manufactured Shear panel, the primary sheathing is not none, and it is
                // not a MetalPanel with Standard bracing. It is the same test CreateSheetZone
                // applies.
                bool shouldMakeSheetZoneBefore = Properties.PanelType != ShearAssemblyType.Shear &&
                    !Properties.FramedShearAssemblyProperties.Primary_SheathingMaterialNone &&
                    (Properties.PanelType != ShearAssemblyType.MetalPanel ||
                    Properties.FramedShearAssemblyProperties.BracingMethod != BracingMethods.Standard);

                // Must be read before base.Properties is assigned, because afterwards Properties
                // already returns the new value and the comparison would see no change.
                bool sheathingChange = Properties.SheathingPropertiesChanged(value);
                base.Properties = value;
                // Re-arms CreateSheetZone so the calls below build a fresh zone from the new
                // properties.
                forceSheetFabrication = true;

                // Case one: a zone is wanted now but was not before. It is built and then added to
                // the parent wall, since CreateSheetZone itself does not register it.
                if (!shouldMakeSheetZoneBefore && Properties.PanelType != ShearAssemblyType.Shear &&
                    !Properties.FramedShearAssemblyProperties.Primary_SheathingMaterialNone &&
                    (Properties.PanelType != ShearAssemblyType.MetalPanel ||
                    Properties.FramedShearAssemblyProperties.BracingMethod != BracingMethods.Standard)) {
                    CreateSheetZone();
                    if (containedPrimaryZone != null) {
                        ParentWall.AddEntity(containedPrimaryZone);
                    }
                }
                else if ((Properties.PanelType == ShearAssemblyType.Shear ||
                    Properties.FramedShearAssemblyProperties.Primary_SheathingMaterialNone ||
                    (Properties.PanelType == ShearAssemblyType.MetalPanel &&
                    Properties.FramedShearAssemblyProperties.BracingMethod == BracingMethods.Standard)) &&
                    shouldMakeSheetZoneBefore && containedPrimaryZone != null) {
                    // Case two: a zone was wanted before, is not wanted now, and one exists. It is
                    // unregistered from the wall before being deleted, and the field is cleared so
                    // ExtraEntityLabels and Clear no longer touch it.
                    ParentWall.EntityRemoved(containedPrimaryZone);
                    containedPrimaryZone.Delete();
                    containedPrimaryZone = null;
                }
                else if (sheathingChange) {
                    // Case three: the sheathing changed without the first two cases applying. Any
                    // old zone is removed and a new one is built. If a zone is not wanted under
                    // the new properties, CreateSheetZone returns the now-null field and nothing
                    // is added.
                    if (containedPrimaryZone != null) {
                        ParentWall.EntityRemoved(containedPrimaryZone);
                        containedPrimaryZone.Delete();
                        containedPrimaryZone = null;
                    }
                    CreateSheetZone();
                    if (containedPrimaryZone != null) {
                        ParentWall.AddEntity(containedPrimaryZone);
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the contained sheet zone as the only extra label when the panel is not a Shear
        /// panel, sheathing is not none and a zone exists. Otherwise the list is empty.
        /// </summary>
        public override List<IEntityLabel> ExtraEntityLabels {
            get {
                List<IEntityLabel> labels = new List<IEntityLabel>();
                if (Properties.PanelType != ShearAssemblyType.Shear && !Properties.FramedShearAssemblyProperties.Primary_SheathingMaterialNone && containedPrimaryZone != null) {
                    labels.Add(containedPrimaryZone);
                }
                return labels;
            }
            set {
                if (Properties.PanelType != ShearAssemblyType.Shear && !Properties.FramedShearAssemblyProperties.Primary_SheathingMaterialNone) {
                    // The setter restores containedPrimaryZone only from a list holding exactly
                    // one sheet zone. Lists of any other size or content are ignored.
                    if (value.Count == 1 && value[0] is Entity.SheetZones.ISheetZone) {
                        containedPrimaryZone = value[0] as Entity.SheetZones.ISheetZone;
                    }
                }
            }
        }

        /// <summary>
        /// Clears base state first, then unregisters and deletes the owned sheet zone, so the wall
        /// keeps no zone whose component was cleared.
        /// </summary>
        public override void Clear() {
            base.Clear();
            if (containedPrimaryZone != null) {
                ParentWall.EntityRemoved(containedPrimaryZone);
                containedPrimaryZone.Delete();
                containedPrimaryZone = null;
            }
        }
        #endregion

        /// <summary>
        /// Returns an entry only for a manufactured Shear panel, and null for framed assemblies.
        /// Length, width and depth come from the selected panel material's net height, width and
        /// thickness, not from the modeled geometry.
        /// </summary>
        public MaterialListItem MaterialListEntry {
            get {
                if (Properties.PanelType == ShearAssemblyType.Shear) {
                    NonDesignMaterialSelection panelMaterialSelection = Properties.PanelSelection;
                    IShearPanel panelMaterial = panelMaterialSelection.SelectedInstanceMaterial as IShearPanel;

                    Point3D[] panelPoints = ShearPanel.MemberPoints;

                    MaterialListItem mli = new MaterialListItem(ID);

                    mli.considerList = panelMaterialSelection.SelectedInventoryConsiderList;
                    mli.material = panelMaterialSelection.SelectedMaterialName;
                    mli.length = panelMaterial.NetPanelHeight;
                    mli.width = panelMaterial.NetWidth;
                    mli.depth = panelMaterial.NetThickness;
                    mli.type = MemberType.ShearPanel;
                    mli.reductions = MemberReduction.None;

                    mli.endBevelCuts = "";
                    mli.startBevelCuts = "";
                    mli.endAngleCuts = "";
                    mli.startAngleCuts = "";

                    mli.labelLineSegment = new LineSeg();
                    // The label segment runs from the midpoint of corner points 0 and 1 to the
                    // midpoint of points 4 and 5, taken in elevation coordinates. These are the
                    // pairs PanelRegion treats as the panel's base and top.
                    mli.labelLineSegment[0] = panelPoints[0].Point2DY().Average(panelPoints[1].Point2DY());
                    mli.labelLineSegment[1] = panelPoints[4].Point2DY().Average(panelPoints[5].Point2DY());

                    // Reverse the point if the wall starts at the right end
                    if (ParentWall.StartsAtRightEnd) {
                        // Both label endpoints are mirrored so the label matches the wall's
                        // displayed orientation when it starts at the right end.
                        mli.labelLineSegment[0] = ParentWall.MirrorElevation(mli.labelLineSegment[0]);
                        mli.labelLineSegment[1] = ParentWall.MirrorElevation(mli.labelLineSegment[1]);
                    }

                    // Wall attachment applies only to a panelized wall whose panel fabrication
                    // type is Scab. Every other combination is reported as Plank.
                    if (((IWoodWall)ParentWall).Properties.FabricationStyle == FabricationStyle.PANELIZED &&
                        Properties.PanelMaterialFabricationType == PanelMaterialFabricationType.Scab) {
                        mli.attachment = Attachment.Wall;
                    }
                    else {
                        mli.attachment = Attachment.Plank;
                    }

                    return mli;
                }
                return null;
            }
        }

        #region methods
        /// <summary>
        /// This component keeps no user-modified or non-structural designable members. The add,
        /// remove, clear and check calls are no-ops, and the query below always returns false.
        /// </summary>
        public void RemoveUserDesignableEntities(List<DesignMembersProperties.MemberType> changedTypes) { }

        public bool UserModifiedDesignableEntitiesExist() {
            return false;
        }

        public void ClearUserModifiedDesignableEntities() { }

        public void AddUserModifiedDesignableEntity(LormeNix.ModeledWall.IModeledWallMember member) { }

        public void RemoveUserModifiedDesignableEntity(LormeNix.ModeledWall.IModeledWallMember member) { }

        public void AddOrRemoveNonStructuralDesignableEntities(LormeNix.ModeledWall.IModeledWallMember member, bool nonstructural) { }

        public void CheckUserModifiedDesignableEntities() { }

        public void CheckNonStructuralDesignableEntities() { }

        /// <summary>
        /// Moves the panel's reference location along the wall by the given distance. A wall start
        /// change shifts the panel by the extension length, while an end change leaves it
        /// unchanged.
        /// </summary>
        public void Shift(float shiftDist) {
            Properties.ReferenceLocation += shiftDist;
        }

        public override Mask GetColorMask(ViewType viewType) {
            // A locked wall or a user-modified component always gets the locked mask, whatever the
            // view type. Otherwise the three elevation-style views get the elevation member mask
            // and other views fall back to the base class.
            if (ParentWall.IsLocked || UserModified) {
                return DrawingMaskCache.WoodWallMemberLocked;
            }
            else {
                switch (viewType) {
                    case ViewType.Elevation:
                    case ViewType.FrontView:
                    case ViewType.RearElevation:
                        return DrawingMaskCache.WoodWallMemberElevation;
                    default:
                        return base.GetColorMask(viewType);
                }
            }
        }

        public Mask GetMemberSwitchMask(ViewType viewType) {
            return GetSwitchMask(viewType);
        }

        public override Mask GetSwitchMask(ViewType viewType) {
            // A standalone panel gets an empty detail mask in every view. Plan, front and rear
            // elevation use the shear panel mask keyed by load bearing and field framing. Other
            // views, including Elevation, defer to GetColorMask.
            if (Properties.Standalone) {
                return Types.MaskDetail(FreestandingShearComponentFamilyMask.None, FreestandingShearComponentLineIDMask.None);
            }
            switch (viewType) {
                case ViewType.Plan:
                case ViewType.FrontView:
                case ViewType.RearElevation:
                return DrawingMaskCache.ShearPanels(ParentWall.IsLoadBearing, ((IWoodWall)ParentWall).IsFieldFramed);
                default: return GetColorMask(viewType);
            }
        }
        #endregion methods
        #region IWallComponent Members
        /// <summary>
        /// Identifies this component as a shear panel to wood wall code.
        /// </summary>
        public WoodWallComponent ComponentTypeName => WoodWallComponent.ShearPanel;

        /// <summary>
        /// No display properties are kept. The getter returns null and the setter discards its
        /// value.
        /// </summary>
        public LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties {
            get { return null;}
            set { }
        }

        public void UpdateForWallStartChange(float extendLength) {
            Shift(extendLength);
        }
        public void UpdateForWallEndChange(float extendLength) { }
        #endregion
        #region IWoodwallComponent
        /// <summary>
        /// Represents all of the space that a component occupies including headers to be used in
        /// cutting windows within <see cref="Region2D"/> extents
        /// </summary>
        public Region2DCollection MaterialRegions => Regions;

        /// <summary>
        /// Returns a region collection that contains user modifications and allows cutting around
        /// openings as previously done
        /// </summary>
        public virtual Region2DCollection UserModifiedRegions => MaterialRegions;

        /// <summary>
        /// Starts from PanelRegion, which is empty unless this is a Shear panel, and appends the
        /// regions of each IWoodWallMember found under this component, such as studs, posts and
        /// pads. MaterialRegions, UserModifiedRegions and the interference cache all read this.
        /// </summary>
        public Region2DCollection Regions {
            get {
                Region2DCollection ret = PanelRegion;
                foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IWoodWallMember), false)) {
                    ret.Add(member.Regions);
                }
                return ret;
            }
        }

        /// <summary>
        /// For a Shear panel, the top at each end comes from the header polygon's top corners when
        /// a header exists, or otherwise from the Z of points 4 and 5. Each top is then clamped to
        /// the available region's top at that end's X. For example, a panel top of 10 with an
        /// available top of 9.5 at the left X gives a left top of 9.5.
        /// </summary>
        private Region2DCollection PanelRegion {
            get {
                Region2DCollection ret = new Region2DCollection();
                if (Properties.PanelType == ShearAssemblyType.Shear) {
                    Point3D[] points = ShearPanel.MemberPoints;
                    float primaryTop;
                    float secondaryTop;
                    if (Header != null) {
                        primaryTop = HeaderPoly[2].Y;
                        secondaryTop = HeaderPoly[3].Y;
                    }
                    else {
                        primaryTop = points[4].Z;
                        secondaryTop = points[5].Z;
                    }
                    primaryTop = System.Math.Min(primaryTop, AvailableRegions.GetTopMostPoint(points[0].X).Y);
                    secondaryTop = System.Math.Min(secondaryTop, AvailableRegions.GetTopMostPoint(points[1].X).Y);

                    ret.Add(new Region2D(points[0].X, points[0].Z, primaryTop,
                        points[1].X, points[1].Z, secondaryTop));              
                }
                return ret;
            }
        }

        public Region2DCollection AvailableRegions {
            get {
                // Fetched from the parent wall once and reused. Wall changes made later are not
                // seen until the setter replaces the cache.
                if (availableRegions == null) {
                    availableRegions = (ParentWall as IWoodWall).GetWallRegionsMinusPlates();
                }
                return availableRegions; 
            }
            set { availableRegions = value; }
        }

        /// <summary>
        /// The panel is never treated as the wall's start or end component.
        /// </summary>
        public bool StartComponent => false;

        public bool EndComponent => false;

        public DrawingBuffer GetBottomPlateViewDrawingBuffer(DrawingBufferArgs args) {
            // Builds plan primitives only for Shear panels; framed assemblies get an empty buffer.
            // The panel and its member outlines are drawn into one masked group.
            IWoodWall parentWall = Parent as IWoodWall;

            DrawingBuffer pb = new DrawingBuffer();
            if (Properties.PanelType == ShearAssemblyType.Shear) {
                GroupPrimitive panelGroup = new GroupPrimitive(ID, Primitive.VisibilityCheckType.Mask);
                Mask SLMask = Types.MaskDetail(FamilyType.Elevation, ShearLineID.ShearPanel);
                ShearPanel.AddPlanPrimitives(panelGroup, SLMask, SLMask, parentWall.StartsAtRightEnd, args);

                foreach (IWoodWallMember iwwm in EntityEnumerableUtilities.GetAllEntitiesOfType(this,
                    typeof(IWoodWallMember), false)) {
                    // Unlocked, unmodified studs use the plain plan member mask. Other members,
                    // and every member when the wall is locked or the component is user-modified,
                    // take GetColorMask(Plan), which yields the locked mask in the locked case.
                    if ((iwwm as IWallMember).Type != MemberType.Stud || parentWall.IsLocked || UserModified) {
                        panelGroup.Primitives.AddRange(iwwm.GetBottomPlateViewDrawingBuffer(GetColorMask(ViewType.Plan)));
                    }
                    else {
                        panelGroup.Primitives.AddRange(iwwm.GetBottomPlateViewDrawingBuffer(DrawingMaskCache.WoodWallMemberPlan));
                    }
                }

                float panelCenter = ShearPanel.Center;
                if(parentWall.StartsAtRightEnd) {
                    panelCenter = parentWall.WallRegions.EndMostX - panelCenter;
                }
                // The draw order hint and the mask computed from the collected primitives are set
                // after all members are added, so the group mask covers every member primitive.
                panelGroup.DrawOrderHint = Primitive.DrawingOrderHint.WallPlanPanelSheathing;
                panelGroup.SetMaskFromPrimitives();
                pb.Add(panelGroup);
            }
            return pb;
        }
        /// <summary>
        /// Shear panel components are never split, either manually or automatically.
        /// </summary>
        public bool CanBeBroken => false;

        public bool CanBeAutoBroken => false;

        /// <summary>
        /// Gets if the x location passed in would be a valid brek location of this component.
        /// </summary>
        /// <param name="xLocation"></param>
        /// <returns></returns>
        public bool BreakLocationCheck(float xLocation) {
            // Both extents are inclusive. With extents 2 and 6, a location of 6 is accepted and
            // 6.01 is rejected.
            float left;
            float right;
            Extents(out left, out right);

            return xLocation >= left && xLocation <= right;
        }

        public bool IsFoundationComponent() {
            return false;
        }



        /// <summary>
        /// Removes anything from memory that could be constructed upon first request. This is for the utilities
        /// that build interference values
        /// </summary>
        public void ClearInterferenceDetectionCache() {
            // The next read of InterferenceDetectionRegions rebuilds the cache from Regions.
            this.interferenceDetectionRegions = null;
        }

        /// <summary>
        /// Gets the members that should be used to determine if interferences are found for this element
        /// </summary>
        public Region2DCollection InterferenceDetectionRegions {
            // The cache is a snapshot of Regions taken on first read. Members added or moved
            // afterwards are not reflected until ClearInterferenceDetectionCache runs.
            get {
                if (interferenceDetectionRegions == null) {
                    interferenceDetectionRegions = Regions;
                }
                return interferenceDetectionRegions;
            }
        }

        /// <summary>
        /// Returns true whenever the two components' cached regions intersect, even if no
        /// individual occurrence is then found. Occurrences are collected from each WoodWallMember
        /// of the other component in two ways: clipping this panel's own region against that
        /// member, and checking each of this component's members against it with
        /// InterferenceDetector.
        /// </summary>
        public bool InterferesWith(IWoodWallComponent otherComponent, out EntityCollection interferenceOccurences) {

            bool retVal = false;
            interferenceOccurences = new EntityCollection();
            if (this.InterferenceDetectionRegions.Intersects(otherComponent.InterferenceDetectionRegions)) {
                retVal = true;
                Region2DCollection panelRegions = PanelRegion;
                foreach (WoodWallMember otherMember in EntityEnumerableUtilities.GetAllEntitiesOfType(otherComponent.Entities, typeof(WoodWallMember), true)) {
                    if (panelRegions.Intersects(otherMember.Regions)) {
                        foreach (Region2D region in panelRegions) {
                            // Each panel region is turned into a four-point polygon in the order
                            // top start, top end, bottom end, bottom start, and clipped against
                            // the member polygon. Results with fewer than three points are not
                            // areas and are skipped.
                            PolygonN temp = new PolygonN(region.TopStartPt, region.TopEndPt, region.BtmEndPt, new FPoint[] { region.BtmStartPt }).ClipConvexToConvex(otherMember.Poly);
                            if (temp != null && temp.NumPoints > 2) {
                                // mirror back if needed
                                if (ParentWall != null && ((ISimpleWall)ParentWall).StartsAtRightEnd)
                                    temp = ((ISimpleWall)ParentWall).MirrorElevation(temp);

                                // The overlap polygon is mirrored to the wall's displayed
                                // orientation first when the wall starts at the right end. The
                                // occurrence records the other member's fabrication depth.
                                interferenceOccurences.Add(new ElevationInterferenceOccurrence((IEntity)this, (IEntity)otherMember, temp, otherMember.FabricationDepth));
                            }
                        }
                    }
                    // This loop sits inside the loop over the other component's members, so each
                    // pair of own and other member is tested once.
                    foreach (WoodWallMember ownMember in EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(WoodWallMember), true)) {
                        ElevationInterferenceOccurrence io;
                        if (InterferenceDetector.Interferes(ownMember, otherMember, out io))
                            interferenceOccurences.Add(io);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// A fixed ordering value, also used unchanged for late fabrication ordering. This
        /// component never requests late fabrication.
        /// </summary>
        public int SortValue => 550;

        public int LateFabricationSortValue => SortValue;

        public bool LateFabricationFlag => false;
        #region Obsolete
        /// <summary>
        /// Kept only as a forwarder to Extents.
        /// </summary>
        [Obsolete("Obsolete: Please use Extents(float start, float end)")]
        public virtual void CalculateLR(out float left, out float right) {
            Extents(out left, out right);
        }
        #endregion
        #endregion IWoodwallComponent
        /// <summary>
        /// Only stud material can be replaced; other member types are ignored. The start material
        /// is replaced first, and the end replacement is built from that intermediate result, so
        /// both ends end up with the replacement's instance material.
        /// </summary>
        public void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial) {
            if (memberType == MemberType.Stud) {
                Properties.StudMaterial = StartEndMaterial.New_StartMaterial(Properties.StudMaterial, NonDesignMaterialSelection.NewInstance(Properties.StudMaterial.Startmost,
                    replacementMaterial.SelectedInstanceMaterial));
                Properties.StudMaterial = StartEndMaterial.New_EndMaterial(Properties.StudMaterial, NonDesignMaterialSelection.NewInstance(Properties.StudMaterial.Endmost,
                    replacementMaterial.SelectedInstanceMaterial));
            }
        }

        /// <summary>
        /// Copies go through the copy constructor, so the copy does not share this component's
        /// sheet zone.
        /// </summary>
        public override IEntity CreateCopy() {
            return new ShearPanelWoodComponent(this);
        }

        /// <summary>
        /// Header label and design tag masks use the portal header masks keyed by the wall's load
        /// bearing and field framing flags.
        /// </summary>
        public override void SetHeaderLabelMask(ILabel label) {
            bool isLoadBearing = ParentWall.IsLoadBearing;
            bool isFieldFramed = ((IWoodWall)ParentWall).IsFieldFramed;
            label.Mask = DrawingMaskCache.PortalHeaderLabels(isLoadBearing, isFieldFramed);
            label.DesignTagMask = DrawingMaskCache.PortalHeaderDesignTags(isLoadBearing, isFieldFramed);
        }

        /// <summary>
        /// Nothing is done and false is returned when base creation fails. On success, the sheet
        /// zone is built and registered with the wall. When CreateHeader is set, the result also
        /// requires the header to be added successfully.
        /// </summary>
        public override bool Create() {
            bool retVal = false;
            if (base.Create()) {
                CreateSheetZone();
                if (containedPrimaryZone != null) {
                    ParentWall.AddEntity(containedPrimaryZone);
                }
                retVal = true;
                if (Properties.CreateHeader)
                    retVal &= AddEntity(new WoodWallHeader());
            }
            return retVal;
        }

        /// <summary>
        /// Called by the base class with the panel member to place. Control runs in this order:
        /// size, X shift, through-wall shift, height shift, raked-bottom drop, top trim, studs or
        /// end posts, plates and pads, and finally the header.
        /// </summary>
        protected override void FinalizeFabrication(IShearPanelMember shearPanel) {
            IWoodWall parentWall = this.Parent as IWoodWall;
            // The shift vector accumulates A along the wall, B through the wall thickness and C in
            // height, and is applied to every panel point in one translation.
            Vector3D shiftVector = new Vector3D(0.0f, 0.0f, 0.0f);
            //build plan first
            float panelWidth, panelThickness, panelHeight;
            GetPanelSize(out panelHeight, out panelWidth, out panelThickness, shearPanel);

            // The X shift applies to Shear panels and to framed assemblies not entered by the
            // Panel input method. Inner starts the panel at the reference location, Center
            // subtracts half the width and Outer subtracts the full width. For reference 10 and
            // width 4, these give 10, 8 and 6.
            if (Properties.PanelType == ShearAssemblyType.Shear || Properties.FramedShearAssemblyProperties.InputMethod != ShearInputMethod.Panel) {
                switch (Properties.Justification) {
                    case (ComponentJustification.Inner):
                        shiftVector.A = Properties.ReferenceLocation;
                        break;
                    case (ComponentJustification.Center):
                        shiftVector.A = Properties.ReferenceLocation - panelWidth * 0.5f;
                        break;
                    case (ComponentJustification.Outer):
                        shiftVector.A = Properties.ReferenceLocation - panelWidth;
                        break;
                }
            }

            if (Properties.PanelType == ShearAssemblyType.Shear) {
                // For Shear panels, BuildOnPrimary is set from the wall justification here. Framed
                // assemblies keep their existing value and use it in the branch below.
                BuildOnPrimary = Properties.WallJustification == MemberJustification.Primary;
                switch (Properties.WallJustification) {
                    // A panel is pushed to the far face by wall thickness minus panel thickness
                    // only when its justification matches the wall's primary side. For thickness 6
                    // and panel thickness 3.5, that shift is 2.5. Centerline uses half of that
                    // difference, and other combinations stay at 0.
                    case (MemberJustification.Primary):
                        if (parentWall.PrimarySide == WallPrimarySide.Front)
                            shiftVector.B = parentWall.Thickness - panelThickness;
                        break;

                    case (MemberJustification.Secondary):
                        if (parentWall.PrimarySide == WallPrimarySide.Back)
                            shiftVector.B = parentWall.Thickness - panelThickness;
                        break;
                    case (MemberJustification.Centerline):
                        shiftVector.B = (parentWall.Thickness - panelThickness) / 2.0f;
                        break;
                }
            }
            else if (parentWall.PrimarySide == WallPrimarySide.Front && BuildOnPrimary ||
                parentWall.PrimarySide == WallPrimarySide.Back && !BuildOnPrimary) {
                // Framed assemblies are moved to the far face when building on the primary side of
                // a front-primary wall, or on the secondary side of a back-primary wall.
                shiftVector.B = parentWall.Thickness - panelThickness;
            }

            // The height shift starts at the wall's bottom height. Placement rules for the two
            // panel manufacturers then adjust it.
            shiftVector.C = ParentWall.WallProperties.BottomHeight;

            if (Properties.PanelType == ShearAssemblyType.Shear && Properties.PanelManufacturer == Manufacturer.Lormenix) {
                // For a Lormenix Shear panel, BelowExteriorBottomTrimOnDeadLevel raises it by the
                // plate component's total plate width when a plate component exists.
                // AboveInspectableFoundation raises it by the grout depth.
                switch (Properties.Placement) {
                    case PlacementType.BelowExteriorBottomTrimOnDeadLevel:
                        if (parentWall.GetPlateComponent(false) != null)
                            shiftVector.C += parentWall.GetPlateComponent(false).TotalPlateWidth;
                        break;

                    case PlacementType.AboveInspectableFoundation:
                        shiftVector.C += Properties.GroutDepth;
                        break;
                }
            }
            else if (Properties.PanelType == ShearAssemblyType.Shear && Properties.PanelManufacturer == Manufacturer.Simpson) {
                if (Properties.Placement == PlacementType.HangingDown)
                    shiftVector.C -= Properties.ElevationOffset;
            }

            // Negligible shifts skip the translation entirely. The sheet zone polygon is re-synced
            // only when a shift is applied, using corners 0, 1, 5, 4 in that order so the quad
            // follows the panel's perimeter.
            if (shiftVector.Length() > Daldaren.Geometry.Tolerances.Tol3D) {
                for (int i = 0; i < shearPanel.MemberPoints.Length; i++) {
                    shearPanel.MemberPoints[i] = shearPanel.MemberPoints[i].Translation(shiftVector.A, shiftVector.B, shiftVector.C);
                }
                if (containedPrimaryZone != null) {
                    FPoint[] fPoints = new FPoint[] {
                        ShearPanel.MemberPoints[0].Point2DY(),
                        ShearPanel.MemberPoints[1].Point2DY(),
                        ShearPanel.MemberPoints[5].Point2DY(),
                        ShearPanel.MemberPoints[4].Point2DY()
                    };
                    PolygonN primaryZonePoly = new PolygonN(fPoints.Length, fPoints);
                    containedPrimaryZone.ZonePolygon = primaryZonePoly;
                }
            }

            // Only the bottom height and the start and end positions are used below. The top
            // height read next to them is not used further.
            float bottomOfPanel = ShearPanel.GetBottomHeightOfMember();
            float topOfMember = ShearPanel.GetTopHeightOfMember();
            float startOfPanel = ShearPanel.GetStartOfMember();
            float endOfPanel = ShearPanel.GetEndOfMember();

            // On a raked-bottom wall, the panel is dropped so its bottom meets the lower of the
            // two plate-top points under its ends. For a bottom of 1.0 with plate points at 0.8
            // and 0.5, it moves down 0.5. A HangingDown panel adds its offset back, so it stays
            // that far below the plate.
            if ((ParentWall as CommonWall).IsBottomRaked) {
                FPoint startPoint = (ParentWall as IWoodWall).WallRegions.GetBtmMostPoint(startOfPanel);
                FPoint endPoint = (ParentWall as IWoodWall).WallRegions.GetBtmMostPoint(endOfPanel);
                float locationOnPlate = startPoint.Y < endPoint.Y ? startPoint.Y : endPoint.Y;
                float distanceFromPlate = bottomOfPanel - locationOnPlate;
                if (Properties.Placement == PlacementType.HangingDown)
                    distanceFromPlate += Properties.ElevationOffset;

                for (int i = 0; i < shearPanel.MemberPoints.Length; i++) {
                    shearPanel.MemberPoints[i] = shearPanel.MemberPoints[i].Translation(0.0f, 0.0f, -distanceFromPlate);
                }
                // The sheet zone polygon must follow the drop, or it would stay at the pre-drop
                // height.
                if (containedPrimaryZone != null) {
                    containedPrimaryZone.ZonePolygon = new PolygonN(4, new FPoint[] {
                        ShearPanel.MemberPoints[0].Point2DY(),
                        ShearPanel.MemberPoints[1].Point2DY(),
                        ShearPanel.MemberPoints[5].Point2DY(),
                        ShearPanel.MemberPoints[4].Point2DY()
                    });
                }
            }
            // Edges and tops are read after all translations, so studs, plates and pads line up
            // with the panel's final position.
            var childMembers = ShearPanel.MemberPoints;
            float panelLeft = childMembers[0].Point2DY().X;
            float panelRight = childMembers[1].Point2DY().X;

            float panelTopLeft, panelTopRight;
            // With a header, the header polygon's top corners define the top. Otherwise the
            // panel's own top points 4 and 5 are used.
            if (Properties.CreateHeader) {
                panelTopLeft = HeaderPoly[2].Y;
                panelTopRight = HeaderPoly[3].Y;
            }
            else {
                panelTopLeft = childMembers[4].Point2DY().Y;
                panelTopRight = childMembers[5].Point2DY().Y;
            }

            // The available top is sampled at both panel edges, and the lower of the two bounds
            // the panel.
            FPoint replacementMaxLeft = AvailableRegions.GetTopMostPoint(panelLeft);
            FPoint replacementMaxRight = AvailableRegions.GetTopMostPoint(panelRight);
            float replacementMaxTop = replacementMaxLeft.Y < replacementMaxRight.Y ? replacementMaxLeft.Y : replacementMaxRight.Y;

            // Positive when there is room above the panel's right top, negative when the panel
            // rises above the lower available top.
            Properties.TopElevationDifference = replacementMaxTop - panelTopRight;
            // A trimmable panel is cut down by its overshoot. With a right top of 9 and a lowest
            // available top of 8.75, it trims 0.25 and the right top becomes 8.75. Only the
            // right-side top value is updated for the later plate and pad steps.
            if (Properties.IsTrimableShearPanel) {
                float maxToUse = replacementMaxLeft.Y < replacementMaxRight.Y ? replacementMaxLeft.Y : replacementMaxRight.Y;
                float distanceToTrim = panelTopRight - maxToUse;
                if (distanceToTrim > 0) {
                    TrimTopOfShearPanel(-distanceToTrim);
                    panelTopRight = maxToUse;
                }
            }

            // Studs are made for Shear panels that request outer studs, and end posts are always
            // made for framed assemblies.
            if (Properties.PlaceOuterStuds != StudPlacement.None || Properties.PanelType != ShearAssemblyType.Shear) {
                MaterialSelectionBase leftStudMaterial = null;
                float leftStart = 0.0f;
                float leftEnd = 0.0f;
                float rightStart = 0.0f;
                float rightEnd = 0.0f;
                MemberType memberTypeToCreate;
                int studPloy = 1;
                // Shear panel studs go outside the panel and step outward one width per ply. Left:
                // with panelLeft 10 and width 1.5, the first stud is 8.5 to 10 and the second 7 to
                // 8.5. Right: the pair starts at panelRight plus width and panelRight, so studs
                // grow rightward from the panel edge.
                if (Properties.PanelType == ShearAssemblyType.Shear) {
                    memberTypeToCreate = MemberType.Stud;
                    leftStudMaterial = Properties.StudMaterial.Startmost;
                    leftStart = panelLeft - CommonWallUtilities.GetMaterialWidth(leftStudMaterial.SelectedInstanceMaterial);
                    leftEnd = panelLeft;
                    for (int i = 0; i < Properties.StudPly.StartPly; i++) {
                        CreateStud(leftStudMaterial, ref leftStart, ref leftEnd, memberTypeToCreate, true, false);
                    }
                    
                    // The end stud material replaces the start material from here on, and its
                    // width sets the right-side starting offset.
                    leftStudMaterial = Properties.StudMaterial.Endmost;
                    rightStart = panelRight + CommonWallUtilities.GetMaterialWidth(leftStudMaterial.SelectedInstanceMaterial);
                    rightEnd = panelRight;
                    for (int i = 0; i < Properties.StudPly.EndPly; i++) {
                        CreateStud(leftStudMaterial, ref rightStart, ref rightEnd, memberTypeToCreate, true, true);
                    }
                }
                else {   // HD or CS projects need to always use Framed End Post or Critical stud material
                    // End post material choice: StudForWall uses the wall's critical stud material
                    // and also writes it back into both end post material properties. Standard
                    // uses the assembly's left end post material. Other methods fall back to the
                    // critical stud material.
                    switch (Properties.FramedShearAssemblyProperties.EndPostMethod) {
                        case (PlateMaterialMethod.StudForWall):
                            leftStudMaterial = parentWall.Properties.MaterialProperties.CriticalStudMaterialPicker;
                            Properties.FramedShearAssemblyProperties.EndPostMaterial = parentWall.Properties.MaterialProperties.CriticalStudMaterialPicker;
                            Properties.FramedShearAssemblyProperties.EndPostMaterialRight = parentWall.Properties.MaterialProperties.CriticalStudMaterialPicker;
                            break;
                        case (PlateMaterialMethod.Standard):
                            leftStudMaterial = Properties.FramedShearAssemblyProperties.EndPostMaterial;
                            break;
                        default:
                            leftStudMaterial = parentWall.Properties.MaterialProperties.CriticalStudMaterialPicker;
                            break;
                    }

                    // End posts sit inside the panel and step inward, with the left post's width
                    // used for both sides. For panel edges 0 and 8, width 1.5 and two plies, the
                    // left posts are 0 to 1.5 and 1.5 to 3, and the right posts are 6.5 to 8 and 5
                    // to 6.5.
                    leftStart = panelLeft;
                    leftEnd = panelLeft + CommonWallUtilities.GetMaterialWidth(leftStudMaterial.SelectedInstanceMaterial);
                    rightStart = panelRight;
                    rightEnd = panelRight - CommonWallUtilities.GetMaterialWidth(leftStudMaterial.SelectedInstanceMaterial);

                    memberTypeToCreate = MemberType.CriticalStud;
                    // The ply count controls how many posts each side gets. A count of zero or
                    // less creates none.
                    studPloy = Properties.FramedShearAssemblyProperties.EndPostPly;
                    for (int i = 0; i < studPloy; i++) {

                        CreateStud(leftStudMaterial, ref leftStart, ref leftEnd, memberTypeToCreate, false, false);
                        CreateStud(leftStudMaterial, ref rightStart, ref rightEnd, memberTypeToCreate, false, true);
                    }
                }
            }

            // Plate handling and pads apply only to Shear panels. Simpson panels always adjust
            // ceiling plates. Lormenix panels adjust them only when placed on or above an
            // inspectable foundation.
            if (Properties.PanelType == ShearAssemblyType.Shear) {
                bool adjustForCeilingPlates = false;
                float plateHeight = 0.0f;
                switch (Properties.PanelManufacturer) {
                    case Manufacturer.Simpson:
                        adjustForCeilingPlates = true;
                        // plateHeight is converted from a fixed distance into internal units. It
                        // caps the gap that pad members may fill below.
                        plateHeight = Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.875f);
                        break;
                    case Manufacturer.Lormenix:
                        plateHeight = Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1.5f);
                        switch(Properties.Placement) {
                            case PlacementType.OnFoundation:
                            case PlacementType.AboveInspectableFoundation:
                                adjustForCeilingPlates = true;
                                break;
                        }
                        break;
                }
                
                // True when the wall is no longer than the panel width plus tolerance, meaning the
                // panel fills the wall's length.
                bool isInWallWithoutCeilingHeight = parentWall.WallLength <= PanelWidth + Daldaren.Shared.Units.ToleranceDistance;

                // When the panel fills the wall, plates below its right top are removed. Otherwise
                // every plate is split at the panel's left and right edges.
                if (adjustForCeilingPlates) {
                    IEditablePlates plateComponent = parentWall.GetPlateComponent(false) as IEditablePlates;
                    if (plateComponent != null) {
                        if(isInWallWithoutCeilingHeight) {
                            plateComponent.RemovePlatesBelow(panelTopRight);
                        }
                        else {
                            plateComponent.SplitAllPlates(panelLeft, 0, panelRight, 0);
                        }
                    }
                }

                // Top plates over the panel's span are cleared for every Shear panel, whether or
                // not the ceiling plate adjustment above ran.
                parentWall.clearTopPlates(AvailableRegions, isInWallWithoutCeilingHeight, panelLeft, panelRight, panelTopLeft, panelTopRight);

                // The gap is measured at the panel's centre between the available top and the
                // panel's right top. Pads are added only when it is above tolerance and no more
                // than plateHeight plus tolerance.
                float padHeight = AvailableRegions.GetTopMostPoint((panelLeft + panelRight) / 2.0f).Y - panelTopRight;
                if (padHeight > Daldaren.Geometry.Tolerances.Tol3D && padHeight <= plateHeight + Daldaren.Geometry.Tolerances.Tol3D) {
                    MaterialSelectionBase padMaterial = parentWall.Properties.MaterialProperties.PadMaterialPicker;

                    float padMaterialHeight = CommonWallUtilities.GetMaterialWidth(padMaterial.SelectedInstanceMaterial);

                    // Pads are stacked from the panel top upward, each one pad-material width
                    // high, and the last takes the remainder. A gap of 1.4 with a pad width of
                    // 0.75 gives pads of 0.75 and then 0.65.
                    while (padHeight > Daldaren.Geometry.Tolerances.Tol3D) {
                        float currPadHeight;
                        if (padHeight > padMaterialHeight) {
                            currPadHeight = padMaterialHeight;
                        }
                        else {
                            currPadHeight = padHeight;
                        }
                        CreatePadMember(padMaterial, panelLeft, panelRight, panelTopRight + currPadHeight, panelTopRight, BuildOnPrimary);
                        panelTopRight += currPadHeight;
                        padHeight -= currPadHeight;
                    }
                }
            }
            // The header member is added as the last fabrication step, after studs and pads.
            if (Properties.CreateHeader) {
                AddEntity(new WoodWallHeader());
            }
        }

        /// <summary>
        /// Builds one stud between the ref pair and then advances the pair by one stud width. isEnd
        /// says which value is the stud's right edge. studOut chooses outward stepping (left side
        /// decreasing, right side increasing) or inward stepping (left increasing, right
        /// decreasing).
        /// </summary>
        private void CreateStud(MaterialSelectionBase studMaterial, ref float startLoc, ref float endLoc, MemberType memberToCreate, bool studOut, bool isEnd) {
            // The Beginning samples are always taken at the stud's right X and the Ending samples
            // at its left X. This matches how CreateStudMember pairs them into its start and end
            // lines.
            FPoint studAvailableRegionsBeginningTop = AvailableRegions.GetTopMostPoint(isEnd ? startLoc : endLoc);
            FPoint studAvailableRegionsEndingTop = AvailableRegions.GetTopMostPoint(isEnd ? endLoc : startLoc);
            FPoint studAvailableRegionsBeginningBottom = AvailableRegions.GetBtmMostPoint(isEnd ? startLoc : endLoc);
            FPoint studAvailableRegionsEndingBottom = AvailableRegions.GetBtmMostPoint(isEnd ? endLoc : startLoc);
            CreateStudMember(studMaterial, isEnd ? endLoc : startLoc, isEnd ? startLoc : endLoc,
                studAvailableRegionsBeginningTop, studAvailableRegionsEndingTop,
                studAvailableRegionsBeginningBottom, studAvailableRegionsEndingBottom,
                BuildOnPrimary, memberToCreate);

            // Outward stepping: the old outer edge becomes the inner edge of the next stud, which
            // sits one width further out.
            if (studOut) {
                endLoc = startLoc;
                startLoc = startLoc + (isEnd ? 1 : -1) * CommonWallUtilities.GetMaterialWidth(studMaterial.SelectedInstanceMaterial);
            }
            else {
                // Inward stepping: the old inner edge becomes the outer edge of the next stud,
                // which sits one width further into the panel.
                startLoc = endLoc;
                endLoc = endLoc + (isEnd ? -1 : 1) * CommonWallUtilities.GetMaterialWidth(studMaterial.SelectedInstanceMaterial);
            }
        }

        /// <summary>
        /// Builds the primary sheathing zone only when a zone is wanted and forceSheetFabrication
        /// is set. In every other case it returns the current field unchanged, which may be null.
        /// Callers must add the returned zone to the parent wall themselves.
        /// </summary>
        public Entity.SheetZones.ISheetZone CreateSheetZone() {
            if(Properties.PanelType != ShearAssemblyType.Shear &&
                !Properties.FramedShearAssemblyProperties.Primary_SheathingMaterialNone &&
                forceSheetFabrication == true) {
                if (Properties.PanelType != ShearAssemblyType.MetalPanel ||
                    Properties.FramedShearAssemblyProperties.BracingMethod != BracingMethods.Standard) {

                    // A panel member with effectively zero width has no usable corners yet. It is
                    // created from GetPanelSize first so the zone polygon has real extents.
                    if(ShearPanel.MemberPolygon.Width() < Daldaren.Shared.Units.ToleranceDistance) {
                        float width, thickness, height;
                        GetPanelSize(out height, out width, out thickness, ShearPanel);
                        ShearPanel.Create(width, thickness, height);
                    }

                    // Corners 0, 1, 5, 4 form the panel outline in elevation. The polygon is then
                    // forced clockwise.
                    FPoint[] shearLocation = new FPoint[] {
                        ShearPanel.MemberPoints[0].Point2DY(),
                        ShearPanel.MemberPoints[1].Point2DY(),
                        ShearPanel.MemberPoints[5].Point2DY(),
                        ShearPanel.MemberPoints[4].Point2DY()
                    };
                    PolygonN zonePoly = new PolygonN(4, shearLocation);
                    if(!zonePoly.IsClockwise()) {
                        zonePoly.Reverse();
                    }

                    // The zone properties start from the current level's display input defaults
                    // with type PrimaryMaterial. Each later step passes the previous props with
                    // one property and value into a new SheetZoneProperties and keeps the result.
                    SheetZoneProperties props = ContainingJob.CurrentLevel.CreatePropertiesType<DisplayInputSheetZoneProperties>().SheetZoneProps;
                    props = new SheetZoneProperties(props, SheetZoneProperties.Property.SheetZoneType, SheetZoneType.PrimaryMaterial);
                    NonDesignMaterialSelection primaryMaterialSelection = Properties.FramedShearAssemblyProperties.Primary_SheathingMaterial;
                    NonDesignMaterialSelection secondaryMaterialSelection = Properties.FramedShearAssemblyProperties.Primary_SheathingMaterial;
                    
                    // With a panel overlay, the primary material is taken from the first
                    // system-generated zone on the wall that has a non-none primary material. If
                    // there is none, the overlay's primary layer material is used. The new zone is
                    // also marked not system-generated and given a secondary material.
                    if (Properties.FramedShearAssemblyProperties.Primary_PanelOverlay) {
                        primaryMaterialSelection = Properties.FramedShearAssemblyProperties.Primary_PrimaryLayerMaterial;
                        // Find first primary material, use that for both
                        foreach(Entity.SheetZones.ISheetZone szone in ParentWall.Entities.Filter<Entity.SheetZones.ISheetZone>(false)) {
                            if (szone.SystemGenerated && szone.Properties.SelectedPrimaryMaterialIsNone == false) {
                                primaryMaterialSelection = szone.Properties.PrimaryMaterialPicker;
                                break;
                            }
                        }
                        props = new SheetZoneProperties(props, SheetZoneProperties.Property.SystemGenerated, false);
                        props = new SheetZoneProperties(props, SheetZoneProperties.Property.SecondaryMaterial, secondaryMaterialSelection);
                    }
                    // The zone is always marked not user-modified, and its primary material is set
                    // last so the overlay choice above wins.
                    props = new SheetZoneProperties(props, SheetZoneProperties.Property.UserModified, false);
                    props = new SheetZoneProperties(props, SheetZoneProperties.Property.PrimaryMaterial, primaryMaterialSelection);
                    containedPrimaryZone = Daldaren.Entity.SheetZones.SheetZoneFactory.NewInstance(zonePoly, props, ParentWall as IWoodWall);
                    // The gate is cleared only on a successful build. A factory returning null
                    // leaves it set, so the next call tries again.
                    if (containedPrimaryZone != null) {
                        forceSheetFabrication = false;
                    }
                }
            }
            return containedPrimaryZone;
        }

        /// <summary>
        /// Builds one horizontal pad as a Jack member spanning left to right between bottom and
        /// top. It is skipped when the span lies outside the available regions' X range.
        /// </summary>
        private void CreatePadMember(MaterialSelectionBase padMaterial, float left, float right, float top, float bottom,
            bool isPrimary) {
            // Make sure it is available before trying to build
            if (left >= AvailableRegions.StartMostX && right <= AvailableRegions.EndMostX) {
                // Pads take the full wall thickness. Their width is the stacked height, so top 9.5
                // and bottom 8.75 give 0.75.
                float memberThickness = ParentWall.Thickness;
                float width = top - bottom;

                WallMemberProperties memberProps = WallMemberProperties.NewInstance(padMaterial,
                     MemberType.Jack, MemberReduction.None, isPrimary, 0.0f, OrientationModification.None, memberThickness, width,
                    WallMemberProductionStyle.ProductionAssembly);

                // The centre line runs horizontally at mid-height. The start and end lines are
                // vertical at the left and right X, bounding the pad's ends.
                float middleHeight = (top + bottom) * 0.5f;
                LineSeg centerLine = new LineSeg(new FPoint(left, middleHeight), new FPoint(right, middleHeight));
                LineEq startLine = new LineEq(new FPoint(left, bottom), new FPoint(left, top));
                LineEq endLine = new LineEq(new FPoint(right, top), new FPoint(right, bottom));
                IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, centerLine, Shared.DisplayProperties.CommonWallProperties.WallReferenceLine.Center, startLine,
                             endLine, memberProps);
                if (member != null) {
                    AddEntity(member);
                }
            }
        }

        /// <summary>
        /// Builds one vertical stud or post spanning the available height at its centre X. It is
        /// skipped when it falls outside the available regions' X range.
        /// </summary>
        private void CreateStudMember(MaterialSelectionBase studMaterial, float left, float right, FPoint beginingTopOfStud, FPoint endTopOfStud,
            FPoint beginingBottomOfStud, FPoint endBottomOfStud, bool isPrimary, MemberType memberType) {
            // Make sure it is available before trying to build
            if (left >= AvailableRegions.StartMostX && right <= AvailableRegions.EndMostX) {
                WallMemberProperties memberProps = WallMemberProperties.NewInstance(studMaterial, memberType,
                    MemberReduction.None, isPrimary, OrientationModification.None, WallMemberProductionStyle.ProductionAssembly);

                float middelPoint = (left + right) * 0.5f;
                // The stud's centre line runs from the bottom to the top of the available region
                // at its middle X.
                float topPoint = AvailableRegions.GetTopMostPoint(middelPoint).Y;
                float bottomPoint = AvailableRegions.GetBtmMostPoint(middelPoint).Y;
                LineSeg centerLine = new LineSeg(new FPoint(middelPoint, bottomPoint), new FPoint(middelPoint, topPoint));
                // The start line passes through the top samples at the left and right X and the
                // end line through the bottom samples, so a sloped top or bottom gives sloped end
                // lines.
                LineEq startLine = new LineEq(new FPoint(left, endTopOfStud.Y), new FPoint(right, beginingTopOfStud.Y));
                LineEq endLine = new LineEq(new FPoint(left, endBottomOfStud.Y), new FPoint(right, beginingBottomOfStud.Y));
                IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, centerLine,
                    Shared.DisplayProperties.CommonWallProperties.WallReferenceLine.Center, startLine, endLine, memberProps);
                if (member != null) {
                    AddEntity(member);
                }
            }
        }

        /// <summary>
        /// Creates a member through the factory and adds it to the given container. It returns
        /// false when the factory yields null or the container refuses the member.
        /// </summary>
        protected override bool CreateMember(IEntityContainer container, WallMemberProperties props, LineSeg inputSeg,
            Shared.DisplayProperties.CommonWallProperties.WallReferenceLine inputReference, LineEq startLine, LineEq endLine) {

            bool retVal = false;
            IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(container, inputSeg,
                inputReference, startLine, endLine, props);
            if (member != null) {
                retVal = container.AddEntity(member);
            }
            return retVal;
        }

        #region Serialization
        /// <summary>
        /// Deserialization constructor. The NonSerialized region caches are rebuilt lazily on first
        /// read when null.
        /// </summary>
        private ShearPanelWoodComponent(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            Serialization.SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Implemented method from ISerialization interface. saves the object to be used later
        /// </summary>
        /// <param name="info"> stores the data of the object being serialized</param>
        /// <param name="context">holds the description of an object that is used to help serialize</param>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            // Writes this component's data through the shared serialization helper.
            Serialization.SerializeHelper.DataOut(this, info, context);
        }
#endregion

#region IModify Members

        /// <summary>
        /// Geometric transforms are left entirely to the base class.
        /// </summary>
        public override bool GeometricTransform(ITransform transform) {
            return base.GeometricTransform(transform);
        }

        /// <summary>
        /// Cut reports success without doing anything here.
        /// </summary>
        public override bool Cut() {
            return true;
        }

        /// <summary>
        /// Copy produces a new component through the copy constructor, the same as CreateCopy.
        /// </summary>
        public override IModify Copy() {
            return new ShearPanelWoodComponent(this);
        }

        /// <summary>
        /// Elevating a shear panel component is refused.
        /// </summary>
        public override bool Elevate(float distance) {
            return false;
        }
        #endregion

        /// <summary>
        /// Averages the left and right holdown limits, but only when at least one of the four
        /// values is positive beyond tolerance. Otherwise both outputs stay 0. Left 5000 and 0.1
        /// with right 3000 and 0.2 give 4000 and 0.15.
        /// </summary>
        public override void GetHoldownLimitsAtCapacity(out float tensionAtCapacity, out float deflectionAtCapacity) {
            tensionAtCapacity = 0;
            deflectionAtCapacity = 0;
            float leftTension;
            float leftDeflection;
            GetHoldownLimits(Properties.FramedShearAssemblyProperties, true, out leftTension, out leftDeflection);
            float rightTension;
            float rightDeflection;
            GetHoldownLimits(Properties.FramedShearAssemblyProperties, false, out rightTension, out rightDeflection);

            if (leftTension.IsGreaterThan(0, Daldaren.Shared.Units.ToleranceForcePerUnitLength) || leftDeflection.IsGreaterThan(0, Daldaren.Shared.Units.ToleranceDistance) ||
                rightTension.IsGreaterThan(0, Daldaren.Shared.Units.ToleranceForcePerUnitLength) || rightDeflection.IsGreaterThan(0, Daldaren.Shared.Units.ToleranceDistance)) {
                tensionAtCapacity = (leftTension + rightTension) / 2;
                deflectionAtCapacity = (leftDeflection + rightDeflection) / 2;
            }
        }

        /// <summary>
        /// The smallest X over the panel and its members, since MaterialRegions includes member
        /// regions.
        /// </summary>
        public override float GetStartDistanceOnWall() {
            return MaterialRegions.StartMostX;
        }

        /// <summary>
        /// A rectangle from the component's extents with 0 and PanelHeight as the other two values
        /// at each end. It ignores the panel's actual elevation and is used only for opening
        /// overlap.
        /// </summary>
        private Region2D ComponentRegion {
            get {
                float xStart, xEnd;
                Extents(out xStart, out xEnd);
                float xHeight = PanelHeight;
                return new Region2D(xStart, 0, xHeight, xEnd, 0, xHeight);
            }
        }

        /// <summary>
        /// Collects the bounding box of every rough opening held by wall entities that contain
        /// openings. It keeps those whose bounds overlap the component's bounds within tolerance,
        /// sorted by start X. The result is an array, so Count, First and Last do not re-run the
        /// query.
        /// </summary>
        private IEnumerable<(IEntity sourceObject, Region2D region)> CalculateIntersectingOpeningRegions(Region2D componentRegion) {
            var wall = ParentWall;
            return (from o in wall.Entities.Filter<IContainRoughOpenings>(false)
                    from ro in o.ContainedRoughOpenings
                    let region = new Region2D(ro.CalcAbsoluteOpeningHolePolygon(wall, false).CalcBounds())
                    select ((IEntity)o, region))
                .Where(r => componentRegion.RegionPolygon.BoundsRect().Overlaps(r.region.RegionPolygon.BoundsRect(), Daldaren.Shared.Units.ToleranceDistance))
                .OrderBy(r => r.region.XStart)
                .ToArray();
        }

        /// <summary>
        /// Returns the spread of the points' projections on the vector. Points with X from 0 to 4
        /// projected on (1, 0) give 4. Empty input throws instead of failing inside Min.
        /// </summary>
        private static float GetComponentLength(IEnumerable<FPoint> points, FPoint vector) {
            if (!points.Any()) {
                throw new ArgumentException("Points cannot be empty for Length to work properly.", nameof(points));
            }
            var min = points.Min(p => GlobalGeometry.DotProduct(p, vector));
            var max = points.Max(p => GlobalGeometry.DotProduct(p, vector));
            return max - min;
        }

        /// <summary>
        /// Sums gravity loads per length over the panel. For each support connection whose contact
        /// polygon intersects the panel's plan polygon, its bearing loads are assembled into load
        /// cases. The absolute downward value of each dead, live, roof live and snow case is
        /// divided by the panel length along the wall.
        /// </summary>
        public override void CalculateDistributedLoads(IJobPortalEx jobPortalEx,
            out float dead, out float live, out float roofLive, out float snow) {
            IWall wall = ParentWall;
            PolygonN panelPolygon = new PolygonN(PlanPolygon);
            FPoint wallLine = wall.CenterSegment.LineDirection;
            // The panel length is the plan polygon's extent along the wall direction, and every
            // load is divided by it.
            float panelLength = GetComponentLength(panelPolygon.Points, wallLine);

            dead = 0;
            live = 0;
            roofLive = 0;
            snow = 0;
            // Outputs start at 0, so panels with no intersecting support connection report no
            // load.
            foreach (var connection in ((IExposesMemberProblem)wall).MemberProblem.GetSupports().OfType<IMemberConnection>()) {
                if (connection.ActualConnection != null &&
                    (new PolygonN(connection.ActualConnection.ContactPlanPolygon)).Intersect(panelPolygon)) {
                    var memberLoads = connection.ActualConnection.GetBearingLoads();
                    foreach (var loadCase in jobPortalEx.Job.EngineeringSetup.LoadingStandard.LoadCaseAssembler
                        .AssembleLoadCases(memberLoads.Cast<ILoadCaseComponent>(), false, true)) {
                        switch (loadCase.LoadCaseType) {
                            case LoadCaseType.Dead:
                                // The absolute value is taken, so the sign convention of the
                                // downward value does not matter. A dead case of -1200 over a
                                // length of 4 adds 300. Load case types not listed are ignored.
                                dead += System.Math.Abs(loadCase.DownwardValue) / panelLength;
                                break;
                            case LoadCaseType.Live:
                                live += System.Math.Abs(loadCase.DownwardValue) / panelLength;
                                break;
                            case LoadCaseType.RoofLive:
                                roofLive += System.Math.Abs(loadCase.DownwardValue) / panelLength;
                                break;
                            case LoadCaseType.Snow_S:
                                snow += System.Math.Abs(loadCase.DownwardValue) / panelLength;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes perforation values from rough openings overlapping the component. All three
        /// outputs stay 0 when no opening overlaps, when an opening reaches either end, or when
        /// either end segment is too narrow for the panel height.
        /// </summary>
        public override void CalculatePeforatedParameters(float panelHeight, out float effectiveLength, out float reducedLength, out float openingArea) {
            effectiveLength = 0;
            reducedLength = 0;
            openingArea = 0;
     
            // Calculate the component region
            var componentRegion = ComponentRegion;

            // Build perforations out of any rough openings that intersect with the shear
            var openingRegions = CalculateIntersectingOpeningRegions(componentRegion);
            // No overlapping opening leaves all outputs at 0.
            if (openingRegions.Count() == 0) {
                return;
            }

            // The edge distances are the gaps from the component start to the first opening and
            // from the last opening to the component end, each multiplied by 12.0.
            var edgeStartDistance = (openingRegions.First().region.XStart - componentRegion.XStart) * 12.0;
            var edgeEndDistance = (componentRegion.XEnd - openingRegions.Last().region.XEnd) * 12.0;
            // An opening at or past either edge leaves no end segment, and the outputs stay 0.
            if (edgeStartDistance.IsLessThanOrEqual(0, Daldaren.Shared.Units.ToleranceDistance)
                || edgeEndDistance.IsLessThanOrEqual(0, Daldaren.Shared.Units.ToleranceDistance)) {
                return;
            }

            // Angle is too high to contribute to PFOPA
            if ((panelHeight / edgeStartDistance).IsGreaterThan(3.5, Daldaren.Shared.Units.ToleranceDistance)
                || (panelHeight / edgeEndDistance).IsGreaterThan(3.5, Daldaren.Shared.Units.ToleranceDistance)) {
                // A panel height to edge distance ratio above 3.5 on either side stops the
                // calculation. Height 96 with an edge of 24 gives 4, which returns.
                return;
            }

            // Perforation processing routine selects a set of rectangular areas within shear wall
            // This step has to be done iteratively because it is possible that a smaller opening
            // will become a long opening after cutting a longer opening by the same panel insert height.
            var preliminaryPerforations = new Region2DCollection(componentRegion);
            foreach (var op in openingRegions) {
                var leftPerforation = preliminaryPerforations.GetEverythingTowardsStart(op.region.XStart);
                var rightPerforation = preliminaryPerforations.GetEverythingTowardsEnd(op.region.XEnd);
                preliminaryPerforations = new Region2DCollection() { leftPerforation, rightPerforation };
            }

            // for sanity sake, filter the opening length that are processed just for the sake of
            // validity checking
            // N.B. Although ASCE 7-10 section 4.3.4.2 allows for 20" maximum unblocked opening length
            // we stick to IBC here for ease of use in later elevation verification process.
            var effe_opennings = preliminaryPerforations
                .Select(r => r.Width)
                .Where(l => ((float)panelHeight / l).IsLessThanOrEqual(3.5f, Daldaren.Shared.Units.ToleranceDistance))
                .ToArray();
            // Pieces kept by the 3.5 ratio test are split at a ratio of 2. Those at or below 2
            // count at full width, and those between 2 and 3.5 are reduced.
            var effe_single_opennings = effe_opennings.ToLookup(l => ((float)panelHeight / l).IsLessThanOrEqual(2.0f, Daldaren.Shared.Units.ToleranceDistance));
            var effe_reduce_100_opennings = effe_single_opennings[true];
            var effe_reduce_75_opennings = effe_single_opennings[false];

            // we can do double the number of unblocked openings here because we only need to
            // account for 2 - 3.5 aspect ratio openings
            // N.B. This number was originally introduced for repetitive nailing limit in the
            // SDSWS-02 while SDSWS-15 holds that sheets above 16" can be treated as blockage
            var attached_per_line = effe_reduce_75_opennings.Count();
            // compute
            effectiveLength = effe_opennings.Sum();
            // Reduced pieces count as width times twice the width over panel height. With height 8
            // and widths 4 and 3, the 4 counts fully and the 3 gives 3 times 6 over 8, which is
            // 2.25. effectiveLength is 7 and reducedLength is 6.25.
            reducedLength = effe_reduce_75_opennings.Select(l => (l * (2.0f * l) / panelHeight)).Sum() + effe_reduce_100_opennings.Sum();
            // The area sums each opening's full bounding box, including any part outside the
            // component.
            openingArea = openingRegions.Sum(r => r.region.Area);
        }

        /// <summary>
        /// Left or right holdown limits. When the connector's first schedule value is for a species
        /// name containing "Concrete", the lowest tension across all values is used, with its
        /// paired deflection. Otherwise the first value whose species matches the end post lumber
        /// species is used. Both outputs stay 0 when nothing applies.
        /// </summary>
        internal static void GetHoldownLimits(CommonShearFrameProperties props, bool leftSide, out float tension, out float deflection) {
            tension = 0;
            deflection = 0;
            var connectorProduct = leftSide ? props.HoldownConnectorProductLeft : props.HoldownConnectorProductRight;
            // An empty schedule gives null here, and the null-conditional check then sends control
            // to the species branch.
            var sampleScheduleValue = connectorProduct.ScheduleValues.FirstOrDefault();
            if (sampleScheduleValue?.SpeciesName.Contains("Concrete") ?? false) {
                tension = float.MaxValue;
                deflection = float.MaxValue;
                // Starting at float.MaxValue ensures the first value is taken. Values of 5000 with
                // 0.12 and 4200 with 0.1 end at 4200 with 0.1.
                foreach (var c in connectorProduct.ScheduleValues) {
                    if (tension > c.TensionAtCapacity) {
                        tension = c.TensionAtCapacity;
                        deflection = c.DeflectionAtCapacity;
                    }
                }
            }
            else {
                // The end post material for the chosen side must be dimension lumber for a species
                // match. Any other material leaves both outputs at 0.
                var POST = leftSide ? props.EndPostMaterial.MaterialSelection.SelectedMaterial : props.EndPostMaterialRight.MaterialSelection.SelectedMaterial;
                var lumber = POST as IDimensionLumber;
                if (lumber != null) {
                    var currentSpeciesShort = lumber.SpeciesShort;
                    foreach (var c in connectorProduct.ScheduleValues) {
                        // Only the first matching species entry is used. If no entry matches, both
                        // outputs stay 0.
                        if (c.SpeciesName == currentSpeciesShort) {
                            tension = c.TensionAtCapacity;
                            deflection = c.DeflectionAtCapacity;
                            break;
                        }
                    }
                }
            }
        }
    }
}
