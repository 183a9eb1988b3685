/*
 * Represents a wall opening component built from a ComponentTemplate held in its properties. The
 * template is placed at a stored reference-line location, and Fabricate turns template members
 * into shoulder, cripple and single-member entities. Headers and rough openings persist across
 * fabrication and are re-bound to template members by matching property IDs. The component's
 * extents come from its member and opening geometry; shifting, wall break and merge
 * redistribution, start/end detection, plan polygon and label placement all depend on them. An
 * elevation label and a lazily created bottom plate view label are kept in step and are yielded
 * ahead of the child entities by Entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledWall.Interface;
using LormeNix.ModeledWall.Utilities;
using LormeNix.Settings;
using Daldaren.Common.BusinessEntities;
using Daldaren.CustomComponentStacking;
using Daldaren.DisplayProperties;
using Daldaren.Entity.Utilities;
using Daldaren.EntityManager;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.LormeNixEntities;
using Daldaren.PersistenceUtilities;
using Daldaren.Properties;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using Region2DCollection = Daldaren.Woodwall.Utilities.Region2DCollection;

namespace Daldaren.Entity
{
	[Serializable]
	public partial class CustomComponent : WoodWallComponentEntity, IWallEntityLabel, IContainsMultipleLabels, IDistributableOnWoodWallBreak, IMorphComponentsToCrippleComponents, IStructural, IStartEndComponent, IContainRoughOpenings, ISerializable, ITogglePrimarySecondarySide, ISupportWallTypeChange, IModelDataProvider, INeedWallBoundaryValidation
	{
		/// <summary>
		/// Holds the template selection that Template reads. The constructors build it anew and the
		/// ComponentDisplayProperties setter replaces it wholesale.
		/// </summary>
		private ComponentProperties properties;

		/// <summary>
		/// Bottom plate view label. It stays null until BottomPlateViewLabel first copies it from
		/// the main label.
		/// </summary>
		private ILabel bottomPlateViewLabel;

		/// <summary>
		/// Position along the wall of the component's reference line. It is nullable, and
		/// DefinedLineLocation reads it as 0 while it is unset.
		/// </summary>
		private float? firstPlacementLocation;

		/// <summary>
		/// Not serialized, so it is false after loading; TemplateNeedsRedrawn exposes it.
		/// </summary>
		[NonSerialized]
		private bool templateNeedsUpdating;

		/// <summary>
		/// Set by the ComponentDisplayProperties setter when a different template is chosen; not
		/// serialized, so it reads false after loading.
		/// </summary>
		[NonSerialized]
		private bool templateChanged;

		/// <summary>
		/// The floor elevation label; GetLocation and GetLabelPositionConstraintSegment place it on
		/// the secondary side edge of the plan polygon.
		/// </summary>
		private ILabel label;

		/// <summary>
		/// Cache filled by FabricatedCrippleNailers. Fabricate sets it back to null so the next
		/// read rebuilds it from the new members.
		/// </summary>
		[NonSerialized]
		private Region2DCollection fabCrippleRegion;

		/// <summary>
		/// Records which wall side DefinedLineLocation was measured from. Fabricate mirrors the
		/// location and flips this flag when it disagrees with the wall's current viewing side.
		/// </summary>
		private bool firstPlacementLocationBaseOnPrimarySide = true;

		/// <summary>
		/// The as-cast yields null when the selected template is not a ComponentTemplate;
		/// SetTemplateOwner checks for that case.
		/// </summary>
		public ComponentTemplate Template => (properties.TemplateSelection.SelectedTemplate.ContainedTemplate as ComponentTemplate);

		internal string TemplateName => Template.Properties.TemplateName;

		/// <summary>
		/// Picks one of the plan polygon's two long edges: the 0–3 edge if it overlaps the wall's
		/// secondary line segment within tolerance, otherwise the 1–2 edge. It is null when
		/// CalcPlanPolygon returns null because there is no parent.
		/// </summary>
		private LineSeg SecondarySideLineSegment
		{
			get
			{
				LineSeg result = null;
				Polygon4 polygon = CalcPlanPolygon();
				if (polygon != null)
				{
					LineSeg lineSeg = new LineSeg(polygon[0], polygon[3]);
					LineSeg lineToCompare = new LineSeg(polygon[1], polygon[2]);
					if (lineSeg.Overlap(((CommonWall)parentWall).SecondaryLineSegment, Units.ToleranceDistance, out LineSeg _))
					{
						result = lineSeg;
						return result;
					}
					result = lineToCompare;
				}
				return result;
			}
		}

		/// <summary>
		/// Smallest X over all member entities and over rough openings that have build information.
		/// It stays float.MaxValue when there are none; for example, members starting at 10 and 12
		/// and an opening hole starting at 8 give 8.
		/// </summary>
		private float StartX
		{
			get
			{
				float num = float.MaxValue;
				foreach (WoodWallMember item in InternalEntities.Filter(filterForSave: false, typeof(WoodWallMember)))
				{
					num = Math.Min(num, item.SmallestX);
				}
				foreach (CustomComponentRoughOpening item2 in InternalEntities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
				{
					if (item2.TemplateBeingBuilt.HasBuildInformation)
					{
						Polygon4 polygon = item2.CalcAbsoluteOpeningHoleExtents(parentWall);
						num = Math.Min(num, polygon.Left());
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Largest X over members and built rough openings, the counterpart of StartX; it stays
		/// float.MinValue when there are none.
		/// </summary>
		private float EndX
		{
			get
			{
				float num = float.MinValue;
				foreach (WoodWallMember item in InternalEntities.Filter(filterForSave: false, typeof(WoodWallMember)))
				{
					num = Math.Max(num, item.GreatestX);
				}
				foreach (CustomComponentRoughOpening item2 in InternalEntities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
				{
					if (item2.TemplateBeingBuilt.HasBuildInformation)
					{
						Polygon4 polygon = item2.CalcAbsoluteOpeningHoleExtents(parentWall);
						num = Math.Max(num, polygon.Right());
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Created on first read by copying the main label with this as owner and registering it
		/// through EntityAdded. It is re-initialised as an elevation label whenever its sub view is
		/// not BottomPlateView and a wall is present. It stays null while there is no main label.
		/// </summary>
		private ILabel BottomPlateViewLabel
		{
			get
			{
				if (bottomPlateViewLabel == null && Label != null)
				{
					bottomPlateViewLabel = Label.CreateCopy(this);
					EntityAdded(bottomPlateViewLabel);
				}
				if (bottomPlateViewLabel != null && bottomPlateViewLabel.SubViewCreatedIn != SubViewType.BottomPlateView && parentWall != null)
				{
					((IWall)parentWall).InitElevationLabel(bottomPlateViewLabel, SubViewType.BottomPlateView);
				}
				return bottomPlateViewLabel;
			}
		}

		/// <summary>
		/// Returns 0 when no location has ever been set.
		/// </summary>
		public float DefinedLineLocation
		{
			get
			{
				return firstPlacementLocation.GetValueOrDefault();
			}
			set
			{
				firstPlacementLocation = value;
			}
		}

		public bool DefinedLocationBaseOnPrimarySide
		{
			get
			{
				return firstPlacementLocationBaseOnPrimarySide;
			}
			set
			{
				firstPlacementLocationBaseOnPrimarySide = value;
			}
		}

		public bool TemplateNeedsRedrawn => templateNeedsUpdating;

		public bool TemplateChanged
		{
			get
			{
				return templateChanged;
			}
			set
			{
				templateChanged = value;
			}
		}

		/// <summary>
		/// Fostered members are taken back only on a false-to-true transition; after that the base
		/// flag is stored.
		/// </summary>
		public override bool UserModified
		{
			get
			{
				return base.UserModified;
			}
			set
			{
				if (value && value != UserModified)
				{
					AssumeOringinalParentComponentOfFosteredMembers();
				}
				base.UserModified = value;
			}
		}

		/// <summary>
		/// Links the template back to this component. Called from both constructors and from
		/// OnDeserialization, because the deserialization constructor does not call it.
		/// </summary>
		private void SetTemplateOwner()
		{
			if (Template != null)
			{
				Template.ContainingComponentEntity = this;
			}
		}

		/// <summary>
		/// Order: the properties are built first, then the template owner is set, then the
		/// properties are applied to the template, and the placement location and side are recorded
		/// last.
		/// </summary>
		public CustomComponent(Region2DCollection regions, ComponentProperties propsToUse, float refLineLocation, bool viewingFromPrimarySide)
			: base(regions)
		{
			properties = new ComponentProperties(propsToUse);
			SetTemplateOwner();
			properties.ApplyPropertiesToTemplate();
			firstPlacementLocation = refLineLocation;
			firstPlacementLocationBaseOnPrimarySide = viewingFromPrimarySide;
		}

		/// <summary>
		/// The labels are recreated with this copy as owner. UpdateComponentProperties then binds
		/// the copied headers and openings to this copy's template members.
		/// </summary>
		public CustomComponent(CustomComponent componentToCopy)
			: base(componentToCopy)
		{
			properties = new ComponentProperties(componentToCopy.properties);
			SetTemplateOwner();
			firstPlacementLocation = componentToCopy.firstPlacementLocation;
			firstPlacementLocationBaseOnPrimarySide = componentToCopy.firstPlacementLocationBaseOnPrimarySide;
			if (componentToCopy.Label != null)
			{
				Label = componentToCopy.Label.CreateCopy(this);
			}
			if (componentToCopy.bottomPlateViewLabel != null)
			{
				bottomPlateViewLabel = componentToCopy.bottomPlateViewLabel.CreateCopy(this);
			}
			UpdateComponentProperties();
		}

		/// <summary>
		/// For each template rough-opening or header member, the first component entity of the
		/// matching kind with the same properties ID is bound to it, and the search stops at that
		/// match. Entities with no matching ID keep their previous TemplateBeingBuilt. All headers
		/// and openings are then flagged as geometry changes.
		/// </summary>
		private void UpdateComponentProperties()
		{
			foreach (ComponentTemplateRoughOpeningMember item in Template.InternalEntities.Filter(filterForSave: false, typeof(ComponentTemplateRoughOpeningMember)))
			{
				foreach (CustomComponentRoughOpening item2 in InternalEntities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
				{
					if (item.ComponentProperties.ID == item2.Properties.ID)
					{
						item2.TemplateBeingBuilt = item;
						item2.UpdateLabelText();
						break;
					}
				}
			}
			foreach (ComponentTemplateHeaderMember item3 in Template.InternalEntities.Filter(filterForSave: false, typeof(ComponentTemplateHeaderMember)))
			{
				foreach (CustomComponentHeader item4 in InternalEntities.Filter(filterForSave: false, typeof(CustomComponentHeader)))
				{
					if (item3.ComponentProperties.ID == item4.Properties.ID)
					{
						item4.TemplateBeingBuilt = item3;
						break;
					}
				}
			}
			foreach (IEntity item5 in InternalEntities.Filter(filterForSave: false, typeof(CustomComponentHeader), typeof(CustomComponentRoughOpening)))
			{
				EntityChanged(item5, EntityChangeType.Geometry);
			}
		}

		public override string EntityName => Template.EntityName;

		/// <summary>
		/// Base regions extended with every rough opening's blob polygons.
		/// </summary>
		public override Region2DCollection UserModifiedRegions
		{
			get
			{
				Region2DCollection region2DCollection = base.UserModifiedRegions;
				foreach (IEntity item in Entities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
				{
					foreach (PolygonN blobPoly in ((CustomComponentRoughOpening)item).BlobPolys)
					{
						region2DCollection.Add(new Region2DCollection(blobPoly));
					}
				}
				return region2DCollection;
			}
		}

		/// <summary>
		/// User-modified components use the base extents. Otherwise StartX and EndX are used, which
		/// give MaxValue and MinValue when there are no members or built openings.
		/// </summary>
		public override void Extents(out float start, out float end)
		{
			if (UserModified)
			{
				base.Extents(out start, out end);
				return;
			}
			start = StartX;
			end = EndX;
		}

		/// <summary>
		/// Only openings with build information count. For example, holes spanning 20–50 and 40–80
		/// give start 20 and end 80. When none count, both outputs are 0 rather than the sentinels.
		/// </summary>
		public void GetOpeningHoleExtents(out float start, out float end)
		{
			start = float.MaxValue;
			end = float.MinValue;
			foreach (CustomComponentRoughOpening item in InternalEntities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
			{
				if (item.TemplateBeingBuilt.HasBuildInformation)
				{
					Polygon4 polygon = item.CalcAbsoluteOpeningHoleExtents(parentWall);
					start = Math.Min(start, polygon.Left());
					end = Math.Max(end, polygon.Right());
				}
			}
			if (start == float.MaxValue)
			{
				start = (end = 0f);
			}
		}

		public override int SortValue => 500;

		public override bool CanBeBroken => false;

		public override bool CanBeAutoBroken => false;

		public override WoodWallComponent ComponentTypeName => WoodWallComponent.Opening;

		public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
		{
		}

		/// <summary>
		/// Fostered members are stripped from the copy. The loop walks backwards so that removals
		/// do not shift entries it has yet to visit.
		/// </summary>
		public override IEntity CreateCopy()
		{
			CustomComponent customComponent = new CustomComponent(this);
			for (int num = customComponent.InternalEntities.Count - 1; num >= 0; num--)
			{
				if (customComponent.InternalEntities[num] is FosteredWoodWallMember fosteredWoodWallMember)
				{
					fosteredWoodWallMember.RemoveFromParentContainer();
				}
			}
			return customComponent;
		}

		public override DisplayPropertiesBase ComponentDisplayProperties
		{
			get
			{
				// The setback flag is on when the component is user-modified or its parent wall is
				// locked.
				int onSetBack;
				if (!UserModified && (ParentWall == null || !((ISimpleWall)ParentWall).IsLocked))
				{
					onSetBack = 0;
				}
				else
				{
					onSetBack = 1;
				}
				bool getOnSetBack = onSetBack != 0;
				return new DisplayComponentProperties(properties, flipped: false, ((IElevationViewCommonWall)parentWall).StartsAtRightEnd, LibraryManager.CreateLibrarySettingsAccessor(ContainingJob), base.FacilityAccessor, getOnSetBack);
			}
			set
			{
				// The old template name is captured before the properties are replaced. Only a
				// name change triggers the parent fixup, the default material reset and the
				// templateChanged flag. Otherwise headers and openings are only re-bound by ID.
				string templateName = properties.TemplateName;
				properties = new ComponentProperties(value.GetBaseProperties() as ComponentProperties);
				if (templateName != properties.TemplateName)
				{
					Template.FixupParentFieldsForEntitiesInCollection(Template);
					SetDefaultMaterials();
					templateChanged = true;
				}
				else
				{
					UpdateComponentProperties();
				}
			}
		}

		/// <summary>
		/// Shifts with no wall bounds, so the snap-to-end branch of the overload can only trigger
		/// on an overflow.
		/// </summary>
		public override void Shift(float distance)
		{
			Shift(distance, float.MinValue, float.MaxValue);
		}

		/// <summary>
		/// Computes the shifted extents first. For example, extents 10–40 shifted by −15 against a
		/// wall 0–100 land at 25–25+... wait, 25 for the end, well inside, so the placement
		/// location moves by −15, or by +15 when the wall starts at its right end. Shifted by −45,
		/// the new end is −5, which is before wallStart, so the component is snapped to the start
		/// end. A new end or start within a sixteenth inch minus tolerance of the bound also snaps.
		/// Both branches return true.
		/// </summary>
		public override bool Shift(float distance, float wallStart, float wallEnd)
		{
			bool result = false;
			Extents(out float start, out float end);
			float num = start + distance;
			float num2 = end + distance;
			if (num2 < wallStart || Math.Abs(num2 - wallStart) < Units.TolSixteenthInchToInternal - Units.ToleranceDistance || num > wallEnd || Math.Abs(num - wallEnd) < Units.TolSixteenthInchToInternal - Units.ToleranceDistance)
			{
				// Start is chosen only when the shifted start falls before wallStart; every other
				// out-of-range case snaps to the End.
				WallInputEnd wallInputEnd = ((!(num < wallStart)) ? WallInputEnd.End : WallInputEnd.Start);
				UpdateLocationToEndOfWall(wallInputEnd, wallStart, wallEnd);
				result = true;
			}
			else
			{
				// Elevation X and placement location run in opposite directions on walls that
				// start at the right end, so the distance is negated there.
				float num3 = (((IElevationViewCommonWall)parentWall).StartsAtRightEnd ? (0f - distance) : distance);
				firstPlacementLocation = DefinedLineLocation + num3;
				EntityChanged(Template, EntityChangeType.MoveResize);
				EntityChanged(this);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// A production scheme on the component's own properties overrides the wall's scheme. The
		/// result is None when neither scheme is set.
		/// </summary>
		public WallMemberProductionStyle GetWallMemberProductionStyle(MemberType memberType)
		{
			WallMemberProductionStyle result = WallMemberProductionStyle.None;
			WallMemberProductionScheme memberProductionScheme = ParentWall.MemberProductionScheme;
			if (properties.MemberProductionScheme != null)
			{
				memberProductionScheme = properties.MemberProductionScheme;
			}
			if (memberProductionScheme != null)
			{
				result = memberProductionScheme.GetWallMemberProductionStyle(memberType);
			}
			return result;
		}

		public override void Fabricate()
		{
			// When the wall's viewing side no longer matches the side the location was measured
			// from, the location is mirrored and the side flag flipped. This keeps the later steps
			// in the current view's coordinates.
			if (!ParentWall.WallProperties.ViewFromSecondarySide != DefinedLocationBaseOnPrimarySide)
			{
				DefinedLineLocation = ((ISimpleWall)ParentWall).MirrorElevation(DefinedLineLocation);
				DefinedLocationBaseOnPrimarySide = !DefinedLocationBaseOnPrimarySide;
			}
			// The template members and previous regions are reset, and the template is placed at
			// the location before any member is generated from it.
			Template.ResetMembers();
			fabCrippleRegion = null;
			_regions.Clear();
			Template.SetDefinedLineLocation(DefinedLineLocation);
			if (!UserModified)
			{
				// Generated members are discarded, but headers and rough openings survive, since
				// they are bound to template members by ID. The loop walks backwards because it
				// removes by index.
				for (int num = InternalEntities.Count - 1; num >= 0; num--)
				{
					IEntity item = InternalEntities[num];
					if (!(item is CustomComponentHeader) && !(item is CustomComponentRoughOpening))
					{
						InternalEntities.RemoveAt(num);
					}
				}
				// Shoulders, cripples and single members are rebuilt one per matching template
				// member.
				foreach (IEntity item2 in Template.Entities.Filter(filterForSave: false, typeof(ComponentTemplateShoulderMember)))
				{
					CustomComponentShoulder customComponentEntity = new CustomComponentShoulder((ComponentTemplateShoulderMember)item2);
					AddEntity(customComponentEntity);
				}
				foreach (IEntity item3 in Template.Entities.Filter(filterForSave: false, typeof(ComponentTemplateCrippleMember)))
				{
					CustomComponentCripple customComponentEntity2 = new CustomComponentCripple((ComponentTemplateCrippleMember)item3);
					AddEntity(customComponentEntity2);
				}
				foreach (IEntity item4 in Template.Entities.Filter(filterForSave: false, typeof(ComponentTemplateSingleMember)))
				{
					CustomComponentSingleMember customComponentEntity3 = new CustomComponentSingleMember((ComponentTemplateSingleMember)item4);
					AddEntity(customComponentEntity3);
				}
				// Template members are simulated against the wall before the blobs fabricate. Any
				// blob whose FabricateMembers returns false for the component's wall side is
				// removed, again walking backwards.
				Template.FabricateSimulatorMembers(parentWall);
				for (int num2 = InternalEntities.Count - 1; num2 >= 0; num2--)
				{
					if (InternalEntities[num2] is ICustomComponentElevationBlob customComponentElevationBlob && !customComponentElevationBlob.FabricateMembers(properties.WallSide == CommonWallProperties.WallSide.Primary))
					{
						RemoveEntity(customComponentElevationBlob);
					}
				}
			}
			// This simulation also runs for user-modified components, whose members were left in
			// place. _regions is then refilled from every blob's used regions.
			Template.FabricateSimulatorMembers(parentWall);
			foreach (IEntity item5 in Entities.Filter(filterForSave: false, typeof(ICustomComponentElevationBlob)))
			{
				_regions.Add(((ICustomComponentElevationBlob)item5).UsedRegions);
			}
		}

		protected override void GetComponentDrawingPrimitives(ref GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
		{
			// Nothing is drawn until the component belongs to a wall.
			if (parentWall == null)
			{
				return;
			}
			// Panel stacking mode draws only openings and takes precedence over the view-type
			// switch.
			if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
			{
				GetStackingModeDrawingBuffer(gp, viewType, args);
				return;
			}
			switch (viewType)
			{
			case ViewType.FloorElevation:
				base.GetComponentDrawingPrimitives(ref gp, viewType, args);
				{
					// The group mask is widened to cover every primitive the base produced, so the
					// group is visible whenever any of its parts is.
					foreach (Primitive primitive in gp.Primitives)
					{
						gp.Mask |= primitive.Mask;
					}
					break;
				}
			// Wall elevation draws nothing through this component.
			case ViewType.WallElevation:
				break;
			default:
				base.GetComponentDrawingPrimitives(ref gp, viewType, args);
				break;
			}
		}

		/// <summary>
		/// Appends each rough opening's drawing buffer, skipping empty ones.
		/// </summary>
		private void GetOpeningDrawingPrimitives(GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
		{
			foreach (CustomComponentRoughOpening item in InternalEntities.Filter<CustomComponentRoughOpening>(false))
			{
				DrawingBuffer drawingBuffer = item.GetDrawingBuffer(viewType, args);
				if (drawingBuffer.Count > 0)
				{
					gp.Primitives.AddRange(drawingBuffer);
				}
			}
		}

		/// <summary>
		/// Openings are added only for floor elevation and bottom plate view. In other views the
		/// group stays empty apart from its hints and a mask taken from no primitives.
		/// </summary>
		private void GetStackingModeDrawingBuffer(GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args)
		{
			gp.DrawOrderHint = Primitive.DrawingOrderHint.CustomComponent;
			gp.VisibleWhenTiny = true;
			if (viewType == ViewType.FloorElevation || viewType == ViewType.BottomPlateView)
			{
				GetOpeningDrawingPrimitives(gp, viewType, args);
			}
			gp.SetMaskFromPrimitives();
		}

		public override Type LabelSettingsType => typeof(DisplayComponentLabelSettings);

		/// <summary>
		/// Opening polygons are examined only when the buffered hit is closer than the best
		/// distance so far. The returned distance is that hit, possibly reduced.
		/// </summary>
		public override float HitTest(ref HitTestDetail detail)
		{
			float closestDistance = detail.ClosestDistance;
			float num = HitTestLastDrawnPrimitiveBuffer(ref detail);
			if (num < closestDistance)
			{
				List<PolygonN> list = new List<PolygonN>();
				foreach (CustomComponentRoughOpening entity in Entities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
				{
					list.Add(new PolygonN(entity.CalcOpeningPlanPolygon(parentWall)));
				}
				foreach (PolygonN item in list)
				{
					// In floor elevation, when opening marks and labels are requested and the pick
					// point lies inside the opening, both distances are cut by a sixty-fourth
					// inch. This ranks the hit ahead of one at the same distance.
					if (detail.ViewType == ViewType.FloorElevation && (detail.RequestedTypeMask & Types.MaskDetail(FamilyType.MarkAndLabel, WallOpeningLineID.Opening)) != Mask.kMaskNone && item.IsPointInside(detail.RequestedSelectionPoint))
					{
						detail.ClosestDistance -= Units.TolSixtyFourthInchToInternal;
						num -= Units.TolSixtyFourthInchToInternal;
					}
					if (item != null)
					{
						// ClosestEnd is Start when the pick point is nearer the polygon's first
						// vertex than its second, and End otherwise.
						if (item[0].DistanceSq(detail.RequestedSelectionPoint) < item[1].DistanceSq(detail.RequestedSelectionPoint))
						{
							detail.ClosestEnd = HitTestDetail.End.Start;
						}
						else
						{
							detail.ClosestEnd = HitTestDetail.End.End;
						}
						detail.SetUpClosestSegment(this, detail.ClosestTypeMask, new PolygonN(item));
					}
				}
			}
			return num;
		}

		protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
		{
			return DrawingMaskCache.OpeningMembers(loadBearing, fieldFramed);
		}

		public void ApplyDefaultProperties()
		{
			SetDefaultMaterials();
		}

		/// <summary>
		/// Switching sides is the same mirror operation as a mirroring geometric transform.
		/// </summary>
		public void TogglePrimarySecondarySide()
		{
			MirrorCustomComponent();
		}

		/// <summary>
		/// The bottom plate view label is moved only when a main label also exists; each moved
		/// label gets its own mask and a geometry change on the parent.
		/// </summary>
		public void UpdateLabel()
		{
			if (label != null)
			{
				label.MoveLocation();
				label.Mask = ((IWall)parentWall).OpeningLabelSwitchMask;
				Parent.EntityChanged(Label, EntityChangeType.Geometry);
				if (bottomPlateViewLabel != null)
				{
					bottomPlateViewLabel.MoveLocation();
					bottomPlateViewLabel.Mask = DrawingMaskCache.BottomPlateViewLabels;
					Parent.EntityChanged(bottomPlateViewLabel, EntityChangeType.Geometry);
				}
			}
		}

		public void UpdateLabelText()
		{
			if (label != null)
			{
				UpdateLabelText(label);
			}
			if (bottomPlateViewLabel != null)
			{
				UpdateLabelText(bottomPlateViewLabel);
			}
		}

		/// <summary>
		/// The text follows the template name unless the user has edited the label. A change is
		/// raised only when the text actually differs.
		/// </summary>
		private void UpdateLabelText(ILabel labelToUpdate)
		{
			if (labelToUpdate != null && !labelToUpdate.EditedByUser && labelToUpdate.Text != Template.Properties.TemplateName)
			{
				labelToUpdate.Text = Template.Properties.TemplateName;
				EntityChanged(labelToUpdate, EntityChangeType.Geometry);
			}
		}

		/// <summary>
		/// Stacking input is offered only on a stackable wall and only when at least one rough
		/// opening is present.
		/// </summary>
		public override InputMode SupportedInputModes
		{
			get
			{
				bool flag = InternalEntities.Filter<CustomComponentRoughOpening>(false).Any();
				if (parentWall != null && ((IStackable)parentWall).IsStackable && flag)
				{
					return InputMode.Standard | StructureInputMode.Panel_Stacking;
				}
				return InputMode.Standard;
			}
		}

		/// <summary>
		/// Returns null for labels that are not this component's. Floor elevation labels use the
		/// wall's parallel positioning for the primary side when the parent is a CommonWall. Bottom
		/// plate labels are centred both ways.
		/// </summary>
		public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
		{
			if (IsMyLabel(labelArg))
			{
				ViewType outView;
				FPoint location = GetLocation(labelArg, out outView);
				switch (outView)
				{
				case ViewType.FloorElevation:
				{
					if (parentWall is CommonWall commonWall && location != null)
					{
						return commonWall.SetLabelParallelPositionProperties(CommonWallProperties.WallSide.Primary, location, labelArg);
					}
					return new LocationLabel(new FPoint(location.X, location.Y));
				}
				case ViewType.BottomPlateView:
					return new LocationLabel(new FPoint(location.X, location.Y))
					{
						HJust = LabelProperties.HJustification.Center,
						VJust = LabelProperties.VJustification.Center
					};
				}
			}
			return null;
		}

		/// <summary>
		/// The main floor label is held to the secondary side edge. The bottom plate label slides
		/// along a horizontal segment at its anchor Y from StartX to EndX, mirrored on walls that
		/// start at the right end. Any other label is unconstrained.
		/// </summary>
		public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
		{
			if (label.ViewTypeCreatedIn == ViewType.FloorElevation && label == this.label)
			{
				return SecondarySideLineSegment;
			}
			if (label.ViewTypeCreatedIn == ViewType.BottomPlateView && label.SubViewCreatedIn == SubViewType.BottomPlateView)
			{
				LineSeg lineSeg = new LineSeg(StartX, label.Anchor.Y, EndX, label.Anchor.Y);
				if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
				{
					lineSeg = ((IElevationViewCommonWall)ParentWall).MirrorElevation(lineSeg);
				}
				return lineSeg;
			}
			return null;
		}

		/// <summary>
		/// Passes no forced initialisation, so checking ownership never creates the bottom plate
		/// view label.
		/// </summary>
		public bool IsMyLabel(ILabel labelArg)
		{
			return GetLabelsForView(ViewType.AllViews, forceInitalization: false).Contains(labelArg);
		}

		public ILabel Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}

		/// <summary>
		/// The main label is centred on the midpoint of the secondary side edge. The bottom plate
		/// label's X is the midpoint of the extents, for example 10 and 50 give 30, and the wall
		/// supplies the final position. Any other label gets an empty point with view None.
		/// </summary>
		private FPoint GetLocation(ILabel labelToGetFor, out ViewType viewBelongsIn)
		{
			viewBelongsIn = ViewType.None;
			if (labelToGetFor == Label)
			{
				viewBelongsIn = ViewType.FloorElevation;
				label.HJust = LabelProperties.HJustification.Center;
				return GetLabelOrigin();
			}
			if (labelToGetFor == bottomPlateViewLabel)
			{
				viewBelongsIn = ViewType.BottomPlateView;
				PointF location = new PointF(0f, 0f);
				location.X = (StartX + EndX) / 2f;
				return ParentWall.SetElevationLabelPosition(labelToGetFor, location).Location;
			}
			return new FPoint();
		}

		public string GetLabelTemplateForView(ViewType view, string labelTemplate)
		{
			return string.Empty;
		}

		/// <summary>
		/// The public overload forces creation of the bottom plate view label, and for AllViews it
		/// first ensures label visibility.
		/// </summary>
		public IList<ILabel> GetLabelsForView(ViewType view)
		{
			if (view == ViewType.AllViews)
			{
				EnsureLabelsVisibility();
			}
			return GetLabelsForView(view, forceInitalization: true);
		}

		public void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
		{
			// Changes are raised on the parent wall separately for each label, and only when that
			// label's text or lock flag actually changed.
			if (oldLabel == label || bottomPlateViewLabel == oldLabel)
			{
				bool flag = false;
				// The main label and the bottom plate label both take the new text and lock flag,
				// whichever of them was edited. The bottom plate label is skipped when it has not
				// been created.
				if (label.Text != newLabelProperties.Text)
				{
					label.Text = newLabelProperties.Text;
					flag = true;
				}
				if (label.LockedFlag != newLabelProperties.LockedFlag)
				{
					label.LockedFlag = newLabelProperties.LockedFlag;
					flag = true;
				}
				if (flag)
				{
					parentWall.EntityChanged(label, EntityChangeType.Geometry);
				}
				flag = false;
				if (bottomPlateViewLabel == null)
				{
					return;
				}
				if (bottomPlateViewLabel.Text != newLabelProperties.Text)
				{
					bottomPlateViewLabel.Text = newLabelProperties.Text;
					flag = true;
				}
				if (bottomPlateViewLabel.LockedFlag != newLabelProperties.LockedFlag)
				{
					bottomPlateViewLabel.LockedFlag = newLabelProperties.LockedFlag;
					flag = true;
				}
				if (flag)
				{
					parentWall.EntityChanged(bottomPlateViewLabel, EntityChangeType.Geometry);
				}
			}
		}

		public Type LabelSettingsTypeForLabel(ILabel label)
		{
			return LabelSettingsType;
		}

		public bool LabelsTextCanDiffer => true;

		/// <summary>
		/// Only the bottom plate view is prepared. Reading BottomPlateViewLabel creates the label
		/// if needed. Then each opening's bottom plate label is raised according to how many
		/// openings stack below it. Openings of the other custom components on the same wall are
		/// counted too.
		/// </summary>
		public void PrepareLabelsForView(ViewType view)
		{
			if ((view & ViewType.BottomPlateView) == ViewType.BottomPlateView)
			{
				ParentWall.PrepareElevationLabels(BottomPlateViewLabel);
				foreach (CustomComponentRoughOpening item in Entities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
				{
					ParentWall.PrepareElevationLabels(item.BottomPlateViewLabel);
					ParentWall.PrepareElevationLabels(item.ElevationLabel);
				}
				EntityCollection allEntitiesOfType = InternalEntities.GetAllEntitiesOfType(typeof(CustomComponentRoughOpening), filterForSave: false);
				foreach (CustomComponent item2 in parentWall.Entities.Filter(filterForSave: false, typeof(CustomComponent)))
				{
					if (item2 != this)
					{
						foreach (CustomComponentRoughOpening item3 in item2.Entities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
						{
							allEntitiesOfType.Add(item3);
						}
					}
				}
				foreach (CustomComponentRoughOpening item4 in Entities.Filter(filterForSave: false, typeof(CustomComponentRoughOpening)))
				{
					ILabel bottomPlateViewLabel = item4.BottomPlateViewLabel;
					if (bottomPlateViewLabel != null)
					{
						int numberOpeningsBelow = GetNumberOpeningsBelow(item4, allEntitiesOfType);
						AdjustBottomPlateOpeningLabels(bottomPlateViewLabel, numberOpeningsBelow);
					}
				}
			}
		}

		/// <summary>
		/// Pinned labels keep their position; every other label is moved back to its default
		/// location.
		/// </summary>
		public void ResetLabelPositions(ViewType view)
		{
			foreach (ILabel item in GetLabelsForView(view))
			{
				if (!item.IsPinned)
				{
					item.MoveLocation();
					EntityChanged(item, EntityChangeType.Geometry);
				}
			}
		}

		public bool IsDynamicallyLabelled(Type labelSettingsType)
		{
			return false;
		}

		/// <summary>
		/// The label's parent is told of its removal before the children are cleared and the
		/// component leaves its container.
		/// </summary>
		public bool Delete()
		{
			if (label != null && label.Parent != null)
			{
				label.Parent.EntityRemoved(label);
			}
			Clear();
			return RemoveFromParentContainer();
		}

		/// <summary>
		/// Finds the member span and compares it with the source wall's length minus tolerance. For
		/// example, with a source length of 120 and members spanning 130–160, both ends lie past
		/// the break. The component is then cloned into the destination, offset back by that length
		/// or by 0 on right-start walls, and this one is queued for deletion. Otherwise only
		/// right-start walls adjust the location, by the destination's length. The method returns
		/// true in all cases.
		/// </summary>
		public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
		{
			float num = float.MaxValue;
			foreach (WoodWallMember item in Entities.Filter(filterForSave: false, typeof(WoodWallMember)))
			{
				num = Math.Min(num, item.SmallestX);
			}
			float num2 = num;
			float num3 = float.MinValue;
			foreach (WoodWallMember item2 in Entities.Filter(filterForSave: false, typeof(WoodWallMember)))
			{
				num3 = Math.Max(num3, item2.GreatestX);
			}
			float num4 = num3;
			float num5 = ((IWall)source).RefSegment.Length() - Units.ToleranceDistance;
			if (num2 > num5 && num4 > num5)
			{
				if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
				{
					num5 = 0f;
				}
				CustomComponent customComponent = CreateCloneForDifferentParent(destination, 0f - num5, reversed: false);
				((IEntityContainer)destination).AddEntity(customComponent);
				breakData.EntitiesToDelete.Add(this);
			}
			else if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
			{
				DefinedLineLocation -= ((IWall)destination).RefSegment.Length();
			}
			return true;
		}

		/// <summary>
		/// Left-start walls apply the merge offset to the clone. Right-start walls instead add the
		/// absolute change in reference length when merging into itself, or the old reference
		/// length otherwise. The clone is added and this component deleted; the method returns
		/// true.
		/// </summary>
		public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
		{
			float referenceLocationOffsetAdjustment = (((IElevationViewCommonWall)parentWall).StartsAtRightEnd ? 0f : mergeData.offsetAdjustment);
			CustomComponent customComponent = CreateCloneForDifferentParent(destination, referenceLocationOffsetAdjustment, reversed);
			if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
			{
				if (source == destination)
				{
					customComponent.DefinedLineLocation += Math.Abs(mergeData.newRefSeg.Length() - mergeData.oldRefSeg.Length());
				}
				else
				{
					customComponent.DefinedLineLocation += mergeData.oldRefSeg.Length();
				}
			}
			((IEntityContainer)destination).AddEntity(customComponent);
			Delete();
			return true;
		}

		/// <summary>
		/// The whole component region counts as unavailable to cripple morphing.
		/// </summary>
		Region2DCollection IMorphComponentsToCrippleComponents.UnavailableRegions => Regions;

		/// <summary>
		/// Returns float.MinValue when no header overlaps the span.
		/// </summary>
		float IMorphComponentsToCrippleComponents.GetHeaderTop(float xStart, float xEnd)
		{
			FindIntersectingHeader(xStart, xEnd, highestHeader: true, out var intersectingPoint);
			return intersectingPoint;
		}

		/// <summary>
		/// Returns float.MaxValue when no header overlaps the span.
		/// </summary>
		float IMorphComponentsToCrippleComponents.GetHeaderBottom(float xStart, float xEnd)
		{
			FindIntersectingHeader(xStart, xEnd, highestHeader: false, out var intersectingPoint);
			return intersectingPoint;
		}

		/// <summary>
		/// Clips the interfering regions to the Y band of the top cripple regions. It then removes
		/// each top cripple member whose left or right edge lies strictly inside the interfering X
		/// span, allowing for tolerance. It returns an empty collection when either input is empty.
		/// </summary>
		public Region2DCollection SetUpForTopCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX)
		{
			Region2DCollection region2DCollection = new Region2DCollection(currentInterferingCompRegions);
			if (region2DCollection.Count > 0 && TopCrippleRegions != null && TopCrippleRegions.Count > 0)
			{
				float bottomMostY = TopCrippleRegions.BottomMostY;
				region2DCollection = region2DCollection.GetEverythingAbove(bottomMostY);
				float topMostY = TopCrippleRegions.TopMostY;
				region2DCollection = region2DCollection.GetEverythingBelow(topMostY);
				for (int i = 0; i < InternalEntities.Count; i++)
				{
					if (!(InternalEntities[i] is WoodWallMember woodWallMember) || woodWallMember.Type != MemberType.TopCripple)
					{
						continue;
					}
					LineEq leftLine = woodWallMember.LeftLine;
					LineEq rightLine = woodWallMember.RightLine;
					// For the line A·x + B·y + C = 0, −C/A is its X at y = 0, which is the
					// constant X of a vertical edge; for example A = 1, C = −30 gives 30.
					float num = (0f - leftLine.C) / leftLine.A;
					float num2 = (0f - rightLine.C) / rightLine.A;
					if ((num > interferingCompLeftX + Units.ToleranceDistance && num < interferingCompRightX - Units.ToleranceDistance) || (num2 > interferingCompLeftX + Units.ToleranceDistance && num2 < interferingCompRightX - Units.ToleranceDistance))
					{
						// Decrementing i keeps the loop on the entry that moves into the removed
						// member's slot.
						RemoveEntity(woodWallMember);
						i--;
					}
				}
			}
			else
			{
				region2DCollection.Clear();
			}
			return region2DCollection;
		}

		/// <summary>
		/// Same clipping and removal as the top cripple setup, using bottom cripple regions and
		/// members.
		/// </summary>
		public Region2DCollection SetUpForBottomCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX)
		{
			Region2DCollection region2DCollection = new Region2DCollection(currentInterferingCompRegions);
			if (region2DCollection.Count > 0 && BottomCrippleRegions != null && BottomCrippleRegions.Count > 0)
			{
				float bottomMostY = BottomCrippleRegions.BottomMostY;
				region2DCollection = region2DCollection.GetEverythingAbove(bottomMostY);
				float topMostY = BottomCrippleRegions.TopMostY;
				region2DCollection = region2DCollection.GetEverythingBelow(topMostY);
				for (int i = 0; i < InternalEntities.Count; i++)
				{
					if (!(InternalEntities[i] is WoodWallMember woodWallMember) || woodWallMember.Type != MemberType.BottomCripple)
					{
						continue;
					}
					LineEq leftLine = woodWallMember.LeftLine;
					LineEq rightLine = woodWallMember.RightLine;
					float num = (0f - leftLine.C) / leftLine.A;
					float num2 = (0f - rightLine.C) / rightLine.A;
					if ((num > interferingCompLeftX + Units.ToleranceDistance && num < interferingCompRightX - Units.ToleranceDistance) || (num2 > interferingCompLeftX + Units.ToleranceDistance && num2 < interferingCompRightX - Units.ToleranceDistance))
					{
						RemoveEntity(woodWallMember);
						i--;
					}
				}
			}
			else
			{
				region2DCollection.Clear();
			}
			return region2DCollection;
		}

		/// <summary>
		/// The non-All variants skip cripples laid out with studs; the All variants include them.
		/// </summary>
		public Region2DCollection TopCrippleRegions => GetTypedCrippleRegion(CrippleType.TopCripple);

		public Region2DCollection AllTopCrippleRegions => GetTypedCrippleRegion(CrippleType.TopCripple, getAllRegions: true);

		public Region2DCollection BottomCrippleRegions => GetTypedCrippleRegion(CrippleType.BottomCripple);

		public Region2DCollection AllBottomCrippleRegions => GetTypedCrippleRegion(CrippleType.BottomCripple, getAllRegions: true);

		public Region2DCollection FillerCrippleRegions => GetTypedCrippleRegion(CrippleType.FillerCripple);

		public Region2DCollection AllFillerCrippleRegions => GetTypedCrippleRegion(CrippleType.FillerCripple, getAllRegions: true);

		/// <summary>
		/// Built once from members whose material type falls in the tested range or is Blocking,
		/// then reused until Fabricate clears it.
		/// </summary>
		public Region2DCollection FabricatedCrippleNailers
		{
			get
			{
				if (fabCrippleRegion == null)
				{
					fabCrippleRegion = new Region2DCollection();
					foreach (IWoodWallMember item in Entities.Filter(filterForSave: false, typeof(IWoodWallMember)))
					{
						MemberType materialMemberType = item.Properties.MaterialMemberType;
						// The unsigned subtraction selects the five consecutive MemberType values
						// starting at 69 with one comparison, because values below 69 wrap to
						// large numbers.
						if ((uint)(materialMemberType - 69) <= 4u || materialMemberType == MemberType.Blocking)
						{
							fabCrippleRegion.Add(item.Regions);
						}
					}
				}
				return fabCrippleRegion;
			}
		}

		/// <summary>
		/// For each cripple laid out with studs, its blob polygons are taken, mirrored on
		/// right-start walls, minus the regions it already uses.
		/// </summary>
		internal Region2DCollection GetAllCrippleRegionsForStudFabrication()
		{
			Region2DCollection region2DCollection = new Region2DCollection();
			foreach (CustomComponentCripple item in Entities.Filter(filterForSave: false, typeof(CustomComponentCripple)))
			{
				if (item.LayoutWithStuds)
				{
					Region2DCollection region2DCollection2 = new Region2DCollection();
					foreach (PolygonN blobPoly in item.BlobPolys)
					{
						PolygonN result = blobPoly;
						if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
						{
							result = ((IElevationViewCommonWall)parentWall).MirrorElevation(result);
						}
						region2DCollection2.Add(new Region2DCollection(result));
					}
					region2DCollection2.Remove(item.UsedRegions);
					region2DCollection.Add(region2DCollection2);
				}
			}
			return region2DCollection;
		}

		/// <summary>
		/// Unlike the stud-fabrication and property lookups, blob polygons here are not mirrored
		/// for right-start walls.
		/// </summary>
		private Region2DCollection GetTypedCrippleRegion(CrippleType typeToGet, bool getAllRegions = false)
		{
			Region2DCollection region2DCollection = new Region2DCollection();
			foreach (CustomComponentCripple item in Entities.Filter(filterForSave: false, typeof(CustomComponentCripple)))
			{
				if (item.Type == typeToGet && (!item.LayoutWithStuds || getAllRegions))
				{
					foreach (PolygonN blobPoly in item.BlobPolys)
					{
						region2DCollection.Add(new Region2DCollection(blobPoly));
					}
				}
			}
			return region2DCollection;
		}

		/// <summary>
		/// The member type is mapped to a cripple type, with every type other than the three
		/// cripple types and Nailer mapped to TopCripple. The result is the first stud-laid cripple
		/// of that type whose mirrored blob region intersects or contains the given region, or null
		/// when none does.
		/// </summary>
		public CustomComponentCrippleProperties GetCrippleProperties(MemberType type, Region2D region)
		{
			CrippleType crippleType;
			switch (type)
			{
			case MemberType.BTM_FB_CRIP:
				crippleType = CrippleType.FillerCripple;
				break;
			case MemberType.BottomCripple:
				crippleType = CrippleType.BottomCripple;
				break;
			case MemberType.TopCripple:
				crippleType = CrippleType.TopCripple;
				break;
			default:
				crippleType = ((type != MemberType.Nailer) ? CrippleType.TopCripple : CrippleType.Nailer);
				break;
			}
			foreach (CustomComponentCripple item in Entities.Filter(filterForSave: false, typeof(CustomComponentCripple)))
			{
				if (item.Type != crippleType || !item.LayoutWithStuds)
				{
					continue;
				}
				Region2DCollection region2DCollection = new Region2DCollection();
				foreach (PolygonN blobPoly in item.BlobPolys)
				{
					PolygonN result = blobPoly;
					if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
					{
						result = ((IElevationViewCommonWall)parentWall).MirrorElevation(result);
					}
					region2DCollection.Add(new Region2DCollection(result));
				}
				if (region2DCollection.Intersects(region) || region2DCollection.ContainsExplicitly(region))
				{
					return item.Properties;
				}
			}
			return null;
		}

		/// <summary>
		/// Always reports no king studs.
		/// </summary>
		public bool GetKingStudExtents(out float start, out float end)
		{
			start = 0f;
			end = 0f;
			return false;
		}

		public float StartKingStudWidth => 0f;

		public float EndKingStudWidth => 0f;

		public bool ValidEntityToTrimTo => true;

		/// <summary>
		/// True when any standalone header has region between xStart and xEnd.
		/// </summary>
		public bool WillIntersectHeader(float xStart, float xEnd)
		{
			bool result = false;
			foreach (StandaloneWoodWallHeader item in Entities.Filter(filterForSave: false, typeof(StandaloneWoodWallHeader)))
			{
				result |= !item.Regions.GetEverythingTowardsEnd(xStart).GetEverythingTowardsStart(xEnd).IsEmpty();
			}
			return result;
		}

		/// <summary>
		/// Defaults to one ply. With no region it returns true and the default; with a region and
		/// no matching cripple it returns false.
		/// </summary>
		public bool GetCripplePly(MemberType mbrType, Region2D memberBoundingRegion, out int cripplePly)
		{
			cripplePly = 1;
			if (memberBoundingRegion != null)
			{
				CustomComponentCrippleProperties crippleProperties = GetCrippleProperties(mbrType, memberBoundingRegion);
				if (crippleProperties != null)
				{
					_ = crippleProperties.CrippleMaterial;
					cripplePly = crippleProperties.CripplePly;
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		public bool ShouldContainCriticalCripples => true;

		/// <summary>
		/// The IStructural members below report fixed values, apart from the plan polygon and
		/// reference edge, which come from the component and its wall.
		/// </summary>
		bool IStructural.CanProvideExternalCeilingSupport => false;

		public string GetLabel()
		{
			return Label.Text;
		}

		public IAllowTrussInput AutoEndTrussInputEntity => null;

		float IStructural.BottomHeight => 0f;

		public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace, IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
		{
			islands = null;
			return false;
		}

		ContactSurfaceCollection IStructural.ContactSurfaces => null;

		bool IStructural.Earthed => false;

		Daldaren.Materials.IMaterial IStructural.GetMaterial()
		{
			return null;
		}

		Personality IStructural.GetMyPersonality => Personality.Null;

		Personality IStructural.GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
		{
			return ((IStructural)this).GetMyPersonality;
		}

		bool IStructural.IsStructural => true;

		PolygonN IStructural.PlanPolygon => new PolygonN(CalcPlanPolygon());

		LineSeg3D IStructural.ReferenceEdge => ((IStructural)parentWall).ReferenceEdge;

		public StructuralSubTypeFlag StructureSubTypeFlags => StructuralSubTypeFlag.IsOpenedForTruss;

		StructuralType IStructural.StructureType => StructuralType.IS_OPEN_OR_UNDEF_COMP;

		float IStructural.TopHeight => 0f;

		int IStructural.Weight()
		{
			return 10;
		}

		/// <summary>
		/// Builds a new list on each read from all IRoughOpening entities found under Entities.
		/// </summary>
		public IList<IRoughOpening> ContainedRoughOpenings
		{
			get
			{
				List<IRoughOpening> list = new List<IRoughOpening>();
				foreach (IRoughOpening item in Entities.GetAllEntitiesOfType(typeof(IRoughOpening), filterForSave: false))
				{
					list.Add(item);
				}
				return list;
			}
		}

		/// <summary>
		/// Only left-start walls move the placement location when the wall's start changes;
		/// right-start walls are handled in UpdateForWallEndChange.
		/// </summary>
		public override void UpdateForWallStartChange(float extendLength)
		{
			if (!((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
			{
				firstPlacementLocation = DefinedLineLocation + extendLength;
				Template.SetDefinedLineLocation(DefinedLineLocation);
				EntityChanged(Template, EntityChangeType.MoveResize);
				EntityChanged(this);
			}
		}

		public override void UpdateForWallEndChange(float extendLength)
		{
			if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
			{
				firstPlacementLocation = DefinedLineLocation + extendLength;
				Template.SetDefinedLineLocation(DefinedLineLocation);
				EntityChanged(Template, EntityChangeType.MoveResize);
				EntityChanged(this);
			}
		}

		/// <summary>
		/// True when the component starts within the start-or-end tolerance of the wall's
		/// start-most X.
		/// </summary>
		public bool StartComponent
		{
			get
			{
				Extents(out var start, out var _);
				return start <= parentWall.WallRegions.StartMostX + DefaultConstants.Walls.TolStartOrEndComponent;
			}
		}

		public bool EndComponent
		{
			get
			{
				Extents(out var _, out var end);
				return end >= parentWall.WallRegions.EndMostX - DefaultConstants.Walls.TolStartOrEndComponent;
			}
		}

		public override bool NeedsValidation => true;

		/// <summary>
		/// Only mirroring transforms are handled, and any other transform returns false. The labels
		/// of child IEntityLabel entities are transformed too.
		/// </summary>
		public override bool GeometricTransform(ITransform transform)
		{
			if (!((IMatrix)transform).IsMirrored())
			{
				return false;
			}
			MirrorCustomComponent();
			foreach (IEntityLabel item in Entities.Filter(filterForSave: true, typeof(IEntityLabel)))
			{
				if (item.Label != null)
				{
					((IModify)item.Label).GeometricTransform(transform);
				}
			}
			return true;
		}

		/// <summary>
		/// Order: the wall's plan transformer is reset, the location mirrored and pushed to the
		/// template, and each template member mirrored. The member properties are then refreshed,
		/// and children, template and parent are notified of the move.
		/// </summary>
		private void MirrorCustomComponent()
		{
			ParentWall.ResetPlanViewTransformer();
			DefinedLineLocation = ((ISimpleWall)ParentWall).MirrorElevation(DefinedLineLocation);
			Template.SetDefinedLineLocation(DefinedLineLocation);
			foreach (IEntity item in Template.InternalEntities.Filter(filterForSave: false, typeof(ComponentTemplateBaseMember)))
			{
				((ComponentTemplateBaseMember)item).MirrorMember();
			}
			properties.UpdateMemberProperties();
			foreach (IEntity item2 in Entities.Filter(filterForSave: true, typeof(IEntity)))
			{
				Template.EntityChanged(item2, EntityChangeType.MoveResize);
			}
			EntityChanged(Template, EntityChangeType.MoveResize);
			Parent.EntityChanged(this, EntityChangeType.MoveResize);
		}

		/// <summary>
		/// The label's text becomes the template's entity name before it is positioned. The
		/// argument must not be null.
		/// </summary>
		public void SetLabel(ILabel l)
		{
			label = l;
			label.Text = Template.EntityName;
			UpdateLabel();
		}

		public void SetLabelMasks()
		{
			if (label != null)
			{
				label.ColorMask = (label.Mask = DrawingMaskCache.CustomComponentLabelsColor);
			}
		}

		private PointF GetLabelOrigin()
		{
			return SecondarySideLineSegment.FindPointProportionFromEnd(0.5f);
		}

		/// <summary>
		/// Builds the plan rectangle. One line is perpendicular to the wall's reference segment at
		/// distance StartX. A second line is parallel to it at the component's width, signed by the
		/// reference direction. Corners are where the two lines cross the left and right wall
		/// faces, in the order perpendicular-left, perpendicular-right, parallel-right,
		/// parallel-left. For example, StartX 24 and EndX 60 give a width of 36. The result is null
		/// without a parent.
		/// </summary>
		public Polygon4 CalcPlanPolygon()
		{
			Polygon4 result = null;
			if (Parent != null)
			{
				float num = StartX;
				CommonWall commonWall = Parent as CommonWall;
				LineSeg refSegment = commonWall.RefSegment;
				int num2 = refSegment[0].Sign(refSegment[1]);
				LineEq lineToParallel = new LineEq(refSegment);
				LineEq lineToPerp = lineToParallel.Perpendicular(refSegment.FindPointDistFromEnd(num));
				LineEq lineToPara = lineToPerp.ParallelDis(num2 * (EndX - StartX));
				Polygon4 polygon = new Polygon4();
				FPoint intersection = new FPoint();
				FPoint intersection2 = new FPoint();
				FPoint intersection3 = new FPoint();
				FPoint intersection4 = new FPoint();
				LineEq eq = new LineEq(commonWall.LeftSegment);
				LineEq eq2 = new LineEq(commonWall.RightSegment);
				lineToPerp.Intersect(eq, out intersection);
				lineToPerp.Intersect(eq2, out intersection2);
				lineToPara.Intersect(eq2, out intersection3);
				lineToPara.Intersect(eq, out intersection4);
				polygon[0] = intersection;
				polygon[1] = intersection2;
				polygon[2] = intersection3;
				polygon[3] = intersection4;
				result = new Polygon4(polygon);
			}
			return result;
		}

		/// <summary>
		/// The bottom plate label is created only when initialisation is forced; otherwise the
		/// field is used as it stands.
		/// </summary>
		private IList<ILabel> GetLabelsForView(ViewType view, bool forceInitalization)
		{
			ILabel label = (forceInitalization ? BottomPlateViewLabel : bottomPlateViewLabel);
			List<ILabel> list = new List<ILabel>();
			if ((view & ViewType.FloorElevation) == ViewType.FloorElevation && Label != null)
			{
				list.Add(Label);
			}
			if ((view & ViewType.BottomPlateView) == ViewType.BottomPlateView && label != null)
			{
				list.Add(label);
			}
			return list;
		}

		/// <summary>
		/// The copy constructor already copied the label, and here it is replaced by a copy owned
		/// by the clone. The location is adjusted and the position translated, then fostered
		/// members are removed, walking backwards.
		/// </summary>
		public CustomComponent CreateCloneForDifferentParent(IWall newParent, float referenceLocationOffsetAdjustment, bool reversed)
		{
			CustomComponent customComponent = new CustomComponent(this);
			customComponent.Parent = newParent;
			customComponent.Label = Label?.CreateCopy(customComponent);
			customComponent.DefinedLineLocation += referenceLocationOffsetAdjustment;
			customComponent.TranslatePositionIntoNewWall(referenceLocationOffsetAdjustment, reversed);
			for (int num = customComponent.InternalEntities.Count - 1; num >= 0; num--)
			{
				if (customComponent.InternalEntities[num] is FosteredWoodWallMember fosteredWoodWallMember)
				{
					customComponent.RemoveEntity(fosteredWoodWallMember);
				}
			}
			return customComponent;
		}

		/// <summary>
		/// A header counts when xStart or xEnd lies inside it or the span covers it, all within
		/// tolerance. Among those, it keeps the highest top or lowest bottom of the header region
		/// between xStart and xEnd. It returns null with the sentinel when none count.
		/// </summary>
		private WoodWallHeader FindIntersectingHeader(float xStart, float xEnd, bool highestHeader, out float intersectingPoint)
		{
			float result = 0f;
			float result2 = 0f;
			WoodWallHeader result3 = null;
			intersectingPoint = (highestHeader ? float.MinValue : float.MaxValue);
			foreach (WoodWallHeader allEntitiesOfType in Entities.GetAllEntitiesOfType(typeof(WoodWallHeader), filterForSave: false))
			{
				allEntitiesOfType.Extents(out result, out result2);
				if ((xStart >= result + Units.ToleranceDistance && xStart <= result2 - Units.ToleranceDistance) || (xEnd >= result + Units.ToleranceDistance && xEnd <= result2 - Units.ToleranceDistance) || (xStart <= result + Units.ToleranceDistance && xEnd >= result2 - Units.ToleranceDistance))
				{
					if (highestHeader && intersectingPoint < allEntitiesOfType.Regions.GetEverythingBetween(xStart, xEnd).TopMostY)
					{
						intersectingPoint = allEntitiesOfType.Regions.GetEverythingBetween(xStart, xEnd).TopMostY;
						result3 = allEntitiesOfType;
					}
					else if (!highestHeader && intersectingPoint > allEntitiesOfType.Regions.GetEverythingBetween(xStart, xEnd).BottomMostY)
					{
						intersectingPoint = allEntitiesOfType.Regions.GetEverythingBetween(xStart, xEnd).BottomMostY;
						result3 = allEntitiesOfType;
					}
				}
			}
			return result3;
		}

		public void SetDefaultMaterials()
		{
			// Shared across every load chart lookup below.
			bool ranIntoEdge = default(bool);
			WoodWallMaterialProperties materialProperties = parentWall.Properties.MaterialProperties;
			List<ComponentTemplateRoughOpeningMember> list = new List<ComponentTemplateRoughOpeningMember>();
			Template.SetDefinedLineLocation(DefinedLineLocation);
			for (int num = Template.InternalEntities.Count - 1; num >= 0; num--)
			{
				if (!(Template.InternalEntities[num] is ComponentTemplateBaseMember componentTemplateBaseMember))
				{
					continue;
				}
				// Each template member is reparented to the template before its properties are
				// read.
				componentTemplateBaseMember.Parent = Template;
				ILibrarySettingsAccessor libraryAccessor = LibraryManager.CreateLibrarySettingsAccessor(ContainingJob);
				if (componentTemplateBaseMember is ComponentTemplateShoulderMember)
				{
					// Shoulders look up a load chart width interval by the linked window width.
					// Unless the material method is MaterialCategory, plies come from the interval
					// for PlyOrUserDefined. Stud materials come from the interval when it is
					// user-defined, and from the wall's pickers otherwise.
					OpeningWidthIntervalProperties widthInterval = LoadChartContainer.GetLoadCharts(libraryAccessor).GetWidthInterval(parentWall.Properties.WoodWallOpeningProperties.CurrentLoadChart, (componentTemplateBaseMember as ComponentTemplateShoulderMember).LinkedWindowWidth(), ref ranIntoEdge);
					CustomComponentShoulderProperties customComponentShoulderProperties = componentTemplateBaseMember.ComponentProperties as CustomComponentShoulderProperties;
					if (customComponentShoulderProperties.MaterialMethod != ComponentShoulderMaterialMethod.MaterialCategory)
					{
						if (customComponentShoulderProperties.MaterialMethod == ComponentShoulderMaterialMethod.PlyOrUserDefined)
						{
							customComponentShoulderProperties.SetStudPly(ComponentStudAssemblyType.KingStud, widthInterval.PlyKingStud);
							customComponentShoulderProperties.SetStudPly(ComponentStudAssemblyType.Trimmer, widthInterval.PlyTrimmer);
						}
						NonDesignMaterialSelection materialSelection = ((widthInterval.StudMatMethod == OpeningStudMatMethod.UserDefindMaterial) ? widthInterval.KingStudMaterial : materialProperties.KingStudMaterialPicker);
						NonDesignMaterialSelection materialSelection2 = ((widthInterval.StudMatMethod == OpeningStudMatMethod.UserDefindMaterial) ? widthInterval.JackMaterial : materialProperties.TrimmerMaterialPicker);
						customComponentShoulderProperties.SetStudMaterial(ComponentStudAssemblyType.KingStud, materialSelection);
						customComponentShoulderProperties.SetStudMaterial(ComponentStudAssemblyType.Trimmer, materialSelection2);
					}
					continue;
				}
				if (componentTemplateBaseMember is ComponentTemplateHeaderMember)
				{
					// Headers look up the width interval by the longest unsupported width. Unless
					// the material method is HeaderMatType, the style, header and filler come from
					// the interval, and the cap, sill and backer from the wall.
					OpeningWidthIntervalProperties widthInterval2 = LoadChartContainer.GetLoadCharts(libraryAccessor).GetWidthInterval(parentWall.Properties.WoodWallOpeningProperties.CurrentLoadChart, (componentTemplateBaseMember as ComponentTemplateHeaderMember).GetLongestUnsupportedWidth(parentWall), ref ranIntoEdge);
					CustomComponentHeaderProperties customComponentHeaderProperties = componentTemplateBaseMember.ComponentProperties as CustomComponentHeaderProperties;
					if (customComponentHeaderProperties.MaterialMethod != HeaderMaterialMethod.HeaderMatType)
					{
						customComponentHeaderProperties.HeaderStyleProps = HeaderStyleLibraryAccessor.GetHeaderStyle(widthInterval2.HeaderStyleID, (ContainingJob.CreateFromLibrary(typeof(DisplayHeaderStyleCollectionProperties)) as HeaderStyleCollectionProperties));
						customComponentHeaderProperties.HeaderMaterial = widthInterval2.HeaderMaterial;
						customComponentHeaderProperties.HeaderFillerMaterial = widthInterval2.FillerMaterial;
						customComponentHeaderProperties.HeaderCapMaterial = materialProperties.HeaderCapMaterialPicker;
						customComponentHeaderProperties.HeaderSillMaterial = materialProperties.HeaderSillMaterialPicker;
						customComponentHeaderProperties.HeaderBackerMaterial = materialProperties.HeaderBackerMaterialPicker;
					}
					continue;
				}
				if (componentTemplateBaseMember is ComponentTemplateRoughOpeningMember)
				{
					ComponentTemplateRoughOpeningMember item = componentTemplateBaseMember as ComponentTemplateRoughOpeningMember;
					ICustomComponentMemberProperties componentProperties = item.ComponentProperties;
					list.Add(item);
					continue;
				}
				if (componentTemplateBaseMember is ComponentTemplateSingleMember)
				{
					CustomComponentSingleMemberProperties customComponentSingleMemberProperties = (componentTemplateBaseMember as ComponentTemplateSingleMember).ComponentProperties as CustomComponentSingleMemberProperties;
					if (customComponentSingleMemberProperties.MaterialMethod == SingleMemberMaterialMethods.MaterialCategory)
					{
						customComponentSingleMemberProperties.Material = materialProperties.GetMaterialPicker(customComponentSingleMemberProperties.SingleMemberType);
					}
					continue;
				}
				// Cripples set to MaterialCategory take the wall's cripple and nailer pickers.
				// They take the wall's stud spacing when the layout is single or when they do not
				// use their own spacing.
				if (componentTemplateBaseMember is ComponentTemplateCrippleMember)
				{
					CustomComponentCrippleProperties customComponentCrippleProperties = (componentTemplateBaseMember as ComponentTemplateCrippleMember).ComponentProperties as CustomComponentCrippleProperties;
					if (customComponentCrippleProperties.MaterialMethod_Cripple == CrippleMaterialMethod.MaterialCategory)
					{
						customComponentCrippleProperties.CrippleMaterial = materialProperties.CrippleMaterialPicker;
					}
					if (customComponentCrippleProperties.MaterialMethod_Nailer == CrippleMaterialMethod.MaterialCategory)
					{
						customComponentCrippleProperties.TopNailerMaterial = materialProperties.NailerMaterialPicker;
						customComponentCrippleProperties.BottomNailerMaterial = materialProperties.NailerMaterialPicker;
					}
					if (customComponentCrippleProperties.Layout == CrippleLayout.Single || customComponentCrippleProperties.CrippleSpacingMethod != CrippleSpacingMethod.CrippleSpacing)
					{
						customComponentCrippleProperties.CrippleSpacing = parentWall.Properties.CommonStudProps.StudSpacing;
					}
				}
			}
			properties.UpdateMemberProperties();
			// On right-start walls the location is mirrored after materials are set.
			if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
			{
				firstPlacementLocation = ((ISimpleWall)parentWall).MirrorElevation(DefinedLineLocation);
			}
		}

		/// <summary>
		/// Simulates the template members first so the cripples are current. The first cripple that
		/// claims the region supplies the type; otherwise the result is false with Nailer.
		/// </summary>
		internal bool IsOnStudCrippleRegion(Region2D regToCheck, out MemberType typeToUse)
		{
			Template.FabricateSimulatorMembers(parentWall);
			foreach (IEntity item in Entities.Filter(filterForSave: false, typeof(CustomComponentCripple)))
			{
				if (((CustomComponentCripple)item).IsOnStudCrippleRegion(regToCheck, out typeToUse))
				{
					return true;
				}
			}
			typeToUse = MemberType.Nailer;
			return false;
		}

		/// <summary>
		/// Labels are yielded before the internal entities, so filters over Entities can see
		/// labels, which InternalEntities does not hold.
		/// </summary>
		public override IEnumerable<IEntity> Entities
		{
			get
			{
				if (label != null)
				{
					yield return label;
				}
				if (bottomPlateViewLabel != null)
				{
					yield return bottomPlateViewLabel;
				}
				foreach (IEntity internalEntity in InternalEntities)
				{
					yield return internalEntity;
				}
			}
		}

		public int GetNumberOpeningsBelow(CustomComponentRoughOpening opening)
		{
			// Counts only this component's openings; PrepareLabelsForView passes in the openings
			// of other components too.
			return GetNumberOpeningsBelow(opening, EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(CustomComponentRoughOpening), false));
		}

		/// <summary>
		/// Recursively finds the longest chain of openings that overlap this one in plan and sit at
		/// or below its bottom. For example, with A below B below C, C gets 2, B gets 1 and A gets
		/// 0.
		/// </summary>
		private int GetNumberOpeningsBelow(CustomComponentRoughOpening opening, EntityCollection otherOpenings)
		{
			PolygonN polygonN = new PolygonN(opening.CalcOpeningPlanPolygon(parentWall));
			int num = 0;
			foreach (CustomComponentRoughOpening otherOpening in otherOpenings)
			{
				PolygonN polygonN2 = new PolygonN(otherOpening.CalcOpeningPlanPolygon(parentWall));
				if (polygonN.Overlaps(polygonN2) && opening.BottomHeight >= otherOpening.TopHeight)
				{
					num = Math.Max(num, GetNumberOpeningsBelow(otherOpening, otherOpenings) + 1);
				}
			}
			return num;
		}

		private void AdjustBottomPlateOpeningLabels(ILabel labelToAdjust, int numberOfOpeningsBelow)
		{
			if (!labelToAdjust.IsPinned)
			{
				// With all values in inches for illustration: font 4, one opening below, main
				// label font 4 and wall thickness 6 give 2 + 4 + 2 + 2 + 2 + 6 = 18. That total is
				// converted by the wall into a bottom plate view height. Pinned labels are left
				// where they are.
				float num = 0.5f * labelToAdjust.Font.Size + (float)numberOfOpeningsBelow * labelToAdjust.Font.Size + (float)numberOfOpeningsBelow * UnitsFactory.DefaultInstance.DistanceToInternal(2f, Units.LengthUnits.Inches);
				num += 0.5f * Label.Font.Size + Units.TolTwoInchToInternal;
				num += ((ISimpleWall)parentWall).Thickness;
				float offsetFromBottomPlateViewHeight = (parentWall as WoodWall).GetOffsetFromBottomPlateViewHeight(num);
				labelToAdjust.UpdateLocation(new PointF(labelToAdjust.Location.X, offsetFromBottomPlateViewHeight));
				(labelToAdjust as Label).UpdateLeaderVerticalStartLocs(offsetFromBottomPlateViewHeight);
				labelToAdjust.ContainingLevel.EntityChanged(labelToAdjust, EntityChangeType.Geometry);
			}
		}

		internal void PropertiesChanged(ICustomComponentMemberProperties newProps)
		{
			properties.ApplyProperties(newProps);
		}

		/// <summary>
		/// Both directions go through SerializeHelper. After loading, OnDeserialization restores
		/// the template's link back to this component.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		private CustomComponent(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			SetTemplateOwner();
		}

		private void EnsureFirstPlacement()
		{
			// Pushes the location to the template only when it differs from the template's.
			if (Template.FirstPlacementLocation != DefinedLineLocation)
			{
				Template.SetDefinedLineLocation(DefinedLineLocation);
			}
		}

		private void EnsureMemberProperties()
		{
			properties.ApplyPropertiesToTemplate();
		}

		/// <summary>
		/// Empty unless the template has exactly one header member.
		/// </summary>
		public string ComponentHeaderMaterial()
		{
			string result = string.Empty;
			EntityCollection headers = Template.InternalEntities.GetAllEntitiesOfType(typeof(ComponentTemplateHeaderMember), filterForSave: false);
			if (headers.Count == 1)
			{
				CustomComponentHeaderProperties headerProperties = (headers[0] as ComponentTemplateHeaderMember).ComponentProperties as CustomComponentHeaderProperties;
				result = headerProperties.HeaderMaterial.MaterialSelection.SelectedMaterialName;
			}
			return result;
		}

		/// <summary>
		/// Empty unless the template has exactly one header member; otherwise the header material's
		/// selected ply as text.
		/// </summary>
		public string ComponentHeaderMaterialPly()
		{
			string result = string.Empty;
			EntityCollection headers = Template.InternalEntities.GetAllEntitiesOfType(typeof(ComponentTemplateHeaderMember), filterForSave: false);
			if (headers.Count == 1)
			{
				CustomComponentHeaderProperties headerProperties = (headers[0] as ComponentTemplateHeaderMember).ComponentProperties as CustomComponentHeaderProperties;
				result = headerProperties.HeaderMaterial.MaterialSelection.SelectedPly.ToString();
			}
			return result;
		}

		public bool HasSingleHeader()
		{
			return Template.InternalEntities.GetAllEntitiesOfType(typeof(ComponentTemplateHeaderMember), filterForSave: false).Count == 1;
		}

		IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
		{
			yield return ModelDataGroup.Component;
		}

		/// <summary>
		/// Single requires exactly one ModelDataComponent in the data; it receives the parent
		/// wall's label text.
		/// </summary>
		void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
		{
			if (groupType == ModelDataGroup.Component)
			{
				data.Cast<ModelDataComponent>().Single().WallLabel = (IntelligentString)((IEntityLabel)ParentWall).Label.Text;
			}
		}

		[Obsolete("MemberLabelTuple has been deprecated")]
		[Serializable]
		internal class MemberLabelTuple
		{
		}

		/// <summary>
		/// Orders rough openings by bottom-left Y and then X, treating differences under tolerance
		/// as equal. For example, (0, 10) against (5, 10.0001) is one row, so the first sorts
		/// before the second. Non-openings, missing bounding polygons and polygons with null
		/// corners sort after valid ones.
		/// </summary>
		private class OpeningsDrawingComparer : IComparer
		{
			private bool HasValidPoints(Polygon4 poly)
			{
				return poly.Points[0] != null && poly.Points[1] != null && poly.Points[2] != null && poly.Points[3] != null;
			}

			public int Compare(object x, object y)
			{
				CustomComponentRoughOpening customComponentRoughOpening = x as CustomComponentRoughOpening;
				CustomComponentRoughOpening customComponentRoughOpening2 = y as CustomComponentRoughOpening;
				if (customComponentRoughOpening == null || customComponentRoughOpening2 == null)
				{
					if (customComponentRoughOpening == null && customComponentRoughOpening2 == null)
					{
						return 0;
					}
					if (customComponentRoughOpening == null)
					{
						return 1;
					}
					return -1;
				}
				if (customComponentRoughOpening.BoundingPoly == null || customComponentRoughOpening2.BoundingPoly == null)
				{
					if (customComponentRoughOpening.BoundingPoly == null && customComponentRoughOpening2.BoundingPoly == null)
					{
						return 0;
					}
					if (customComponentRoughOpening.BoundingPoly == null)
					{
						return 1;
					}
					return -1;
				}
				if (!HasValidPoints(customComponentRoughOpening.BoundingPoly) || !HasValidPoints(customComponentRoughOpening2.BoundingPoly))
				{
					if (!HasValidPoints(customComponentRoughOpening.BoundingPoly) && !HasValidPoints(customComponentRoughOpening2.BoundingPoly))
					{
						return 0;
					}
					if (!HasValidPoints(customComponentRoughOpening.BoundingPoly))
					{
						return 1;
					}
					return -1;
				}
				FPoint fPoint = customComponentRoughOpening.BoundingPoly.BottomLeft();
				FPoint fPoint2 = customComponentRoughOpening2.BoundingPoly.BottomLeft();
				if (Math.Abs(fPoint.Y - fPoint2.Y) < Units.ToleranceDistance)
				{
					if (Math.Abs(fPoint.X - fPoint2.X) < Units.ToleranceDistance)
					{
						return 0;
					}
					if (fPoint.X < fPoint2.X)
					{
						return -1;
					}
					return 1;
				}
				if (fPoint.Y < fPoint2.Y)
				{
					return -1;
				}
				return 1;
			}
		}
	}
}
