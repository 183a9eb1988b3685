/*
 * Builds and maintains a portal frame inside a wood wall. Create and Update assemble its internal
 * entities, the region properties describe the area it occupies, and FinalizeFabrication places
 * the side members and creates king studs, trimmers, generic column plies and beam pocket
 * geometry. The code relies on a fixed layout in InternalEntities: positions 0 and 1 are read as
 * the left and right side entities (beam pockets on beam-pocket sides), and positions 3 and 4 hold
 * support beam pockets, the left one first when both exist. Beam pocket templates come from the
 * job's library by name or from the wall's properties, and SetBeamPocketProps writes pocket
 * settings back into the portal's child properties so later updates reuse them. When the wall
 * starts at its right end, pocket sides are swapped at creation and elevation output is mirrored.
 * The available-region and interference-region caches are filled lazily, are not serialized, and
 * keep their value until reset.
 */
using LormeNix.Settings;
using Daldaren.Commonwall.Utilities;
using Daldaren.EntityManager;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.Utilities.Layering;
using Daldaren.Woodwall.Utilities.LayerOrderingHelpers;
using Daldaren.Woodwall.Utilities.MemberDimensionTool;
using Daldaren.Woodwall.Utilities.MLC;
using Daldaren.Woodwall.Utilities.SubstituteMember;
using Daldaren.Woodwall.Utilities.Tools.Designer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
  /// <summary>
  /// Serialization goes through the ISerializable constructor and GetObjectData near the end of the
  /// class, both of which hand the whole object to SerializeHelper.
  /// </summary>
  [Serializable]
  internal class PortalWoodComponent : PortalComponent, IPortalWoodComponent, IPortalComponent, IShearComponent,
    IWallComponent, IBelongInWall, IEntity, ICloneable, ISupportedModes, IEntityID, IEntityContainer, IEntityParent,
    ISimpleModify, IGeometricModifyBase, ISelectable, IShiftInWall, IDistributableOnWoodWallBreak,
    IDistributableOnWoodWallMerge, IWallPlanViewEditComponent, IModify, IContainHeaderInfo,
    IMaterialSubstitutionShearComponent, IEntityLabel, IElevationLabelEntity, IWoodWallComponent, IDraw, IPersist,
    ISerializable, IAttachToLayer, IStartEndComponent
  {
    /// <summary>
    /// Filled on first read of AvailableRegions from the parent wall's regions minus plates.
    /// Because it is NonSerialized it is null after deserialization and is rebuilt on the next
    /// read; the setter can replace it directly.
    /// </summary>
    [NonSerialized] private Region2DCollection availableRegions;
    /// <summary>
    /// Holds the Regions snapshot used by InterferesWith. It stays unchanged until
    /// ClearInterferenceDetectionCache sets it back to null, so geometry changes are not seen
    /// before that call.
    /// </summary>
    [NonSerialized] private Region2DCollection interferenceDetectionRegions;
    /// <summary>
    /// Written only by ExtendHeaderPoints. Each call first resets it to false; it becomes true in
    /// UntilFramingOrWall mode when an extended side finds no qualifying framing outside an
    /// OuterStudAssembly.
    /// </summary>
    private bool lateFabricationFlag;

    /// <summary>
    /// With a beam-pocket left side, the start moves left of the opening by the pocket width read
    /// from InternalEntities[0]. Example with auto tolerance, jack width 1.5 and JackPly 2: width
    /// 3.0, so an opening start at 10 gives 7.0.
    /// </summary>
    protected override float PortalStart
    {
      get
      {
        if (this.Properties.LeftProperties is PortalChildBeamPocketProperties)
        {
          BeamPocket internalEntity = this.InternalEntities[0] as BeamPocket;
          float componentWidth = this.GetBeamPocketCompWidth(internalEntity.Properties, internalEntity.Properties.JackPly);
          return this.OpeningSegment.StartPoint.X - componentWidth;
        }

        return base.PortalStart;
      }
    }

    /// <summary>
    /// Mirrors PortalStart for the right side: the pocket in InternalEntities[1] pushes the end
    /// past the opening end by its width. Example: opening end 50 and width 2.5 give 52.5.
    /// </summary>
    protected override float PortalEnd
    {
      get
      {
        if (this.Properties.RightProperties is PortalChildBeamPocketProperties)
        {
          BeamPocket internalEntity = this.InternalEntities[1] as BeamPocket;
          float componentWidth = this.GetBeamPocketCompWidth(internalEntity.Properties, internalEntity.Properties.JackPly);
          return this.OpeningSegment.EndPoint.X + componentWidth;
        }

        return base.PortalEnd;
      }
    }

    public PortalWoodComponent(PortalProperties props)
      : base(props)
    {
    }

    /// <summary>
    /// Copy constructor used by CreateCopy and Copy; the copying itself is done by the
    /// PortalComponent constructor.
    /// </summary>
    protected PortalWoodComponent(PortalWoodComponent portalToCopy)
      : base((PortalComponent)portalToCopy)
    {
    }

    /// <summary>
    /// The left Simpson pocket is added before base.Create and the right one after it. The header
    /// is added only if every step so far succeeded. Support pockets come last, so they follow the
    /// positions the other methods read as 0 and 1.
    /// </summary>
    public override bool Create()
    {
      bool flag = true;
      // A side gets a pocket here only when the manufacturer is Simpson, the side's component is
      // BeamPocket and its properties really are beam-pocket properties.
      if (this.Properties.PortalManufacturer == Manufacturer.Simpson && this.Properties.LeftProperties.Component == ComponentType.BeamPocket && this.Properties.LeftProperties is PortalChildBeamPocketProperties properties1)
      {
        PortalSide side = PortalSide.Left;
        // On a wall that starts at its right end, the portal's left is the pocket's right, so the
        // side passed to the template is swapped.
        if (this.ParentWall.StartsAtRightEnd)
          side = PortalSide.Right;
        flag &= this.AddBeamPocket(properties1, side);
      }
      bool flag1 = flag & base.Create();
      if (this.Properties.PortalManufacturer == Manufacturer.Simpson && this.Properties.RightProperties.Component == ComponentType.BeamPocket && this.Properties.RightProperties is PortalChildBeamPocketProperties properties2)
      {
        PortalSide side = PortalSide.Right;
        if (this.ParentWall.StartsAtRightEnd)
          side = PortalSide.Left;
        flag1 &= this.AddBeamPocket(properties2, side);
      }
      // Once any earlier step has failed, the header is skipped and the method keeps returning
      // false.
      if (flag1)
        flag1 &= this.AddEntity((IEntity)new WoodWallHeader());
      // The results of the two support-pocket additions are not combined into the return value, so
      // a failed support insertion still lets Create report success.
      if (this.Properties.IsLeftSupported)
        this.AddBeamPocket(this.Properties.LeftSupportProperties, this.ParentWall.StartsAtRightEnd ? PortalSide.Right : PortalSide.Left);
      if (this.Properties.IsRightSupported)
        this.AddBeamPocket(this.Properties.RightSupportProperties, this.ParentWall.StartsAtRightEnd ? PortalSide.Left : PortalSide.Right);
      return flag1;
    }

    /// <summary>
    /// Searches the job's beam pocket template container for a template whose name compares equal
    /// to templateName, and builds the result from the first match. If there is no job, no
    /// container or no match, including a null name, it builds a template from the parent
    /// WoodWall's properties. Either way the result is marked as part of this portal with the given
    /// side and the portal's standalone setting.
    /// </summary>
    private BeamPocketTemplate GetBeamPocketTemplate(
      string templateName,
      PortalSide side)
    {
      if (this.ContainingJob != null)
      {
        if (LibraryManager.CreateLibrarySettingsAccessor(this.ContainingJob).GetLibrarySetting(typeof(DisplayLibraryBeamPocketTemplateContainer)) is BeamPocketTemplateContainer templateContainer)
        {
          foreach (BeamPocketTemplate template in (LormeNix.DisplayProperties.PropertiesBase)templateContainer)
          {
            if (template != null)
            {
              BeamPocketTemplate beamPocketTemplate = template;
              // The match is not returned as is; a new BeamPocketTemplate built from it carries
              // the portal-specific flags.
              if (template.BeampocketTemplateName.CompareTo(templateName) == 0)
                return new BeamPocketTemplate(beamPocketTemplate)
                {
                  IsPartOfPortal = true,
                  IsPartOfStandalonePortal = this.Properties.Standalone,
                  SideOfPortal = side
                };
            }
          }
        }
      }
      // Fallback path. When the parent is not a WoodWall, the template keeps its default values
      // and still gets the portal flags.
      BeamPocketTemplate fromWallProps = new BeamPocketTemplate();
      if (this.ParentWall is WoodWall parentWall)
        fromWallProps.InitializeFromWallProps(parentWall.Properties);
      fromWallProps.IsPartOfPortal = true;
      fromWallProps.IsPartOfStandalonePortal = this.Properties.Standalone;
      fromWallProps.SideOfPortal = side;
      return fromWallProps;
    }

    /// <summary>
    /// Appends a pocket by calling InsertNewBeamPocket with its default index of -1.
    /// </summary>
    private bool AddBeamPocket(
      PortalChildBeamPocketProperties portalBeamPocketProps,
      PortalSide side)
    {
      return this.InsertNewBeamPocket(portalBeamPocketProps, side);
    }

    /// <summary>
    /// Fills the template with the portal's ply counts, using the same king stud ply count for both
    /// sides, and creates the pocket through the parent WoodWall with this portal as its parent. An
    /// index of -1 appends; any other index inserts at that position. Returns false when the parent
    /// is not a WoodWall.
    /// </summary>
    private bool InsertNewBeamPocket(
      PortalChildBeamPocketProperties portalBeamPocketProps,
      PortalSide side,
      int index = -1)
    {
      BeamPocketTemplate template = this.GetBeamPocketTemplate(portalBeamPocketProps.TemplateName, side);
      template.IsPortalSupport = portalBeamPocketProps.IsSupport;
      template.LeftKingStudPly = portalBeamPocketProps.KingStudPlies;
      template.RightKingStudPly = portalBeamPocketProps.KingStudPlies;
      template.JackPly = portalBeamPocketProps.JackStudPlies;
      if (this.ParentWall is WoodWall parentWall)
      {
        BeamPocket beamPocket = parentWall.CreateNewPortalBeamPocket(template);
        beamPocket.Parent = (IEntityParent)this;
        if (index != -1)
          return this.InsertEntity(index, (IEntity)beamPocket);
        return this.AddEntity((IEntity)beamPocket);
      }
      return false;
    }

    /// <summary>
    /// Produces one material list item for each IShearMember found by GetAllEntitiesOfType with its
    /// false flag, skipping generic column members. Length, width and depth come from the selected
    /// panel's net sizes. The label segment runs between the midpoints of member points 0–1 and
    /// 4–5. On walls that start at the right end, the segments are mirrored after the list is
    /// built.
    /// </summary>
    public MaterialListItem[] MaterialListEntry
    {
      get
      {
        ArrayList arrayList = new ArrayList();
        foreach (object obj in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(IShearMember), false))
        {
          if (!(obj is IGenericColumnMember))
          {
            MaterialSelectionBase material = this.GetMaterial(obj as IShearMember);
            IShearPanel selectedInstanceMaterial = material.SelectedInstanceMaterial as IShearPanel;
            Point3D[] memberPoints = (obj as IPortalChildMember).MemberPoints;
            MaterialListItem materialListItem = new MaterialListItem();
            materialListItem.material = material.SelectedMaterialName;
            materialListItem.length = selectedInstanceMaterial.NetPanelHeight;
            materialListItem.width = selectedInstanceMaterial.NetWidth;
            materialListItem.depth = selectedInstanceMaterial.NetThickness;
            // Shear panel members are listed as ShearPanel, and every other shear member that
            // reaches this point as IBeam.
            materialListItem.type = obj is IShearPanelMember ? MemberType.ShearPanel : MemberType.IBeam;
            materialListItem.reductions = MemberReduction.None;
            materialListItem.endBevelCuts = "";
            materialListItem.startBevelCuts = "";
            materialListItem.endAngleCuts = "";
            materialListItem.startAngleCuts = "";
            materialListItem.labelLineSegment = new LineSeg();
            // Each label end is the average of two member points in their Point2DY form; the other
            // end uses points 4 and 5.
            materialListItem.labelLineSegment[0] = memberPoints[0].Point2DY().Average(memberPoints[1].Point2DY());
            materialListItem.labelLineSegment[1] = memberPoints[4].Point2DY().Average(memberPoints[5].Point2DY());
            arrayList.Add((object)materialListItem);
          }
        }
        // The mirroring happens only after all items are built, so every segment is first computed
        // in unmirrored coordinates and then flipped.
        if (this.ParentWall.StartsAtRightEnd)
        {
          foreach (MaterialListItem materialListItem in arrayList)
          {
            materialListItem.labelLineSegment[0] = this.ParentWall.MirrorElevation(materialListItem.labelLineSegment[0]);
            materialListItem.labelLineSegment[1] = this.ParentWall.MirrorElevation(materialListItem.labelLineSegment[1]);
          }
        }
        return arrayList.ToArray(typeof(MaterialListItem)) as MaterialListItem[];
      }
    }

    /// <summary>
    /// The designable-entity members below do nothing. A portal keeps no user-modified designable
    /// entities, so UserModifiedDesignableEntitiesExist returns false.
    /// </summary>
    public void RemoveUserDesignableEntities(List<Shared.DisplayProperties.DesignMembersProperties.MemberType> changedTypes)
    {
    }

    public bool UserModifiedDesignableEntitiesExist()
    {
      return false;
    }

    public void ClearUserModifiedDesignableEntities()
    {
    }

    public void AddUserModifiedDesignableEntity(LormeNix.ModeledWall.IModeledWallMember member)
    {
    }

    public void RemoveUserModifiedDesignableEntity(LormeNix.ModeledWall.IModeledWallMember member)
    {
    }

    public void AddOrRemoveNonStructuralDesignableEntities(
      LormeNix.ModeledWall.IModeledWallMember member,
      bool nonstructural)
    {
    }

    public void CheckUserModifiedDesignableEntities()
    {
    }

    public void CheckNonStructuralDesignableEntities()
    {
    }

    /// <summary>
    /// Only ReferenceLocation moves; a positive shiftDist moves the portal toward larger X.
    /// </summary>
    public void Shift(float shiftDist)
    {
      this.Properties.ReferenceLocation += shiftDist;
    }

    /// <summary>
    /// A locked parent wall or a user-modified portal gets the locked member mask in every view.
    /// Otherwise frame elevation and print views get the elevation member mask, and all other views
    /// get the generic portal mask.
    /// </summary>
    public override Mask GetColorMask(ViewType viewType)
    {
      if (!((this.Parent as IWall).IsLocked || this.UserModified))
      {
        switch (viewType)
        {
          case ViewType.FrameElevation:
          case ViewType.FrameElevationNoPlates:
          case ViewType.FramePrt:
            return DrawingMaskCache.WoodWallMemberElevation;
          default:
            return ServiceInterfaces.Types.MaskDetail((Enum)ServiceInterfaces.FamilyType.Portal, (Enum)PortalLineID.Generic);
        }
      }
      else
        return DrawingMaskCache.WoodWallMemberLocked;
    }

    /// <summary>
    /// The cast goes through the IShearComponent interface mapping, which resolves to the public
    /// GetSwitchMask override below.
    /// </summary>
    public Mask GetMemberSwitchMask(ViewType viewType)
    {
      return ((IShearComponent)this).GetSwitchMask(viewType);
    }

    /// <summary>
    /// Standalone portals use the freestanding shear mask in every view. In plan elevation,
    /// stacking mode picks the stacked or unstacked portal mask, and otherwise the mask depends on
    /// load-bearing and field-framed status. Other views use stacked or unstacked opening masks in
    /// stacking mode and fall back to GetColorMask.
    /// </summary>
    public override Mask GetSwitchMask(ViewType viewType)
    {
      if (this.Properties.Standalone)
        return ServiceInterfaces.Types.MaskDetail((Enum)FreestandingShearComponentFamilyMask.FreestandingShear, (Enum)FreestandingShearComponentLineIDMask.Freestanding);
      switch (viewType)
      {
        case ViewType.PlanElevation:
          if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
            return !(this.ParentWall as IWoodWall).IsStacked ? DrawingMaskCache.UnStackedPortal : DrawingMaskCache.StackedPortal;
          return DrawingMaskCache.Portals(this.ParentWall.IsLoadBearing, (this.ParentWall as IWoodWall).IsFieldFramed);
        default:
          if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
            return !(this.ParentWall as IWoodWall).IsStacked ? DrawingMaskCache.UnStackedOpening : DrawingMaskCache.StackedOpening;
          return ((IShearComponent)this).GetColorMask(viewType);
      }
    }

    public WoodWallComponent ComponentTypeName
    {
      get
      {
        return WoodWallComponent.Portal;
      }
    }

    /// <summary>
    /// Always returns null, and the setter discards its value.
    /// </summary>
    public LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
    {
      get
      {
        return (LormeNix.DisplayProperties.DisplayPropertiesBase) null;
      }
      set
      {
      }
    }

    /// <summary>
    /// A move of the wall start shifts the portal by the same length, keeping its position against
    /// the rest of the wall; a change at the wall end leaves the portal unchanged.
    /// </summary>
    public void UpdateForWallStartChange(float extendLength)
    {
      this.Shift(extendLength);
    }

    public void UpdateForWallEndChange(float extendLength)
    {
    }

    /// <summary>
    /// MaterialRegions and UserModifiedRegions both end in Regions, which builds a new collection
    /// on each read.
    /// </summary>
    public Region2DCollection MaterialRegions
    {
      get
      {
        return this.Regions;
      }
    }

    public virtual Region2DCollection UserModifiedRegions
    {
      get
      {
        return this.MaterialRegions;
      }
    }

    /// <summary>
    /// Starts from the side panel regions and adds, in order: a cripple region across the opening
    /// from the wall bottom up to HeaderLocation (only when cripple framing is set), the header's
    /// regions (only when exactly one header is found), the regions of every IWoodWallMember found
    /// with the true flag, and the regions of every beam pocket.
    /// </summary>
    public Region2DCollection Regions
    {
      get
      {
        Region2DCollection panelRegions = this.PortalPanelRegions;
        if (this.Properties.CrippleFraming != PortalCrippleFraming.None)
        {
          LineSeg openingSegment = this.OpeningSegment;
          float bottomHeight = this.ParentWall.WallProperties.BottomHeight;
          // The Region2D arguments follow the same pattern as GetPanelRegion: X, bottom and top at
          // the start, then X, bottom and top at the end, here the opening's start and end X.
          panelRegions.Add(new Region2D(openingSegment[0].X, bottomHeight, this.HeaderLocation, openingSegment[1].X, bottomHeight, this.HeaderLocation));
        }
        EntityCollection allEntitiesOfType1 = EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(IHeader), false);
        if (allEntitiesOfType1.Count == 1)
          panelRegions.Add((allEntitiesOfType1[0] as IWoodWallSubComponent).Regions);
        foreach (object obj in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(IWoodWallMember), true))
          panelRegions.Add((obj as IWoodWallMember).Regions);
        foreach (object obj in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(BeamPocket), false))
          panelRegions.Add((obj as BeamPocket).Regions);
        return panelRegions;
      }
    }

    /// <summary>
    /// Returns up to two regions, one for each side whose member is an IShearMember and whose
    /// properties are panel properties; other sides add nothing. A new collection is built on every
    /// read.
    /// </summary>
    private Region2DCollection PortalPanelRegions
    {
      get
      {
        Region2DCollection region2DCollection = new Region2DCollection();
        Region2D panelRegion1 = this.GetPanelRegion(this.LeftMember, this.Properties.LeftProperties);
        if (panelRegion1 != null)
          region2DCollection.Add(panelRegion1);
        Region2D panelRegion2 = this.GetPanelRegion(this.RightMember, this.Properties.RightProperties);
        if (panelRegion2 != null)
          region2DCollection.Add(panelRegion2);
        return region2DCollection;
      }
    }

    /// <summary>
    /// Lazy: the first read asks the parent IWoodWall for its regions minus plates. Later reads
    /// return the same collection until the setter replaces it.
    /// </summary>
    public Region2DCollection AvailableRegions
    {
      get
      {
        if (this.availableRegions == null)
          this.availableRegions = (this.ParentWall as IWoodWall).GetWallRegionsMinusPlates();
        return this.availableRegions;
      }
      set
      {
        this.availableRegions = value;
      }
    }

    /// <summary>
    /// Builds the bottom plate view in one low-priority group. Shear members add plan primitives
    /// with the generic portal mask. Wood members are drawn with the plan member mask, except
    /// IBeam, King and Trim members on a locked wall or user-modified portal. Wood members inside
    /// headers are gathered into HeaderPolygonHelpers, which adds header shading to the same group.
    /// </summary>
    public DrawingBuffer GetBottomPlateViewDrawingBuffer(DrawingBufferArgs args)
    {
      IWoodWall parentWall = this.Parent as WoodWall;
      DrawingBuffer drawingBuffer = new DrawingBuffer();
      GroupPrimitive primitive = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.InsideView);
      Mask colorMask1 = ServiceInterfaces.Types.MaskDetail((Enum)ServiceInterfaces.FamilyType.Portal, (Enum)PortalLineID.Generic);
      foreach (IShearMember allEntitiesOfType in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(IShearMember), false))
        allEntitiesOfType.AddPlanPrimitives(primitive, colorMask1, colorMask1, parentWall.StartsAtRightEnd, args);
      foreach (IWoodWallMember allEntitiesOfType in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(IWoodWallMember), false))
      {
        if (allEntitiesOfType.Type == MemberType.IBeam || allEntitiesOfType.Type == MemberType.King || allEntitiesOfType.Type == MemberType.Trim)
        {
          if (parentWall.IsLocked || this.UserModified)
          {
            // On a locked wall or user-modified portal, GetColorMask(PlanElevation) takes its
            // locked branch, so these members are drawn with the locked member mask.
            primitive.Primitives.AddRange(allEntitiesOfType.GetBottomPlateViewDrawingBuffer(((IShearComponent) this).GetColorMask(ViewType.PlanElevation)));
            continue;
          }
        }
        primitive.Primitives.AddRange(allEntitiesOfType.GetBottomPlateViewDrawingBuffer(DrawingMaskCache.WoodWallMemberPlan));
      }
      HeaderPolygonHelpers headerPolygonHelpers = new HeaderPolygonHelpers();
      foreach (IHeader allEntitiesOfType in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(IHeader), false))
      {
        foreach (WoodWallMember woodWallMember in EntityEnumerableUtilities.Filter(((IEntityParent)allEntitiesOfType).Entities, false, new System.Type[1]
        {
          typeof (WoodWallMember)
        }))
          headerPolygonHelpers.Add((CommonWallMember)woodWallMember);
      }
      // The header shading is appended after every member primitive, and the group's mask is then
      // taken from everything it contains.
      headerPolygonHelpers.GetDrawingBuffer((IWall)parentWall, DrawingMaskCache.BPVHeaderShading, primitive);
      ((Primitive)primitive).DrawOrderHint = Primitive.DrawingOrderHint.LowPriority;
      primitive.SetMaskFromPrimitives();
      ((PrimitiveBuffer)drawingBuffer).Add((Primitive)primitive);
      return drawingBuffer;
    }

    /// <summary>
    /// The portal reports that it can be broken neither manually nor automatically.
    /// </summary>
    public bool CanBeBroken
    {
      get
      {
        return false;
      }
    }

    public bool CanBeAutoBroken
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Both extents are inclusive. Example: extents 10 and 50 accept 10, 30 and 50, and reject
    /// 50.1.
    /// </summary>
    public bool BreakLocationCheck(float xLocation)
    {
      float left;
      float right;
      this.Extents(out left, out right);
      return (double) xLocation >= (double) left && (double) xLocation <= (double) right;
    }

    public bool IsFoundationComponent()
    {
      return false;
    }

    /// <summary>
    /// Resetting to null makes the next read of InterferenceDetectionRegions take a new Regions
    /// snapshot.
    /// </summary>
    public void ClearInterferenceDetectionCache()
    {
      this.interferenceDetectionRegions = (Region2DCollection) null;
    }

    public Region2DCollection InterferenceDetectionRegions
    {
      get
      {
        if (this.interferenceDetectionRegions == null)
          this.interferenceDetectionRegions = this.Regions;
        return this.interferenceDetectionRegions;
      }
    }

    /// <summary>
    /// Returns true as soon as the cached regions of both components intersect, even when no
    /// occurrence is produced. For each wood member of the other component, it clips every side
    /// panel region against the member's polygon and records overlaps with area. It then runs
    /// InterferenceDetector on every own wood member against that member, whether or not the panel
    /// test hit.
    /// </summary>
    public bool InterferesWith(
      IWoodWallComponent otherComponent,
      out EntityCollection interferenceOccurrences)
    {
      bool flag = false;
      interferenceOccurrences = new EntityCollection();
      if (this.InterferenceDetectionRegions.Intersects(otherComponent.InterferenceDetectionRegions))
      {
        flag = true;
        Region2DCollection panelRegions = this.PortalPanelRegions;
        foreach (WoodWallMember woodWallMember1 in EntityEnumerableUtilities.GetAllEntitiesOfType(otherComponent.Entities, typeof(WoodWallMember), true))
        {
          if (panelRegions.Intersects(woodWallMember1.Regions))
          {
            foreach (Region2D region2D in panelRegions)
            {
              // Each panel region is turned into a four-corner polygon (top start, top end, bottom
              // end, bottom start) and clipped against the member polygon with the
              // convex-to-convex routine.
              PolygonN polygonN = new PolygonN(region2D.TopStartPt, region2D.TopEndPt, region2D.BtmEndPt, new FPoint[1]
              {
                region2D.BtmStartPt
              }).ClipConvexToConvex(woodWallMember1.Poly);
              // A clip result with two points or fewer has no area and is not recorded as an
              // occurrence.
              if (polygonN != (PolygonN) null && polygonN.NumPoints > 2)
              {
                // Overlap polygons are mirrored for walls that start at the right end, matching
                // the mirrored material labels.
                if (this.ParentWall != null && this.ParentWall.StartsAtRightEnd)
                  polygonN = this.ParentWall.MirrorElevation(polygonN);
                interferenceOccurrences.Add((IEntity)new ElevationInterferenceOccurrence((IEntity)this, (IEntity)woodWallMember1, polygonN, woodWallMember1.FabricationDepth));
              }
            }
          }
          foreach (WoodWallMember woodWallMember2 in EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(WoodWallMember), true))
          {
            ElevationInterferenceOccurrence occurrence;
            if (InterferenceDetector.Interferes((IWoodWallInterferenceMember)woodWallMember2, (IWoodWallInterferenceMember)woodWallMember1, out occurrence))
              interferenceOccurrences.Add((IEntity)occurrence);
          }
        }
      }
      return flag;
    }

    /// <summary>
    /// Fixed ordering values; LateFabricationSortValue is the larger of the two.
    /// </summary>
    public int SortValue
    {
      get
      {
        return 575;
      }
    }

    public int LateFabricationSortValue
    {
      get
      {
        return 2005;
      }
    }

    /// <summary>
    /// Reflects only the last ExtendHeaderPoints call, so it is current only after header extension
    /// has run.
    /// </summary>
    public bool LateFabricationFlag
    {
      get
      {
        return this.lateFabricationFlag;
      }
    }

    /// <summary>
    /// Kept for callers that still use the old name; it forwards to the IShearComponent Extents
    /// implementation.
    /// </summary>
    [Obsolete("Obsolete: Please use Extents(float start, float end)", false)]
    public virtual void CalculateLR(out float left, out float right)
    {
      ((IShearComponent)this).Extents(out left, out right);
    }

    /// <summary>
    /// Acts only on king studs. Each side with panel properties gets a new king stud selection
    /// built by NonDesignMaterialSelection.NewInstance from its current selection and the
    /// replacement's selected instance material. Beam-pocket sides are left unchanged.
    /// </summary>
    public void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
    {
      if (memberType != MemberType.King)
        return;
      if (this.Properties.LeftProperties is PortalChildPanelProperties properties1)
        properties1.KingStud.Selection = NonDesignMaterialSelection.NewInstance((MaterialSelectionBase)properties1.KingStud.Selection, replacementMaterial.SelectedInstanceMaterial);
      if (!(this.Properties.RightProperties is PortalChildPanelProperties properties2))
        return;
      properties2.KingStud.Selection = NonDesignMaterialSelection.NewInstance((MaterialSelectionBase)properties2.KingStud.Selection, replacementMaterial.SelectedInstanceMaterial);
    }

    /// <summary>
    /// Returns a region only for a shear member with panel properties, otherwise null. A grouted
    /// placement lowers both bottom corners by the grout depth. Example: bottom Z 0 and grout depth
    /// 1.5 give a region bottom of -1.5, while the tops stay at points 4 and 5.
    /// </summary>
    private Region2D GetPanelRegion(
      IPortalChildMember member,
      IPortalChildProperties childProps)
    {
      if (member is IShearMember shearMember && childProps is PortalChildPanelProperties childPanelProperties)
      {
        float num = 0.0f;
        if (childPanelProperties.Placement == PlacementType.Grouted)
          num = childPanelProperties.GroutDepth;
        Point3D[] memberPoints = shearMember.MemberPoints;
        return new Region2D(memberPoints[0].X, memberPoints[0].Z - num, memberPoints[4].Z, memberPoints[1].X, memberPoints[1].Z - num, memberPoints[5].Z);
      }
      return (Region2D) null;
    }

    /// <summary>
    /// True only for a left-supported portal whose header extends over the whole wall toward the
    /// left or both sides. ExtendHeaderPoints reads this flag from other, non-portal components.
    /// </summary>
    public bool StartComponent
    {
      get
      {
        if (this.Properties.IsLeftSupported && this.Properties.ExtendHeader == PortalExtendHeader.WholeWall)
          return this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.BothSides || this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.Left;
        return false;
      }
    }

    /// <summary>
    /// True only for a right-supported portal whose header extends over the whole wall toward the
    /// right or both sides.
    /// </summary>
    public bool EndComponent
    {
      get
      {
        if (this.Properties.IsRightSupported && this.Properties.ExtendHeader == PortalExtendHeader.WholeWall)
          return this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.BothSides || this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.Right;
        return false;
      }
    }

    public override IEntity CreateCopy()
    {
      return (IEntity) new PortalWoodComponent(this);
    }

    /// <summary>
    /// In Panel_Stacking input mode, drawing goes through the simplified stacking buffer; otherwise
    /// the base drawing is used.
    /// </summary>
    public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
    {
      DrawingBuffer drawingBuffer;
      if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
        drawingBuffer = this.GetStackingModeDrawingBuffer(viewType, args);
      else
        drawingBuffer = base.GetDrawingBuffer(viewType, args);
      return drawingBuffer;
    }

    private DrawingBuffer GetStackingModeDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
    {
      // Views other than plan, frame elevation and illustration fall back to base drawing here.
      // Those three draw the plain opening outline in stacking mode.
      if (viewType != ViewType.PlanElevation && viewType != ViewType.FrameElevation && viewType != ViewType.Illustration)
        return base.GetDrawingBuffer(viewType, args);
      DrawingBuffer drawingBuffer = new DrawingBuffer();
      GroupPrimitive primitive = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.InsideView);
      // The group and its polyline are low priority and stay visible at small scale, so the
      // outline stays visible when zoomed out.
      primitive.DrawOrderHint = Primitive.DrawingOrderHint.LowPriority;
      primitive.VisibleWhenTiny = true;
      // The outline takes its switch mask from GetSwitchMask for the view, but its color and fill
      // masks are replaced with the generic portal mask.
      PolyLine polyLine = new PolyLine(((IShearComponent) this).GetSwitchMask(viewType), this.OpeningPolygon(viewType));
      polyLine.ColorMask = polyLine.FillMask = ServiceInterfaces.Types.MaskDetail((Enum)ServiceInterfaces.FamilyType.Portal, (Enum)PortalLineID.Generic);
      polyLine.DrawOrderHint = Primitive.DrawingOrderHint.LowPriority;
      primitive.Primitives.Add((Primitive)polyLine);
      primitive.SetMaskFromPrimitives();
      ((PrimitiveBuffer)drawingBuffer).Add((Primitive)primitive);
      return drawingBuffer;
    }

    /// <summary>
    /// Panel_Stacking is offered only when the portal sits in a job and its parent wall reports
    /// that it is stackable.
    /// </summary>
    public override InputMode SupportedInputModes
    {
      get
      {
        if (this.ContainedInJob && (this.ParentWall as IWoodWall).IsStackable)
          return InputMode.Standard | (InputMode)StructureInputMode.Panel_Stacking;
        return InputMode.Standard;
      }
    }

    /// <summary>
    /// Order matters: side members are moved first, beam pocket positions are set, generic columns
    /// and king studs follow, then plates are split or cleared, trimmers are added, the wall is
    /// adjusted for standalone portals, and every beam pocket is fabricated last with its final
    /// settings.
    /// </summary>
    protected override void FinalizeFabrication()
    {
      // The translation loops below write moved points back into these two arrays, and later steps
      // read the edges from them.
      Point3D[] memberPoints1 = this.LeftMember.MemberPoints;
      Point3D[] memberPoints2 = this.RightMember.MemberPoints;
      IWoodWall parentWall = this.Parent as IWoodWall;
      (Vector3D vector3D, Vector3D vector3D1) = this.GetDepthOffset();
      this.BuildOnPrimary = this.Properties.WallSide == MemberJustification.Primary;
      float a = this.OpeningSegment[0].X;
      // Taken before SetBeamPocketProps rewrites KingStudPlies, which GetBeamPocketEntireWidth
      // reads, so these widths use the values held on entry; they are used only in
      // AdjustWallLengthForStandalone.
      float entireCompWidth1 = this.GetEntireCompWidth(PortalSide.Left);
      float entireCompWidth2 = this.GetEntireCompWidth(PortalSide.Right);
      if (this.Properties.LeftProperties is PortalChildBeamPocketProperties properties1)
      {
        BeamPocket internalEntity = this.InternalEntities[0] as BeamPocket;
        this.SetBeamPocketProps(properties1, internalEntity, PortalSide.Left);
      }
      if (this.Properties.RightProperties is PortalChildBeamPocketProperties properties2)
      {
        BeamPocket internalEntity = this.InternalEntities[1] as BeamPocket;
        this.SetBeamPocketProps(properties2, internalEntity, PortalSide.Right);
      }
      // Needs at least four internal entities. The left support pocket sits at position 3, and its
      // offset is measured from the left header edge after the same extension the header gets.
      if (this.Properties.IsLeftSupported && this.InternalEntities.Count >= 4)
      {
        if (this.InternalEntities[3] is BeamPocket internalEntity)
        {
          float left = this.HeaderPoly[0].X;
          float right = this.HeaderPoly[1].X;
          this.ExtendHeaderPoints(ref left, ref right);
          this.SetBeamPocketProps(this.Properties.LeftSupportProperties, internalEntity, PortalSide.Left, left);
        }
      }
      if (this.Properties.IsRightSupported && this.InternalEntities.Count >= 4)
      {
        // The right support is at position 4 when a left support holds position 3, otherwise at
        // position 3.
        if ((this.Properties.IsLeftSupported ? this.InternalEntities[4] as BeamPocket : this.InternalEntities[3] as BeamPocket) is BeamPocket internalEntity)
        {
          float left = this.HeaderPoly[0].X;
          float right = this.HeaderPoly[1].X;
          this.ExtendHeaderPoints(ref left, ref right);
          this.SetBeamPocketProps(this.Properties.RightSupportProperties, internalEntity, PortalSide.Right, right);
        }
      }
      PortalChildPanelProperties properties3 = this.Properties.LeftProperties as PortalChildPanelProperties;
      PortalChildPanelProperties properties4 = this.Properties.RightProperties as PortalChildPanelProperties;
      float num1 = 0.0f;
      float num2 = 0.0f;
      // Trimmer widths stay 0 on sides with no panel properties or no trimmer placed.
      if (properties3 != null && properties3.Trimmer.Place)
        num1 = CommonWallUtilities.GetMaterialWidth(((MaterialSelectionBase)properties3.Trimmer.Selection).SelectedInstanceMaterial);
      if (properties4 != null && properties4.Trimmer.Place)
        num2 = CommonWallUtilities.GetMaterialWidth(((MaterialSelectionBase)properties4.Trimmer.Selection).SelectedInstanceMaterial);
      // The left offset puts the member's far edge outside the opening by the member's width, then
      // by the trimmer plies on a shear panel. Example: opening start 100, member width 24,
      // trimmer 1.5 with 2 plies give A = 100 - 24 - 3 = 73.
      vector3D.A = a - Math.Abs(memberPoints1[0].X - memberPoints1[1].X);
      if (properties3 != null && this.LeftMember is IShearPanelMember)
        vector3D.A -= num1 * (float) properties3.Trimmer.Plies;
      // The right offset starts at the opening end and moves past the trimmer plies on a shear
      // panel. Example: start 100, width 36 and one 1.5 trimmer give 137.5.
      vector3D1.A = a + this.Properties.OpeningWidth;
      if (properties4 != null && this.RightMember is IShearPanelMember)
        vector3D1.A += num2 * (float) properties4.Trimmer.Plies;
      float num3 = 0.0f;
      IEditablePlates plateComponent = parentWall.GetPlateComponent(false);
      if (plateComponent != null)
        num3 = plateComponent.TotalPlateWidth;
      float bottomHeight = this.ParentWall.WallProperties.BottomHeight;
      vector3D.C = bottomHeight;
      vector3D1.C = bottomHeight;
      // The vertical offset starts at the wall bottom height. For Simpson, a grouted side is
      // raised by its grout depth and a foam side by the total plate width when a plate component
      // exists; tight sides stay at the bottom.
      if (this.Properties.PortalManufacturer == Manufacturer.Simpson)
      {
        if (this.Properties.LeftProperties.Placement == PlacementType.Grouted)
        {
          if (this.Properties.LeftProperties is PortalChildPanelProperties properties5)
            vector3D.C += properties5.GroutDepth;
        }
        else if (this.Properties.LeftProperties.Placement == PlacementType.Foam && plateComponent != null)
          vector3D.C += num3;
        if (this.Properties.RightProperties.Placement == PlacementType.Grouted)
        {
          if (this.Properties.RightProperties is PortalChildPanelProperties properties5)
            vector3D1.C += properties5.GroutDepth;
        }
        else if (this.Properties.RightProperties.Placement == PlacementType.Foam && plateComponent != null)
          vector3D1.C += num3;
      }
      else if (this.Properties.PortalManufacturer == Manufacturer.LormeNix)
      {
        // LormeNix embedded panels drop below the wall bottom by the elevation offset.
        if (properties3 != null && ((PortalChildPropertiesBase)properties3).Placement == PlacementType.Embedded)
          vector3D.C -= properties3.ElevationOffset;
        if (properties4 != null && ((PortalChildPropertiesBase)properties4).Placement == PlacementType.Embedded)
          vector3D1.C -= properties4.ElevationOffset;
      }
      int index1;
      // A vector no longer than Tol3D is treated as zero, and that side's points are left
      // untouched.
      if ((double) vector3D.Length() > (double) Tolerances.Tol3D)
      {
        for (index1 = 0; index1 < memberPoints1.Length; ++index1)
          memberPoints1[index1] = memberPoints1[index1].Translation(vector3D.A, vector3D.B, vector3D.C);
      }
      int index2;
      if ((double) vector3D1.Length() > (double) Tolerances.Tol3D)
      {
        for (index2 = 0; index2 < memberPoints2.Length; ++index2)
          memberPoints2[index2] = memberPoints2[index2].Translation(vector3D1.A, vector3D1.B, vector3D1.C);
      }
      // Generic columns are built after the translation, so their plies use the moved member
      // points.
      if (this.LeftMember is IGenericColumnMember)
        this.CreateGenericColumn(this.LeftMember as IGenericColumnMember);
      if (this.RightMember is IGenericColumnMember)
        this.CreateGenericColumn(this.RightMember as IGenericColumnMember);
      LineSeg openingSegment = this.OpeningSegment;
      float x1 = openingSegment[0].X;
      float x2 = openingSegment[1].X;
      bool flag1 = false;
      bool flag2 = false;
      // flag1 and flag2 decide whether each side's plate cut edge may widen to the member's outer
      // edge. LormeNix portals allow it on both sides; Simpson only on grouted or tight sides.
      // Other manufacturers allow neither.
      switch (this.Properties.PortalManufacturer)
      {
        case Manufacturer.LormeNix:
          flag1 = true;
          flag2 = true;
          break;
        case Manufacturer.Simpson:
          if (this.Properties.LeftProperties.Placement == PlacementType.Grouted || this.Properties.LeftProperties.Placement == PlacementType.Tight)
            flag1 = true;
          if (this.Properties.RightProperties.Placement == PlacementType.Grouted || this.Properties.RightProperties.Placement == PlacementType.Tight)
          {
            flag2 = true;
            break;
          }
          break;
      }
      // A side pocket whose jacks run through the bottom plates pushes the cut edge outward, to
      // the left for position 0 and to the right for position 1.
      if (this.InternalEntities[0] is BeamPocket internalEntity1)
        this.GetOpeningEdgeForBeamPocket(internalEntity1.Properties, ref x1, -1f);
      if (this.InternalEntities[1] is BeamPocket internalEntity2)
        this.GetOpeningEdgeForBeamPocket(internalEntity2.Properties, ref x2, 1f);
      // x3 is the outer left edge of the left member and x4 the outer right edge of the right
      // member, both after translation.
      float x3 = memberPoints1[0].X;
      float x4 = memberPoints2[1].X;
      float splitLocation = 0.0f;
      float fp;
      float gp;
      float hb;
      // With exactly one header, the plate cut height and the header span come from its regions.
      // Otherwise the height is the top of Regions and the span is the members' outer edges.
      EntityCollection headers = EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)this, typeof(IHeader), false);
      if (headers.Count == 1)
      {
        fp = (headers[0] as IWoodWallSubComponent).Regions.TopMostY;
        gp = (headers[0] as IWoodWallSubComponent).Regions.StartMostX;
        hb = (headers[0] as IWoodWallSubComponent).Regions.EndMostX;
      }
      else
      {
        fp = this.Regions.TopMostY;
        gp = x3;
        hb = x4;
      }
      if (flag1)
        x1 = Math.Min(x1, x3);
      if (flag2)
        x2 = Math.Max(x2, x4);
      // Left king studs step outward from the member edge by one material width per ply. Example:
      // edge 73 and width 1.5 give plies spanning 71.5–73 and 70–71.5. bottom starts at the top of
      // AvailableRegions at the edge, and top at the wall bottom, raised by the plate width unless
      // standalone.
      if (properties3 != null && properties3.KingStud.Place && this.LeftMember is IShearPanelMember)
      {
        MaterialSelectionBase selection = properties3.KingStud.Selection;
        float materialWidth = CommonWallUtilities.GetMaterialWidth(selection.SelectedInstanceMaterial);
        for (int index3 = 0; index3 < properties3.KingStud.Plies; ++index3)
        {
          float bottom = this.AvailableRegions.GetTopMostPoint(memberPoints1[0].X).Y;
          float top = bottomHeight;
          float x5 = memberPoints1[0].X - materialWidth * (float) index3;
          // A ply whose inner edge lies more than the tolerance inside the header's start sits
          // under the extended header and stops at HeaderLocation. Otherwise a standalone portal
          // stops at the header's upper face.
          if (this.Properties.ExtendHeader != PortalExtendHeader.None && (double) x5 > (double) gp + (double) Units.ToleranceDistance)
            bottom = this.HeaderLocation;
          else if (this.Properties.Standalone)
            bottom = this.HeaderLocation + this.Header.Depth;
          if (!this.Properties.Standalone)
            top += num3;
          this.CreateVerticalMember((IEntityContainer) this, selection, MemberType.King, x5 - materialWidth, x5, bottom, top, this.BuildOnPrimary);
        }
      }
      // Right king studs mirror the left ones, stepping right from the member's outer edge.
      // Example: edge 137.5 and width 1.5 give plies spanning 137.5–139 and 139–140.5. The header
      // test compares against the header's end X.
      if (properties4 != null && properties4.KingStud.Place && this.RightMember is IShearPanelMember)
      {
        MaterialSelectionBase selection = properties4.KingStud.Selection;
        float materialWidth = CommonWallUtilities.GetMaterialWidth(selection.SelectedInstanceMaterial);
        for (int index3 = 0; index3 < properties4.KingStud.Plies; ++index3)
        {
          float bottom = this.AvailableRegions.GetTopMostPoint(memberPoints2[1].X).Y;
          float top = bottomHeight;
          float x5 = memberPoints2[1].X + materialWidth * (float) index3;
          if (this.Properties.ExtendHeader != PortalExtendHeader.None && (double) x5 < (double) hb - (double) Units.ToleranceDistance)
            bottom = this.HeaderLocation;
          else if (this.Properties.Standalone)
            bottom = this.HeaderLocation + this.Header.Depth;
          if (!this.Properties.Standalone)
            top += num3;
          this.CreateVerticalMember((IEntityContainer) this, selection, MemberType.King, x5, x5 + materialWidth, bottom, top, this.BuildOnPrimary);
        }
      }
      // True when the portal's outer edges cover the whole wall length within the tolerance.
      // Example: wall length 144 with x3 = 0 and x4 = 144 gives true.
      bool flag3 = (double) parentWall.WallLength <= (double) x4 - (double) x3 + (double) Units.ToleranceDistance;
      // A portal that spans the whole wall and may cut on both sides removes the plates below the
      // cut height. Otherwise, cripple framing splits all plates at the opening edges worked out
      // above.
      if (plateComponent != null)
      {
        if (flag3 & flag1 & flag2)
          plateComponent.RemovePlatesBelow(fp);
        else if (this.Properties.CrippleFraming != PortalCrippleFraming.None)
          plateComponent.SplitAllPlates(x1, 0.0f, x2, 0.0f);
      }
      parentWall.clearTopPlates(this.AvailableRegions, flag3, x3, x4, splitLocation, fp);
      // Left trimmers step inward from the member's inner edge into the opening and run from
      // HeaderLocation to that edge's Z. Example: edge 97 and width 1.5 with 2 plies give 97–98.5
      // and 98.5–100.
      if (properties3 != null && properties3.Trimmer.Place && this.LeftMember is IShearPanelMember)
      {
        MaterialSelectionBase selection = properties3.Trimmer.Selection;
        for (int index3 = 0; index3 < properties3.Trimmer.Plies; ++index3)
          this.CreateVerticalMember((IEntityContainer) this, selection, MemberType.Trim, memberPoints1[1].X + num1 * (float) index3, memberPoints1[1].X + num1 * (float) (index3 + 1), this.HeaderLocation, memberPoints1[1].Z, this.BuildOnPrimary);
      }
      // Right trimmers step inward from the right member's inner edge toward the opening. Example:
      // edge 100 and width 1.5 give 98.5–100 for the first ply.
      if (properties4 != null && properties4.Trimmer.Place && this.RightMember is IShearPanelMember)
      {
        MaterialSelectionBase selection = properties4.Trimmer.Selection;
        for (int index3 = 0; index3 < properties4.Trimmer.Plies; ++index3)
          this.CreateVerticalMember((IEntityContainer) this, selection, MemberType.Trim, memberPoints2[0].X - num2 * (float) (index3 + 1), memberPoints2[0].X - num2 * (float) index3, this.HeaderLocation, memberPoints2[0].Z, this.BuildOnPrimary);
      }
      this.AdjustWallLengthForStandalone(entireCompWidth1, entireCompWidth2);
      // Beam pockets are fabricated after their positions and the plates are final. Standalone
      // portals first give each pocket fresh wall regions minus plates.
      foreach (IEntity internalEntity3 in this.InternalEntities)
      {
        if (internalEntity3 is BeamPocket beamPocket)
        {
          if (this.Properties.Standalone)
            beamPocket.AvailableRegions = this.ParentWall.GetWallRegionsMinusPlates();
          beamPocket.Fabricate();
        }
      }
    }

    /// <summary>
    /// Only pockets whose jacks run through the bottom plates move the edge; directionSign -1 moves
    /// it left, +1 right. With auto tolerance it moves by the jack width times the ply count (1.5 ×
    /// 3 with -1 gives -4.5). Otherwise it moves by one jack width plus the margin chosen by
    /// direction and wall orientation.
    /// </summary>
    private void GetOpeningEdgeForBeamPocket(BeamPocketTemplate beamPocketProps, ref float location, float directionSign)
    {
      if (!beamPocketProps.RunJacksThroughBottomPlates)
        return;
      float actualWidth = ((MaterialSelectionBase)beamPocketProps.JackMaterialSelector).SelectedInstanceMaterial.ActualWidth;
      if (beamPocketProps.AutoPocketTolerance)
      {
        float num = actualWidth * (float) beamPocketProps.JackPly;
        location += num * directionSign;
      }
      else
      {
        float num = actualWidth;
        if (this.ParentWall.StartsAtRightEnd)
        {
          if ((double) directionSign > 0.0)
            num += beamPocketProps.MarginLeft;
          else
            num += beamPocketProps.MarginRight;
        }
        else if ((double) directionSign > 0.0)
          num += beamPocketProps.MarginRight;
        else
          num += beamPocketProps.MarginLeft;
        location += num * directionSign;
      }
    }

    /// <summary>
    /// Zeroes the king stud plies on the pocket side facing the opening and copies the outer side's
    /// plies into the portal properties. It then sets the pocket's offset, bottom, minimum size and
    /// jack rule, and writes the template name and jack settings back. Example: non-support left
    /// side on a left-start wall, auto, jack 1.5 × 2 and MarginLeft 1 give offset = start - 1.5 +
    /// 0.5.
    /// </summary>
    private void SetBeamPocketProps(
      PortalChildBeamPocketProperties portalBeamPocketProps,
      BeamPocket beamPocket,
      PortalSide side,
      float headerEdgeForSupport = 0.0f)
    {
      float actualWidth = ((MaterialSelectionBase)beamPocket.Properties.JackMaterialSelector).SelectedInstanceMaterial.ActualWidth;
      float num1 = 0.0f;
      float num2 = 0.0f;
      bool startsAtRightEnd = this.ParentWall.StartsAtRightEnd;
      // The first branch covers the portal's right side on a left-start wall, or its left side on
      // a right-start wall, which is the pocket's left side facing the opening.
      if (side == PortalSide.Left & startsAtRightEnd || side == PortalSide.Right && !startsAtRightEnd)
      {
        beamPocket.Properties.LeftKingStudPly = 0;
        portalBeamPocketProps.KingStudPlies = beamPocket.Properties.RightKingStudPly;
        if (beamPocket.Properties.AutoPocketTolerance)
        {
          num1 = actualWidth * (float) beamPocket.Properties.JackPly;
          num2 = beamPocket.Properties.MarginRight / 2f;
        }
        else
          num1 = actualWidth;
      }
      else if (side == PortalSide.Right & startsAtRightEnd || side == PortalSide.Left && !startsAtRightEnd)
      {
        beamPocket.Properties.RightKingStudPly = 0;
        portalBeamPocketProps.KingStudPlies = beamPocket.Properties.LeftKingStudPly;
        if (beamPocket.Properties.AutoPocketTolerance)
        {
          num1 = actualWidth * (float) beamPocket.Properties.JackPly;
          num2 = beamPocket.Properties.MarginLeft / 2f;
        }
        else
          num1 = actualWidth;
      }
      // Support pockets are placed from the extended header edge, moving inward by half the jack
      // width plus the half margin. Side pockets are placed from the opening edge, moving outward
      // by half the jack width less the half margin.
      if (portalBeamPocketProps.IsSupport)
      {
        if (side == PortalSide.Left)
          beamPocket.Properties.PocketOffset = headerEdgeForSupport + num1 / 2f + num2;
        else
          beamPocket.Properties.PocketOffset = headerEdgeForSupport - num1 / 2f - num2;
      }
      else if (side == PortalSide.Left)
        beamPocket.Properties.PocketOffset = this.OpeningSegment[0].X - num1 / 2f + num2;
      else
        beamPocket.Properties.PocketOffset = this.OpeningSegment[1].X + num1 / 2f - num2;
      // The pocket sits on HeaderLocation and must be at least one jack wide and as tall as the
      // header.
      beamPocket.Properties.PocketBottomHeight = this.HeaderLocation;
      beamPocket.Properties.MinimumPocketWidth = actualWidth;
      beamPocket.Properties.MinimumPocketHeight = this.Header.Depth;
      // Side pockets set the jack rule from placement: foam stops jacks above the plates, and
      // tight runs them through. Other placements and support pockets keep the template's setting.
      if (!portalBeamPocketProps.IsSupport)
      {
        if (((PortalChildPropertiesBase)portalBeamPocketProps).Placement == PlacementType.Foam)
          beamPocket.Properties.RunJacksThroughBottomPlates = false;
        else if (((PortalChildPropertiesBase)portalBeamPocketProps).Placement == PlacementType.Tight)
          beamPocket.Properties.RunJacksThroughBottomPlates = true;
      }
      // Writing these back keeps the portal's child properties in step with the pocket, so
      // GetUpdatedBeamPocket can reuse the same template.
      portalBeamPocketProps.TemplateName = beamPocket.Properties.BeampocketTemplateName;
      portalBeamPocketProps.JackStudPlies = beamPocket.Properties.JackPly;
      portalBeamPocketProps.AutoDetermineJackStuds = beamPocket.Properties.AutoPocketTolerance;
    }

    /// <summary>
    /// Follows the order of Create: the left Simpson pocket is replaced at position 0 before
    /// base.Update and the right one at position 1 after it. Extra entities are then removed and
    /// the support pockets are reconciled. The manufacturer test reads the current Properties,
    /// while the side tests read updated; the result of base.Update is not used.
    /// </summary>
    public override bool Update(PortalProperties updated)
    {
      bool flag = true;
      if (this.Properties.PortalManufacturer == Manufacturer.Simpson && updated.LeftProperties.Component == ComponentType.BeamPocket && updated.LeftProperties is PortalChildBeamPocketProperties properties1)
      {
        PortalSide side = PortalSide.Left;
        if (this.ParentWall.StartsAtRightEnd)
          side = PortalSide.Right;
        BeamPocket internalEntity = this.InternalEntities[0] as BeamPocket;
        BeamPocket beamPocket = this.GetUpdatedBeamPocket(properties1, internalEntity, side);
        // flag starts true and is combined with &=, so any failed replacement makes Update
        // return false.
        flag &= this.ReplaceEntity(0, (IEntity) beamPocket);
      }
      base.Update(updated);
      if (this.Properties.PortalManufacturer == Manufacturer.Simpson && updated.RightProperties.Component == ComponentType.BeamPocket && updated.RightProperties is PortalChildBeamPocketProperties properties2)
      {
        PortalSide side = PortalSide.Right;
        if (this.ParentWall.StartsAtRightEnd)
          side = PortalSide.Left;
        BeamPocket internalEntity = this.InternalEntities[1] as BeamPocket;
        BeamPocket beamPocket = this.GetUpdatedBeamPocket(properties2, internalEntity, side);
        flag &= this.ReplaceEntity(1, (IEntity) beamPocket);
      }
      this.RemoveExtraEntities();
      flag &= this.UpdateBeamPocketSupports(updated);
      return flag;
    }

    /// <summary>
    /// The internal entity count shows how many supports exist: 3 means none, 4 means one at
    /// position 3, and 5 means two at positions 3 and 4. Any other count changes nothing and
    /// returns true.
    /// </summary>
    private bool UpdateBeamPocketSupports(PortalProperties updated)
    {
      bool flag = true;
      if (this.InternalEntities.Count == 3)
      {
        if (updated.IsLeftSupported)
          flag &= this.AddBeamPocket(updated.LeftSupportProperties, this.ParentWall.StartsAtRightEnd ? PortalSide.Right : PortalSide.Left);
        if (updated.IsRightSupported)
          flag &= this.AddBeamPocket(updated.RightSupportProperties, this.ParentWall.StartsAtRightEnd ? PortalSide.Left : PortalSide.Right);
      }
      else if (this.InternalEntities.Count == 4)
      {
        // With one support, its SideOfPortal tells which side it serves. It is replaced or removed
        // first, then the other side is added if requested.
        if (this.InternalEntities[3] is BeamPocket internalEntity)
        {
          if (internalEntity.Properties.SideOfPortal == PortalSide.Left)
          {
            if (updated.IsLeftSupported)
            {
              BeamPocket beamPocket = this.GetUpdatedBeamPocket(updated.LeftSupportProperties, internalEntity, this.ParentWall.StartsAtRightEnd ? PortalSide.Right : PortalSide.Left);
              flag &= this.ReplaceEntity(3, (IEntity) beamPocket);
            }
            else
              flag &= this.RemoveEntity((IEntity) internalEntity);
            if (updated.IsRightSupported)
              flag &= this.AddBeamPocket(updated.RightSupportProperties, this.ParentWall.StartsAtRightEnd ? PortalSide.Left : PortalSide.Right);
          }
          else if (internalEntity.Properties.SideOfPortal == PortalSide.Right)
          {
            if (updated.IsRightSupported)
            {
              BeamPocket beamPocket = this.GetUpdatedBeamPocket(updated.RightSupportProperties, internalEntity, this.ParentWall.StartsAtRightEnd ? PortalSide.Left : PortalSide.Right);
              flag &= this.ReplaceEntity(3, (IEntity) beamPocket);
            }
            else
              flag &= this.RemoveEntity((IEntity) internalEntity);
            // A new left support is inserted at position 3 so that it stays ahead of an existing
            // right support.
            if (updated.IsLeftSupported)
              flag &= this.InsertNewBeamPocket(updated.LeftSupportProperties, this.ParentWall.StartsAtRightEnd ? PortalSide.Right : PortalSide.Left, 3);
          }
        }
      }
      else if (this.InternalEntities.Count == 5 && this.InternalEntities[3] is BeamPocket internalEntity1 && this.InternalEntities[4] is BeamPocket internalEntity2)
      {
        // Position 4 is handled before position 3, so removing the right support cannot shift the
        // left one's index.
        if (updated.IsRightSupported)
        {
          BeamPocket beamPocket = this.GetUpdatedBeamPocket(updated.RightSupportProperties, internalEntity2, this.ParentWall.StartsAtRightEnd ? PortalSide.Left : PortalSide.Right);
          flag &= this.ReplaceEntity(4, (IEntity) beamPocket);
        }
        else
          flag &= this.RemoveEntity((IEntity) internalEntity2);
        if (updated.IsLeftSupported)
        {
          BeamPocket beamPocket = this.GetUpdatedBeamPocket(updated.LeftSupportProperties, internalEntity1, this.ParentWall.StartsAtRightEnd ? PortalSide.Right : PortalSide.Left);
          flag &= this.ReplaceEntity(3, (IEntity) beamPocket);
        }
        else
          flag &= this.RemoveEntity((IEntity) internalEntity1);
      }
      return flag;
    }

    /// <summary>
    /// Reuses the previous pocket's template when the template name is unchanged, otherwise builds
    /// one from the library or the wall. Ply counts are copied from the portal properties unless
    /// ChangedTemplateFromPortalProps is set. In that case the flag is cleared and the template
    /// keeps its own plies. A new pocket is always created through the parent WoodWall.
    /// </summary>
    private BeamPocket GetUpdatedBeamPocket(
      PortalChildBeamPocketProperties portalBeamPocketProps,
      BeamPocket previousBp,
      PortalSide side)
    {
      BeamPocketTemplate beamPocketProps;
      if (previousBp != null && previousBp.Properties.BeampocketTemplateName == portalBeamPocketProps.TemplateName)
      {
        beamPocketProps = previousBp.Properties;
      }
      else
      {
        beamPocketProps = this.GetBeamPocketTemplate(portalBeamPocketProps.TemplateName, side);
      }
      beamPocketProps.IsPortalSupport = portalBeamPocketProps.IsSupport;
      if (portalBeamPocketProps.ChangedTemplateFromPortalProps)
      {
        portalBeamPocketProps.ChangedTemplateFromPortalProps = false;
      }
      else
      {
        beamPocketProps.LeftKingStudPly = portalBeamPocketProps.KingStudPlies;
        beamPocketProps.RightKingStudPly = portalBeamPocketProps.KingStudPlies;
        beamPocketProps.JackPly = portalBeamPocketProps.JackStudPlies;
      }
      BeamPocket updatedBeamPocket = (this.ParentWall as WoodWall).CreateNewPortalBeamPocket(beamPocketProps);
      updatedBeamPocket.Parent = (IEntityParent) this;
      return updatedBeamPocket;
    }

    /// <summary>
    /// Total plate width of the parent wall's plate component, or 0 when there is none.
    /// </summary>
    protected override float BottomPlateThickness
    {
      get
      {
        float totalPlateWidth = 0.0f;
        IEditablePlates plateComponent = (this.Parent as IWoodWall).GetPlateComponent(false);
        if (plateComponent != null)
          totalPlateWidth = plateComponent.TotalPlateWidth;
        return totalPlateWidth;
      }
    }

    /// <summary>
    /// Creates one IBeam member inside the column per ply of its material, each one width to the
    /// right of the previous. Example: start X 10, width 1.75 and 2 plies give 10–11.75 and
    /// 11.75–13.5. The vertical span runs between the Point2DY forms of member points 0 and 4.
    /// Returns true if any ply was added.
    /// </summary>
    private bool CreateGenericColumn(IGenericColumnMember columnMember)
    {
      bool flag1 = false;
      MaterialSelectionBase material = this.GetMaterial((IShearMember) columnMember);
      LineSeg lineSeg = new LineSeg(columnMember.MemberPoints[0].Point2DY(), columnMember.MemberPoints[4].Point2DY());
      float actualWidth = material.SelectedInstanceMaterial.ActualWidth;
      for (int index = 0; index < material.SelectedMaterialPly; ++index)
      {
        float left = lineSeg[0].X + (float) index * actualWidth;
        float right = left + actualWidth;
        float top = lineSeg[0].Y;
        float bottom = lineSeg[1].Y;
        flag1 |= this.CreateVerticalMember((IEntityContainer) columnMember, material, MemberType.IBeam, left, right, bottom, top, this.BuildOnPrimary);
      }
      return flag1;
    }

    /// <summary>
    /// Builds a vertical member along the centre line between left and right. The segment runs from
    /// (x, bottom) to (x, top), and the end lines are horizontal at those two heights, drawn from
    /// right to left. Example: left 70 and right 71.5 give x = 70.75.
    /// </summary>
    private bool CreateVerticalMember(
      IEntityContainer container,
      MaterialSelectionBase material,
      MemberType type,
      float left,
      float right,
      float top,
      float bottom,
      bool isPrimary)
    {
      WallMemberProperties props = WallMemberProperties.NewInstance(material, type, MemberReduction.None, isPrimary);
      float x = (float) (((double) left + (double) right) * 0.5);
      LineSeg inputSeg = new LineSeg(new FPoint(x, bottom), new FPoint(x, top));
      LineEq startLine = new LineEq(new FPoint(right, bottom), new FPoint(left, bottom));
      LineEq endLine = new LineEq(new FPoint(right, top), new FPoint(left, top));
      return this.CreateMember(container, props, inputSeg, CommonWallProperties.WallReferenceLine.WallCenter, startLine, endLine);
    }

    /// <summary>
    /// Adds the factory's result to the container only when it is an IWoodWallMember; otherwise
    /// nothing is added and false is returned.
    /// </summary>
    protected override bool CreateMember(
      IEntityContainer container,
      WallMemberProperties props,
      LineSeg inputSeg,
      CommonWallProperties.WallReferenceLine inputReference,
      LineEq startLine,
      LineEq endLine)
    {
      bool flag = false;
      if (WoodWallMemberFactory.NewIMemberInstance(container, inputSeg, inputReference, startLine, endLine, props) is IWoodWallMember wallMember)
        flag = container.AddEntity((IEntity) wallMember);
      return flag;
    }

    /// <summary>
    /// A new selection is made on every read from the parent wall's thinned material picker.
    /// </summary>
    protected override MaterialSelectionBase PackerSelection
    {
      get
      {
        return (MaterialSelectionBase) NonDesignMaterialSelection.NewInstance((this.ParentWall as IWoodWall).Properties.MaterialProperties.ThinnedMaterialPicker);
      }
    }

    /// <summary>
    /// Adjusts the header ends by the ExtendHeader mode, on the sides chosen by ExtendHeaderSide.
    /// ExtendBy uses fixed lengths. UntilStudOrPost covers the king studs. UntilFramingOrWall
    /// reaches the nearest framing. WholeWall runs to the wall ends or the nearest start and end
    /// components.
    /// </summary>
    protected override void ExtendHeaderPoints(ref float left, ref float right)
    {
      this.lateFabricationFlag = false;
      bool flag1 = this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.BothSides || this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.Left;
      bool flag2 = this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.BothSides || this.Properties.ExtendHeaderSide == PortalExtendHeaderSide.Right;
      switch (this.Properties.ExtendHeader)
      {
        case PortalExtendHeader.ExtendBy:
          if (flag1)
            left -= this.Properties.HeaderExtensionLeft;
          if (flag2)
          {
            right += this.Properties.HeaderExtensionRight;
            break;
          }
          break;
        // Panel sides extend by king stud width times plies (1.5 × 2 moves left by 3). Beam-pocket
        // sides use the king stud plies and material on the pocket's outer side, which depends on
        // wall orientation.
        case PortalExtendHeader.UntilStudOrPost:
          if (flag1)
          {
            if (this.Properties.LeftProperties is PortalChildPanelProperties properties1 && properties1.KingStud.Place)
              left -= ((MaterialSelectionBase)properties1.KingStud.Selection).SelectedInstanceMaterial.ActualWidth * (float) properties1.KingStud.Plies;
            else if (this.Properties.LeftProperties is PortalChildBeamPocketProperties && this.InternalEntities[0] is BeamPocket internalEntity)
            {
              if (!this.ParentWall.StartsAtRightEnd)
                left -= (float) internalEntity.Properties.LeftKingStudPly * (float) ((MaterialSelectionBase) internalEntity.Properties.LeftKingStudMaterialSelector).SelectedInstanceMaterial.ActualWidth;
              else
                left -= (float) internalEntity.Properties.RightKingStudPly * (float) ((MaterialSelectionBase) internalEntity.Properties.RightKingStudMaterialSelector).SelectedInstanceMaterial.ActualWidth;
            }
          }
          if (flag2)
          {
            if (this.Properties.RightProperties is PortalChildPanelProperties properties1 && properties1.KingStud.Place)
            {
              right += ((MaterialSelectionBase)properties1.KingStud.Selection).SelectedInstanceMaterial.ActualWidth * (float) properties1.KingStud.Plies;
              break;
            }
            if (this.Properties.RightProperties is PortalChildBeamPocketProperties && this.InternalEntities[1] is BeamPocket internalEntity)
            {
              if (!this.ParentWall.StartsAtRightEnd)
              {
                right += (float) internalEntity.Properties.RightKingStudPly * (float) ((MaterialSelectionBase) internalEntity.Properties.RightKingStudMaterialSelector).SelectedInstanceMaterial.ActualWidth;
                break;
              }
              right += (float) internalEntity.Properties.LeftKingStudPly * (float) ((MaterialSelectionBase) internalEntity.Properties.LeftKingStudMaterialSelector).SelectedInstanceMaterial.ActualWidth;
              break;
            }
            break;
          }
          break;
        // Looks at every stud, post, multi-ply or king member in the parent wall, ignoring this
        // portal's own members, its pockets' members and junction members. It keeps the smallest
        // positive gap to the left and to the right. Example: left end 100 and a member ending at
        // 88 give a gap of 12, so left becomes 88.
        case PortalExtendHeader.UntilFramingOrWall:
        {
          float val1 = float.MaxValue;
          float val2 = float.MaxValue;
          bool flag3 = false;
          foreach (IWoodWallMember woodWallMember in EntityEnumerableUtilities.GetAllEntitiesOfType(this.Parent, typeof(IWoodWallMember), true))
          {
            if (woodWallMember.ParentComponent != this && (!(woodWallMember.ParentComponent is BeamPocket parentComponent) || parentComponent.Parent != this) && !(woodWallMember.ParentComponent is IJunction) && (woodWallMember.Type == MemberType.Stud || woodWallMember.Type == MemberType.Post || woodWallMember.Type == MemberType.MultiPly2X || woodWallMember.Type == MemberType.King))
            {
              if (!(woodWallMember.ParentComponent is OuterStudAssembly))
                flag3 = true;
              float num1 = left - woodWallMember.RightSegment.EndPoint.X;
              if ((double) num1 > 0.0 && (double) num1 < (double) val1)
                val1 = num1;
              float num2 = woodWallMember.LeftSegment.EndPoint.X - right;
              if ((double) num2 > 0.0 && (double) num2 < (double) val2)
                val2 = num2;
            }
          }
          // When every qualifying member belongs to an OuterStudAssembly, or none exists, that
          // side is not extended and LateFabricationFlag is set instead.
          if (flag1)
          {
            if (!flag3)
              this.lateFabricationFlag = true;
            else if (val1 < float.MaxValue)
              left -= val1;
          }
          if (flag2)
          {
            if (!flag3)
            {
              this.lateFabricationFlag = true;
              break;
            }
            if (val2 < float.MaxValue)
            {
              right += val2;
              break;
            }
            break;
          }
          break;
        }
        // Left end: start from the wall's local start, add the largest end X among non-portal
        // start components, and add the left support pocket's king stud width. Start studs are
        // used only when there is no support pocket and no start component. Example: start 0, end
        // X 3.5 and no support give left 3.5.
        case PortalExtendHeader.WholeWall:
          if (flag1)
          {
            float val1 = 0.0f;
            float val2 = 0.0f;
            foreach (IStartEndComponent allEntitiesOfType in EntityEnumerableUtilities.Filter<IStartEndComponent>(this.ParentWall.Entities, false))
            {
              if (!(allEntitiesOfType is IPortalComponent) && allEntitiesOfType.StartComponent && (allEntitiesOfType as IWoodWallComponent).Regions.EndMostX > val2)
                val2 = (allEntitiesOfType as IWoodWallComponent).Regions.EndMostX;
            }
            BeamPocket supportPocket = (BeamPocket) null;
            if (this.Properties.IsLeftSupported && this.InternalEntities.Count >= 4)
              supportPocket = this.InternalEntities[3] as BeamPocket;
            if (supportPocket != null)
            {
              int num = !this.ParentWall.StartsAtRightEnd ? supportPocket.Properties.LeftKingStudPly : supportPocket.Properties.RightKingStudPly;
              val1 = ((MaterialSelectionBase) supportPocket.Properties.LeftKingStudMaterialSelector).SelectedInstanceMaterial.ActualWidth * (float) num;
            }
            else if ((double) val2 == 0.0)
            {
              foreach (StartStuds startStuds in EntityEnumerableUtilities.Filter<StartStuds>(this.ParentWall.Entities, false))
              {
                if (startStuds.Regions.EndMostX > val2)
                  val2 = startStuds.Regions.EndMostX;
              }
            }
            left = this.ParentWall.LocalStartX + val1 + val2;
          }
          // Right end: start from the wall's local end and take the smallest start X among
          // non-portal end components. A right support pulls the end back by its king stud width.
          // Without a support, end studs are used only if no end component moved it.
          if (flag2)
          {
            right = this.ParentWall.LocalEndX;
            float num = this.ParentWall.LocalEndX;
            foreach (IStartEndComponent allEntitiesOfType in EntityEnumerableUtilities.Filter<IStartEndComponent>(this.ParentWall.Entities, false))
            {
              if (!(allEntitiesOfType is IPortalComponent) && allEntitiesOfType.EndComponent && (allEntitiesOfType as IWoodWallComponent).Regions.StartMostX < num)
                num = (allEntitiesOfType as IWoodWallComponent).Regions.StartMostX;
            }
            if (this.Properties.IsRightSupported)
            {
              BeamPocket beamPocket = (BeamPocket) null;
              // The right support is at position 3 when it is the only support and at position 4
              // when both exist.
              if (this.InternalEntities.Count == 4)
                beamPocket = this.InternalEntities[3] as BeamPocket;
              else if (this.InternalEntities.Count == 5)
                beamPocket = this.InternalEntities[4] as BeamPocket;
              if (beamPocket != null)
              {
                int num2 = !this.ParentWall.StartsAtRightEnd ? beamPocket.Properties.RightKingStudPly : beamPocket.Properties.LeftKingStudPly;
                right = num - ((MaterialSelectionBase) beamPocket.Properties.RightKingStudMaterialSelector).SelectedInstanceMaterial.ActualWidth * (float) num2;
                break;
              }
              break;
            }
            else
            {
              if ((double) num == (double) this.ParentWall.LocalEndX)
              {
                foreach (EndStuds endStuds in EntityEnumerableUtilities.Filter<EndStuds>(this.ParentWall.Entities, false))
                {
                  if (endStuds.Regions.StartMostX < num)
                    num = endStuds.Regions.StartMostX;
                }
              }
              right = num;
              break;
            }
          }
          else
            break;
      }
    }

    /// <summary>
    /// For beam-pocket sides the full width is the pocket width plus its king studs; other sides
    /// use the base calculation.
    /// </summary>
    public override float GetEntireCompWidth(PortalSide side)
    {
      if (side == PortalSide.Left && this.LeftMember is BeamPocket leftMember && this.Properties.LeftProperties is PortalChildBeamPocketProperties properties1)
        return this.GetBeamPocketEntireWidth(leftMember.Properties, properties1, leftMember.Properties.LeftKingStudMaterialSelector);
      if (side == PortalSide.Right && this.RightMember is BeamPocket rightMember && this.Properties.RightProperties is PortalChildBeamPocketProperties properties2)
        return this.GetBeamPocketEntireWidth(rightMember.Properties, properties2, rightMember.Properties.RightKingStudMaterialSelector);
      return base.GetEntireCompWidth(side);
    }

    private float GetBeamPocketEntireWidth(
      BeamPocketTemplate bpProps,
      PortalChildBeamPocketProperties childProps,
      NonDesignMaterialSelection kingStudMaterial)
    {
      // Example: auto tolerance with jack 1.5 × 2 plus king stud 1.5 × 1 gives 4.5.
      return this.GetBeamPocketCompWidth(bpProps, childProps.JackStudPlies) + ((MaterialSelectionBase)kingStudMaterial).SelectedInstanceMaterial.ActualWidth * (float) childProps.KingStudPlies;
    }

    /// <summary>
    /// Auto tolerance gives jack width times plies. Otherwise the width is one jack plus both
    /// margins, for example 1.5 + 0.5 + 0.5 = 2.5, and jackPlies is ignored.
    /// </summary>
    private float GetBeamPocketCompWidth(BeamPocketTemplate bpProps, int jackPlies)
    {
      float actualWidth = ((MaterialSelectionBase)bpProps.JackMaterialSelector).SelectedInstanceMaterial.ActualWidth;
      float pocketCompWidth;
      if (bpProps.AutoPocketTolerance)
        pocketCompWidth = actualWidth * (float) jackPlies;
      else
        pocketCompWidth = actualWidth + bpProps.MarginLeft + bpProps.MarginRight;
      return pocketCompWidth;
    }

    /// <summary>
    /// SerializeHelper restores the serialized fields; the two region caches stay null and are
    /// rebuilt when next read.
    /// </summary>
    private PortalWoodComponent(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataIn((object) this, info, context);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut((object) this, info, context);
    }

    public override bool GeometricTransform(ITransform transform)
    {
      return base.GeometricTransform(transform);
    }

    /// <summary>
    /// Cut succeeds without doing anything, while Elevate below refuses every distance.
    /// </summary>
    public override bool Cut()
    {
      return true;
    }

    public override IModify Copy()
    {
      return (IModify) new PortalWoodComponent(this);
    }

    public override bool Elevate(float distance)
    {
      return false;
    }

    /// <summary>
    /// Both label masks come from the parent wall's load-bearing and field-framed state, the same
    /// pair used for the plan portal mask.
    /// </summary>
    public override void SetHeaderLabelMask(ILabel label)
    {
      bool loadBearing = this.ParentWall.IsLoadBearing;
      bool fieldFramed = (this.ParentWall as IWoodWall).IsFieldFramed;
      label.Mask = DrawingMaskCache.PortalHeaderLabels(loadBearing, fieldFramed);
      label.DesignTagMask = DrawingMaskCache.PortalHeaderDesignTags(loadBearing, fieldFramed);
    }
  }
}
