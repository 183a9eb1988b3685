/*
 * Models a rough opening that sits inside a custom component in a wall, taking its geometry from
 * the fabricated simulator polygons of the template member it wraps rather than from stored
 * coordinates. BoundingPoly is the hub: an axis-aligned box around those polygons, possibly
 * mirrored for the wall's viewing direction, from which plan, elevation, bottom-plate, hole, label
 * and hit-test geometry are all derived on demand. Properties live on the template, so edits made
 * through this class change the template and are then pushed to the parent component and labels.
 * Up to three labels (plan, bottom-plate view, elevation) are kept in sync through masks, text and
 * position updates. The parent wall is reached through Parent, which must be a wall component that
 * also belongs in a wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Daldaren.Data.Linq;
using Daldaren.ComponentBuilder.FabricatedItems;
using Daldaren.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Service;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.ModifierProperties;
using Daldaren.Shared.Properties;
using Daldaren.Shared.Properties.PersistenceHelper;
using Daldaren.Shared.Properties.WebServiceHelpers;
using Daldaren.Shared.SubViews;
using static Daldaren.Shared.Units;
using Type = System.Type;
using Daldaren.Shared.Utilities;
using Daldaren.Geometry;
using Daldaren.Woodwall.Utilities;
using LormeNix.Settings;
using LormeNix.Utilities;

namespace Daldaren.Entity
{
	/// <summary>
	/// Serializable entity whose state is the template member plus three optional labels; it holds
	/// no child entities of its own, and its container members refuse adds and removes.
	/// </summary>
	[Serializable]
	public	class	CustomComponentRoughOpening: EntityBase, IRoughOpening, IDraw, ISelectable, IPersist, ISerializable, ICustomComponentElevationBlob, IEntity, ICloneable, ISupportedModes, IEntityID, IContainsMultipleLabels, IEntityLabel, IEntityParent, IEntityContainer, IOpeningMaterialEntity, IWallEntityLabel, IBelongInWall, ICustomComponentEntityLabel, IElevationLabelEntity, IModelDataProvider
	{
		#region Custom Component Opening compliance

		/// <summary>
		/// Source of both geometry (FabricatedSimulatorPolys) and properties; most members
		/// dereference it without a null check, so it must be set before use.
		/// </summary>
		private	ComponentTemplateRoughOpeningMember	templateBeingBuilt = null;

		/// <summary>
		/// Reads the name from the template's component properties.
		/// </summary>
		public string								MemberName { get { return templateBeingBuilt.ComponentProperties.ComponentName; } }

		/// <summary>
		/// Get or set the template being built; the opening is not changed
		/// </summary>
		public ComponentTemplateRoughOpeningMember TemplateBeingBuilt
		{
			get	{ return templateBeingBuilt; }
			set	{ templateBeingBuilt = value; }
		}

		/// <summary>
		/// The three optional labels; each may be null, and every label-handling member checks them
		/// separately.
		/// </summary>
		private ILabel planLabel = null;
		private ILabel bottomPlateViewLabel = null;
		private ILabel elevationLabel = null;

		//Unfortunately the tests only fabricate the members that are represented on the elevation (their particular view) - so we'll use the rough opening extents
		//If that changes in the future to represent the entire opening (this rough opening member), then we'll need to adjust.
		//In reality, we could make the bounding poly more of a convex hull for more fidelity here
		internal Polygon4 BoundingPoly
		{
			// Rebuilt on every read, so callers that read it many times recompute the box each
			// time.
			get
			{
				// With no fabricated polygons the result is a degenerate polygon with all four
				// corners at default points.
				if (templateBeingBuilt.FabricatedSimulatorPolys != null && templateBeingBuilt.FabricatedSimulatorPolys.Count > 0)
				{
					// Collects the four corners of every fabricated polygon so one bounding box
					// covers them all; e.g. boxes spanning x 0..10, y 0..20 and x 8..30, y 5..25
					// give x 0..30, y 0..25.
					PolygonN	polyCollection = new PolygonN();

					foreach	(Polygon4 currentPoly in	templateBeingBuilt.FabricatedSimulatorPolys)
					{
						polyCollection.AddPoint(currentPoly.TopLeft());
						polyCollection.AddPoint(currentPoly.TopRight());
						polyCollection.AddPoint(currentPoly.BottomRight());
						polyCollection.AddPoint(currentPoly.BottomLeft());
					}
					PolygonN	boundingPoly = polyCollection.BoundingBox();
					Polygon4	returning = new Polygon4(boundingPoly[0],boundingPoly[1],boundingPoly[2],boundingPoly[3]);
					// Re-creates the polygon from its own corners so the points are in top-left,
					// top-right, bottom-right, bottom-left order before any mirroring.
					Polygon4	poly = new Polygon4(returning.TopLeft(),returning.TopRight(),returning.BottomRight(),returning.BottomLeft());
					bool		startsAtRightEnd = ((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd;

					// When the wall's fabrication side equals its current viewing side, the
					// component's defined base side is also checked, and a match flips the
					// right-end decision.
					if (parentWall is CommonWall cw && cw.WasFabricatedForPrimarySideViewing == cw.ViewFromSecondarySide)
					{
						CustomComponent	customComponent = this.FindParent<CustomComponent>();
						if (customComponent != null)
						{
							if (customComponent.DefinedLocationBaseOnPrimarySide == cw.ViewFromSecondarySide)
							{
								//The elevation was flipped around relative to where it was created. Need to adjust for that.
								startsAtRightEnd = !startsAtRightEnd;
							}
						}
					}
					// Mirroring through the wall puts the box on the side the elevation is drawn
					// from.
					if (startsAtRightEnd)
					{
						poly = ((IElevationViewCommonWall)this.parentWall).MirrorElevation(poly);
					}

					return	poly;
				}
				return new Polygon4(new FPoint(), new FPoint(), new FPoint(), new FPoint());
			}
		}

		/// <summary>
		/// Cast of the template's properties; it yields null when the template holds another
		/// properties type, and most members here dereference it directly.
		/// </summary>
		public CustomComponentRoughOpeningProperties Properties
		{
			get
			{
				return (templateBeingBuilt.ComponentProperties as CustomComponentRoughOpeningProperties);
			}
			set
			{
				templateBeingBuilt.ComponentProperties = value;
			}
		}

		/// <summary>
		/// Resolved each time through Parent, which must implement IWoodWallComponent and
		/// IBelongInWall; the result is null if the wall is not an IWoodWall.
		/// </summary>
		private IWoodWall parentWall
		{
			get
			{
				return ((IBelongInWall)ParentComp).ParentWall as IWoodWall;
			}
		}

		private IWoodWallComponent ParentComp
		{
			get
			{
				return Parent as IWoodWallComponent;
			}
		}

		/// <summary>
		/// Both heights come from the properties, not from BoundingPoly.
		/// </summary>
		public float TopHeight
		{
			get {return Properties.RoughOpeningTopHeight; }
		}

		public float BottomHeight
		{
			// E.g. a top height of 82 and an opening height of 80 give a bottom height of 2.
			get {return TopHeight - Properties.RoughOpeningHeight;	}
		}

		/// <summary>
		/// Wraps the given template member directly, without copying it.
		/// </summary>
		public CustomComponentRoughOpening(ComponentTemplateRoughOpeningMember memberBeingBuilt)
		{
			templateBeingBuilt = memberBeingBuilt;
		}

		/// <summary>
		/// Copy constructor: clones the template member and copies each existing label with this
		/// new opening as owner, so the copy shares neither template nor labels with the source.
		/// </summary>
		public CustomComponentRoughOpening (CustomComponentRoughOpening	roughOpening):
			base(roughOpening)
		{
			this.templateBeingBuilt = (ComponentTemplateRoughOpeningMember) roughOpening.templateBeingBuilt.CloneMember();
			if (roughOpening.bottomPlateViewLabel != null)
			{
				this.bottomPlateViewLabel = roughOpening.bottomPlateViewLabel.CreateCopy(this);
			}

			if (roughOpening.planLabel != null)
			{
				this.planLabel = roughOpening.planLabel.CreateCopy(this);
			}

			if (roughOpening.elevationLabel != null)
			{
				this.elevationLabel = roughOpening.elevationLabel.CreateCopy(this);
			}
		}

		/// <summary>
		/// Used only to construct instances with no template; members that read the template need
		/// it set first.
		/// </summary>
		private CustomComponentRoughOpening()
		{

		}

		#endregion

		#region EntityBase and other basic IEntity overrides

		public override string EntityName
		{
			get
			{
				return Properties.ComponentName;
			}
		}

		public override string EntityTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.CUSTOMCOMPONENT_OPENING_LABEL);
			}
		}

		/// <summary>
		/// Registers the line IDs and default colours for the three rough-opening kinds; each pairs
		/// black with a colour at alpha 85 of 255 (about one third opaque).
		/// </summary>
		public override bool RegisterLocalMaskEnums()
		{
			Types.RegisterEntityEnum(FamilyType.CustomComponentROModifiedItem, typeof(BuilderLineID));

			System.Drawing.Color	doorRoughOpening = System.Drawing.Color.FromArgb(85, System.Drawing.Color.Red);
			System.Drawing.Color	windowRoughOpening = System.Drawing.Color.FromArgb(85, System.Drawing.Color.Blue);
			System.Drawing.Color	definedRoughOpening = System.Drawing.Color.FromArgb(85, System.Drawing.Color.Green);

			Types.RegisterDefaultColorStyle(FamilyType.CustomComponentROModifiedItem,BuilderLineID.RoughOpening_Door,	System.Drawing.Color.Black,doorRoughOpening);
			Types.RegisterDefaultColorStyle(FamilyType.CustomComponentROModifiedItem,BuilderLineID.RoughOpening_Window,	System.Drawing.Color.Black,windowRoughOpening);
			Types.RegisterDefaultColorStyle(FamilyType.CustomComponentROModifiedItem,BuilderLineID.RoughOpening_Defined,	System.Drawing.Color.Black,definedRoughOpening);

			return true;
		}

		public override System.Type LabelSettingsType
		{
			get
			{
				return typeof(DisplayRoughOpeningLabelSettings);
			}
		}

		/// <summary>
		/// Contains other entities for selection, rebuilding, saving, etc.
		/// For now, it contains the opening labels.
		/// </summary>
		public override IEnumerable<IEntity> Entities
		{
			// Yields only the labels that exist, in plan, bottom-plate, elevation order, so an
			// opening with no labels yields nothing.
			get
			{
				if (planLabel != null)
				{
					yield return this.planLabel;
				}
				if (bottomPlateViewLabel != null)
				{
					yield return bottomPlateViewLabel;
				}
				if (elevationLabel != null)
				{
					yield return elevationLabel;
				}
				yield break;
			}
		}
		#endregion

		#region IRoughOpening Interface

		/// <summary>
		/// Returns a polygon consistent with the final extents of the rough opening.
		/// </summary>
		public Polygon4 CalcAbsoluteOpeningHoleExtents(IWall parentWall)
		{
			// Returns the cached-free BoundingPoly directly; the wall argument does not affect the
			// result.
			return this.BoundingPoly;
		}

		public PolygonN CalcAbsoluteOpeningHolePolygon(IWall parentWall, bool accountForArch = false)
		{
			// Only a door with a poured flooring offset larger than the distance tolerance gets
			// the extended shape; everything else is the plain bounding box.
			if (this.PouredFlooringOffset > Units.ToleranceDistance && this.Type == OpeningType.Door)
			{
				float yTop = this.BoundingPoly.Top();
				float yBottom = this.BoundingPoly.Bottom();
				float xLeft = this.BoundingPoly.Left();
				float xRight = this.BoundingPoly.Right();

				// Same box with its bottom edge moved by the offset; e.g. a bottom at 0 with an
				// offset of 1.5 places both lower corners at y -1.5.
				PolygonN notchedPoly = new PolygonN(4);
				notchedPoly[0] = new FPoint(xLeft,yTop);
				notchedPoly[1] = new FPoint(xRight,yTop);
				notchedPoly[2] = new FPoint(xRight,yBottom - this.PouredFlooringOffset);
				notchedPoly[3] = new FPoint(xLeft,yBottom - this.PouredFlooringOffset);
				return notchedPoly;
			}

			return new PolygonN(this.BoundingPoly);
		}

		public Polygon4 CalcBottomPlateExtents(IWall parentWall, float yOffset)
		{
			// Starts from the plan footprint, converts it back through the wall's plan
			// transformer, then keeps only its left and right extents.
			Polygon4 planPolygon = CalcOpeningPlanPolygon(parentWall);
			PolygonN bottomPlatePolygon = ((IElevationViewCommonWall)parentWall).PlanViewTransformer.Reverse(new PolygonN(planPolygon));

			// The y span is replaced by 0 to the wall thickness, so the result covers the full
			// wall depth regardless of the plan shape.
			float yBottom = 0;
			float yTop = ((ISimpleWall)parentWall).Thickness;
			bottomPlatePolygon = new PolygonN(new Polygon4(bottomPlatePolygon.Left(), yBottom, bottomPlatePolygon.Right(), yBottom, bottomPlatePolygon.Right(), yTop, bottomPlatePolygon.Left(), yTop));
			bottomPlatePolygon = parentWall.OrientPlanPolygonForBottomPlateView(bottomPlatePolygon);

			// Only a positive offset shifts the polygon; e.g. thickness 5.5 and offset 10 move a
			// 0..5.5 span to 10..15.5 after orientation.
			if (yOffset > 0.0f)
			{
				Transform planToBPViewTransform = new Transform();
				planToBPViewTransform.Translate(new FPoint(0.0f, yOffset));

				bottomPlatePolygon = planToBPViewTransform.TransformPolygon(bottomPlatePolygon);
			}

			return bottomPlatePolygon.CalcBounds();
		}

		/// <summary>
		/// Returns the extents as drawn in an elevation.  This may be drawn mirrored over the X axis (relative to the wall center) for
		/// secondary views and is flipped if needed (see the StartsAtRightEnd for parent poly)
		/// </summary>
		public Polygon4 CalcOpeningElevProjExtents(bool elevation, IWall parentWall)
		{
			// Copies BoundingPoly and mirrors it only for elevation requests with a wall that
			// starts at its right end; other requests return the copy unchanged.
			Polygon4 polygon = new Polygon4(this.BoundingPoly);

			if (elevation && parentWall != null && ((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
			{
				polygon = ((IElevationViewCommonWall)parentWall).MirrorElevation(polygon);
			}

			return polygon;
		}

		public PolygonN CalcOpeningElevProjPolygon(bool elevation, IWall parentWall)
		{
			// Polygon form of the same rule as CalcOpeningElevProjExtents.
			PolygonN polygon = new PolygonN(this.BoundingPoly);

			if (elevation && parentWall != null && ((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
			{
				polygon = ((IElevationViewCommonWall)parentWall).MirrorElevation(polygon);
			}

			return polygon;
		}

		public bool SheetThroughOpening()
		{
			return Properties.SheetThroughOpening;
		}

		public OpeningType Type
		{
			get
			{
				// Maps the property's door and window kinds; every other kind reports as Custom.
				switch (Properties.Type)
				{
					case Daldaren.Shared.DisplayProperties.RoughOpeningProperties.OpeningType.Door:
					{
						return OpeningType.Door;
					}
					case Daldaren.Shared.DisplayProperties.RoughOpeningProperties.OpeningType.Window:
					{
						return OpeningType.Window;
					}
				}
				return OpeningType.Custom;
			}
		}

		/// <summary>
		/// Compares each side of BoundingPoly with a left, top, right and bottom segment built from
		/// its own extents, and sets a holdback flag for each side that matches within tolerance.
		/// </summary>
		public HoldbackDirection ValidHoldbacks()
		{
			HoldbackDirection	flagsReturned = HoldbackDirection.None;

			FRect		boundsRect = new FRect(BoundingPoly.Left(), BoundingPoly.Top(), BoundingPoly.Right(), BoundingPoly.Bottom());
			LineSeg		left = new LineSeg(BoundingPoly.Left(), BoundingPoly.Bottom(), BoundingPoly.Left(), BoundingPoly.Top(), Units.ToleranceDistance);
			LineSeg		top = new LineSeg(BoundingPoly.Left(), BoundingPoly.Top(), BoundingPoly.Right(), BoundingPoly.Top(), Units.ToleranceDistance);
			LineSeg		right = new LineSeg(BoundingPoly.Right(), BoundingPoly.Top(), BoundingPoly.Right(), BoundingPoly.Bottom(), Units.ToleranceDistance);
			LineSeg		bottom = new LineSeg(BoundingPoly.Right(), BoundingPoly.Bottom(), BoundingPoly.Left(), BoundingPoly.Bottom(), Units.ToleranceDistance);

			for (int	side = 0; side < 4; side++)
			{
				// Side order is whatever Polygon4.Side returns, so matching is by segment
				// equivalence and not by index.
				LineSeg	currentBoundingRectangleSide = BoundingPoly.Side(side);
				if (currentBoundingRectangleSide.EquivalentSegment(left))
				{
					flagsReturned |= HoldbackDirection.Left;
				}
				else if (currentBoundingRectangleSide.EquivalentSegment(top))
				{
					flagsReturned |= HoldbackDirection.Top;
				}
				else if (currentBoundingRectangleSide.EquivalentSegment(right))
				{
					flagsReturned |= HoldbackDirection.Right;
				}
				else if (currentBoundingRectangleSide.EquivalentSegment(bottom))
				{
					flagsReturned |= HoldbackDirection.Bottom;
				}
			}

			// Masks the result so only the four side flags can come back.
			return	flagsReturned & HoldbackDirection.All;
		}
		#endregion

		#region Opening display properties

		public float PouredFlooringOffset	{ get { return Properties.PouredFlooringOffset;	} }

		/// <summary>
		/// Updates the offset on the properties, then tells the parent custom component so
		/// dependent data refreshes; the notice is skipped if the parent is not a CustomComponent.
		/// </summary>
		public void SetPouredFlooringOffset(AdditionalHeaderHeightApplication offsetApp,float offset)
		{
			Properties.SetPouredFlooringOffset(offsetApp,offset);

			CustomComponent	comp = ParentComp as CustomComponent;
			if (comp != null)
			{
				comp.PropertiesChanged(Properties);
			}
		}

		#endregion

		#region Drawing

		public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			DrawingBuffer buffer = new DrawingBuffer();
			// Views other than plan and elevation get an empty buffer.
			if (viewType == ViewType.Elevation || viewType == ViewType.Plan)
			{
				GroupPrimitive		primitives = new GroupPrimitive(ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
				// All primitives share the switch mask so they show or hide with the wall's
				// opening display settings.
				Mask				switchValue = GetSwitchMask();

				primitives.Mask = switchValue;

				switch (viewType)
				{
					case ViewType.Plan:
					{
						// Plan corners run primary-left, primary-right, secondary-right,
						// secondary-left, as built by CalcOpeningPlanPolygon.
						Polygon4	corners = CalcOpeningPlanPolygon(parentWall);
						if (corners[0] != null)
						{
							// Doors use the door opening colour; every other type, including
							// custom, draws with the window colour.
							Mask		roBlobTypeMask = Types.MaskDetail(FamilyType.Opening, (Properties.Type == RoughOpeningProperties.OpeningType.Door) ? WallOpeningLineID.Door : WallOpeningLineID.Window);
							PolyLine	outline = new PolyLine(switchValue, new PolygonN(corners));

							outline.FillMask = outline.ColorMask = roBlobTypeMask;
							outline.DrawOrderHint = Primitive.DrawingOrderHint.ElavationBlobOutlines;

							primitives.Primitives.Add(outline);

							// Midpoints of the corner 0–3 and 1–2 edges, i.e. the two ends across
							// the wall thickness, so the line runs through the middle of the wall
							// from one end of the opening to the other.
							PointF	point1 = new PointF((corners[0].X + corners[3].X) / 2, (corners[0].Y + corners[3].Y) / 2);
							PointF	point2 = new PointF((corners[1].X + corners[2].X) / 2, (corners[1].Y + corners[2].Y) / 2);
							Line	cross = new Line(switchValue, point1, point2);

							cross.ColorMask = roBlobTypeMask;
							cross.DrawOrderHint = Primitive.DrawingOrderHint.OpeningAxis;

							primitives.Primitives.Add(cross);
						}
						break;
					}
					case ViewType.Elevation:
					{
						// Draws each fabricated polygon, not the bounding box, coloured by the
						// template's line ID and masked as an elevation blob so hit tests can
						// recognise it.
						foreach	(Polygon4	polygon	in TemplateBeingBuilt.FabricatedSimulatorPolys)
						{
							PolyLine	polyLine = new PolyLine(Types.MaskDetail(FamilyType.CustomComponentROModifiedItem,BuilderLineID.ElevationBlobs),new PolygonN(polygon));
							polyLine.ColorMask = polyLine.FillMask = Types.MaskDetail(FamilyType.CustomComponentROModifiedItem,TemplateBeingBuilt.ColorLineID);

							polyLine.DrawOrderHint = Primitive.DrawingOrderHint.DetailOutlineAtOpenings;
							primitives.Primitives.Add(polyLine);
						}
						break;
					}
				}
				// Labels are added to the same group after the geometry, in both views.
				this.AddLabelPrimitives(primitives, viewType, args);

				buffer.Add(primitives);
			}
			return buffer;
		}

		public Mask GetSwitchMask()
		{
			// Picks the opening mask from the wall's load-bearing and field-framed flags; in panel
			// stacking mode it is replaced by the stacked or unstacked opening mask instead.
			Mask	switchValue = DrawingMaskCache.Openings(((ISimpleWall)parentWall).IsLoadBearing, parentWall.IsFieldFramed);

			if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
			{
				switchValue = (((IStackable)parentWall).IsStacked ? DrawingMaskCache.StackedOpening : DrawingMaskCache.UnStackedOpening);
			}

			return switchValue;
		}

		#endregion

		#region Hittest

		/// <summary>
		/// Returns Single.MaxValue when nothing counts as a hit, including in views other than plan
		/// and elevation.
		/// </summary>
		public float HitTest(ref HitTestDetail detail)
		{
			float closestDistance = detail.ClosestDistance;
			float hitDistance = Single.MaxValue;

			if (detail.ViewType == ViewType.Elevation)
			{
				// In elevation a hit counts only if the closest primitive is an elevation blob and
				// it beats the distance already in the detail.
				float hittestResult = HitTestLastDrawnPrimitiveBuffer(ref detail);
				if (detail.ClosestTypeMask == Types.MaskDetail(BuilderLineID.ElevationBlobs))
				{
					if (hittestResult < closestDistance)
					{
						hitDistance = hittestResult;
					}
				}
			}
			else if (detail.ViewType == ViewType.Plan)
			{
				// In plan any hit within the current closest distance is reported with a
				// sixty-fourth-inch tolerance added to it.
				hitDistance = HitTestLastDrawnPrimitiveBuffer(ref detail);
				if (hitDistance <= closestDistance)
				{
					hitDistance += Units.TolSixtyFourthInchToInternal;
				}
			}
			return hitDistance;
		}

		public HitTestConstraintType HitTestConstraint
		{
			get
			{
				return HitTestConstraintType.WallClockwiseNaturalOrder;
			}
		}

		/// <summary>
		/// Only elevation line tests with a parent can succeed, and only when the hit primitive is
		/// an elevation blob.
		/// </summary>
		public bool	HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
		{
			bool	found = false;

			if (Parent != null && detail.ViewType == ViewType.Elevation)
			{
				if (LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
				{
					if (detail.ClosestTypeMask == Types.MaskDetail(BuilderLineID.ElevationBlobs))
					{
						found = true;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Same rules as HitTestLine, applied to a rectangle, with onlyInside passed through to the
		/// buffer test.
		/// </summary>
		public bool	HitTestRectangle(ref	HitTestDetail detail, FRect rectangle, bool onlyInside)
		{
			bool	found = false;

			if (Parent != null && detail.ViewType == ViewType.Elevation)
			{
				if (RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
				{
					if (detail.ClosestTypeMask == Types.MaskDetail(BuilderLineID.ElevationBlobs))
					{
						found = true;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Returns a zero-length segment at the bounding box centre, at depth -1, whatever segment
		/// is requested.
		/// </summary>
		public LineSeg3D LineSegment(EntitySegment entitySegment)
		{
			FPoint center = BoundingPoly.Centre();
			return new LineSeg3D(new Point3D(center, -1.0f), new Point3D(center, -1.0f));
		}

		#endregion

		#region Serialization

		/// <summary>
		/// All fields are written and read by SerializeHelper; the private constructor below is the
		/// one the serialization runtime calls.
		/// </summary>
		public void	GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut (this, info, context);
		}

		private	CustomComponentRoughOpening	(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion

		#region ICustomComponentElevationBlob Interface

		public List<PolygonN> BlobPolys
		{
			get
			{
				// Always a single polygon, the bounding box, not the individual fabricated
				// polygons.
				return new List<PolygonN>{ new PolygonN(this.BoundingPoly) };
			}
		}

		public Region2DCollection UsedRegions
		{
			get
			{
				// One region per blob polygon, so currently a single region covering the bounding
				// box.
				Region2DCollection usedRegions = new Region2DCollection();
				foreach (PolygonN currentPoly in this.BlobPolys)
				{
					usedRegions.Add(new Region2DCollection(currentPoly));
				}
				return usedRegions;
			}
		}

		public LormeNix.DisplayProperties.DisplayPropertiesBase BlobDisplayProperties
		{
			get
			{
				// Wraps the current properties for display; they are marked read-only when the
				// wall is locked or the parent component was modified by the user.
				var	currentProperties = new DisplayCustomComponentRoughOpeningProperties(this.Properties, true);

				if ((this.parentWall != null && this.parentWall.IsLocked) || (ParentComp != null && ParentComp.UserModified))
				{
					currentProperties.ReadOnly = true;
				}
				return (LormeNix.DisplayProperties.DisplayPropertiesBase)currentProperties;
			}
			set
			{
				// Properties that are equivalent to the current ones are ignored, so nothing is
				// notified for a no-op edit.
				var props = value.GetBaseProperties() as CustomComponentRoughOpeningProperties;
				if (!templateBeingBuilt.ComponentProperties.EquivalentProperties(props))
				{
					// The template's properties are swapped before the label text refresh, because
					// UpdateLabelText reads the new label from Properties.
					templateBeingBuilt.ComponentProperties = props;
					(this.Parent as CustomComponent).PropertiesChanged(props);
					this.UpdateLabelText();
				}
			}
		}

		public bool FabricateMembers(bool fabricateOnPrimary)
		{
			// No children to fabricate in a RO
			return true;
		}

		/// <summary>
		/// Returns false for any properties object that is not rough-opening properties.
		/// </summary>
		public bool EquivalentProperties(LormeNix.DisplayProperties.PropertiesBase propsToCompare)
		{
			bool propertiesEqual = false;
			if (propsToCompare is CustomComponentRoughOpeningProperties)
			{
				propertiesEqual = this.Properties.EquivalentProperties(propsToCompare as ICustomComponentMemberProperties);
			}

			return propertiesEqual;
		}

		public FPoint GetLabelLocation(IWoodWall parentWall, ViewType viewGettingFor, ILabel label)
		{
			// Without build information on the template both views return a default point.
			if (this.TemplateBeingBuilt.HasBuildInformation)
			{
				switch (viewGettingFor)
				{
					case ViewType.Plan:
					{
						LineSeg planView = new LineSeg();
						Polygon4 planViewPoly = CalcOpeningPlanPolygon(parentWall);
						if (planViewPoly != null)
						{
							// Corner 1 to 3 is used when it overlaps the wall's secondary line
							// segment within tolerance; otherwise corner 0 to 2.
							LineSeg viewWiseRight = new LineSeg(planViewPoly[1], planViewPoly[3]);
							LineSeg viewWiseLeft = new LineSeg(planViewPoly[0], planViewPoly[2]);
							LineSeg overlap;

							if (viewWiseRight.Overlap(((CommonWall)parentWall).SecondaryLineSegment, Units.ToleranceDistance, out overlap, 0.0025f))
							{
								planView = viewWiseRight;
							}
							else
							{
								planView = viewWiseLeft;
							}
						}
						// Label sits at the midpoint of the chosen segment; a null plan polygon
						// leaves it at the midpoint of a default segment.
						return planView.FindPointProportionFromEnd(0.5f);
					}

					case ViewType.Elevation:
					{
						var	position = new PointF();

						// Horizontal centre of the box, mirrored when the wall starts at its right
						// end; the wall then fixes the final elevation position.
						position.X = (BoundingPoly.Left() + BoundingPoly.Right()) / 2.0f;

						if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
						{
							position.X = ((ISimpleWall)parentWall).MirrorElevation(position.X);
						}


						return (parentWall as IWall).SetElevationLabelPosition(label, position).Location;
					}
				}
			}
			return new FPoint();
		}

		public LineSeg GetLabelConstrainSeg(IWoodWall parentWall, ViewType viewIn)
		{
			// Only plan view has a constraint segment, chosen by the same overlap rule as
			// GetLabelLocation; other views get a default segment.
			if (this.TemplateBeingBuilt.HasBuildInformation && viewIn == ViewType.Plan)
			{
				LineSeg planView = new LineSeg();
				Polygon4 planViewPoly = CalcOpeningPlanPolygon(parentWall);
				if (planViewPoly != null)
				{
					LineSeg viewWiseRight = new LineSeg(planViewPoly[1], planViewPoly[3]);
					LineSeg viewWiseLeft = new LineSeg(planViewPoly[0], planViewPoly[2]);
					LineSeg overlap;

					if (viewWiseRight.Overlap(((CommonWall)parentWall).SecondaryLineSegment, Units.ToleranceDistance, out overlap, 0.0025f))
					{
						planView = viewWiseRight;
					}
					else
					{
						planView = viewWiseLeft;
					}
				}
				return planView;
			}
			return new LineSeg();
		}

		/// <summary>
		/// Reports the opening for material data: one opening, one header ply, and header, swing,
		/// king stud and trimmer fields filled with the localised "none" text.
		/// </summary>
		public OpeningMaterialData GetOpeningData()
		{
			OpeningMaterialData modifierData = new OpeningMaterialData();

			modifierData.OpeningLabel		= Properties.Label;
			// Assumes Parent is a CustomComponent.
			modifierData.OpeningParentLabel = (this.Parent as CustomComponent).TemplateName;
			modifierData.Quantity			= 1;
			modifierData.HeaderPlies		= 1;
			modifierData.HeaderLabel		= Strings.Text(Strings.ID.NONE);
			modifierData.HeaderMaterial		= Strings.Text(Strings.ID.NONE);
			modifierData.Width				= Properties.RoughOpeningWidth;
			modifierData.Height 			= Properties.RoughOpeningHeight;
			modifierData.HeaderHeight		= Properties.RoughOpeningTopHeight;
			modifierData.DoorSwing			= Strings.Text(Strings.ID.NONE);
			modifierData.KingStudQuantity	= Strings.Text(Strings.ID.NONE);
			modifierData.TrimmerQuantity	= Strings.Text(Strings.ID.NONE);

			if (Properties.Type == RoughOpeningProperties.OpeningType.Door)
			{
				modifierData.OpeningType		= OpeningMemberCategory.Doors;
			}
			else if (Properties.Type == RoughOpeningProperties.OpeningType.Window)
			{
				modifierData.OpeningType		= OpeningMemberCategory.Windows;
			}
			else
			{
				modifierData.OpeningType		= OpeningMemberCategory.Custom;
			}

			return modifierData;
		}

		public Polygon4	CalcOpeningPlanPolygon(IWall parentWall)
		{
			Polygon4	returning = null;
			// With no wall or no build information an empty polygon is returned instead of null.
			if (parentWall == null || !templateBeingBuilt.HasBuildInformation)
			{
				returning = new Polygon4();
			}
			else
			{
				PlanViewTransformer	transformer = ((IElevationViewCommonWall)parentWall).PlanViewTransformer;
				LineEq outsideLine = ((ISimpleWall)parentWall).PrimaryLine;
				LineEq insideLine = ((ISimpleWall)parentWall).SecondaryLine;

				// Maps the box's left and right x (at y 0) through the plan transformer and
				// projects each onto the primary and secondary wall lines, giving a footprint
				// across the full wall thickness.
				returning = new Polygon4(outsideLine.Project(transformer.Move(new PointF(BoundingPoly.Left(), 0))),
										 outsideLine.Project(transformer.Move(new PointF(BoundingPoly.Right(), 0))),
										 insideLine.Project (transformer.Move(new PointF(BoundingPoly.Right(), 0))),
										 insideLine.Project (transformer.Move(new PointF(BoundingPoly.Left(), 0))));
			}

			return returning;
		}

		public WallOpeningLineID LineID
		{
			get
			{
				// Based on ComponentType, not the opening Type: doors map to Door and everything
				// else to Window.
				if (this.Properties.ComponentType == ComponentBuilderOpeningType.Door)
				{
					return WallOpeningLineID.Door;
				}
				else
				{
					return WallOpeningLineID.Window;
				}
			}
		}
		#endregion

		#region IContainMultipleLabels

		string IContainsMultipleLabels.GetLabelTemplateForView(ViewType view, string labelTemplate)
		{
			//This should never get called overriding the template is not supported
			return String.Empty;
		}

		IList<ILabel> IContainsMultipleLabels.GetLabelsForView(ViewType view)
		{
			List<ILabel> returning = new List<ILabel>();
			// Both the bottom-plate and elevation labels are returned for elevation views; the
			// plan label only for plan views.
			if ((view & ViewType.Plan) == ViewType.Plan && planLabel != null)
			{
				returning.Add(planLabel);
			}

			if ((view & ViewType.Elevation) == ViewType.Elevation && bottomPlateViewLabel != null)
			{
				returning.Add(bottomPlateViewLabel);
			}

			if ((view & ViewType.Elevation) == ViewType.Elevation && elevationLabel != null)
			{
				returning.Add(elevationLabel);
			}

			return returning;
		}

		void IContainsMultipleLabels.LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
		{
			// Only this opening's own labels are handled: the template records the new properties,
			// then the parent wall is notified so it redraws.
			if (oldLabel == this.planLabel || oldLabel == this.bottomPlateViewLabel || oldLabel == this.elevationLabel)
			{
				templateBeingBuilt.LabelPropertyChanged(oldLabel, newLabelProperties);
				((IEntityParent)this.parentWall).EntityChanged(oldLabel, EntityChangeType.All);
			}
		}

		Type IContainsMultipleLabels.LabelSettingsTypeForLabel(ILabel label)
		{
			// The elevation label has its own settings type; plan and bottom-plate labels share
			// the rough-opening settings.
			if(label == this.ElevationLabel)
			{
				return typeof(DisplayElevationROLabelSettings);
			}
			return typeof(DisplayRoughOpeningLabelSettings);
		}

		bool IContainsMultipleLabels.LabelsTextCanDiffer
		{
			get
			{
				return true;
			}
		}

		void IContainsMultipleLabels.PrepareLabelsForView(ViewType view)
		{
		}

		void IContainsMultipleLabels.ResetLabelPositions(ViewType view)
		{
			// Pinned labels keep their position; every other label present for the view is moved
			// and announced as changed.
			if ((view & ViewType.Plan) == ViewType.Plan && this.planLabel != null && !planLabel.IsPinned)
			{
				this.planLabel.MoveLocation();
				this.EntityChanged(this.planLabel, EntityChangeType.All);
			}

			if ((view & ViewType.Elevation) == ViewType.Elevation && bottomPlateViewLabel != null && !bottomPlateViewLabel.IsPinned)
			{
				this.bottomPlateViewLabel.MoveLocation();
				this.EntityChanged(this.bottomPlateViewLabel, EntityChangeType.All);
			}

			if ((view & ViewType.Elevation) == ViewType.Elevation && elevationLabel != null && !elevationLabel.IsPinned)
			{
				this.elevationLabel.MoveLocation();
				this.EntityChanged(this.elevationLabel, EntityChangeType.All);
			}
		}

		public bool IsDynamicallyLabelled(Type labelSettingsType)
		{
			return false;
		}
		#endregion

		#region IEntityLabel
		string IEntityLabel.EntityLabelType
		{
			get
			{
				// Label type is keyed on the template's runtime type name.
				return this.templateBeingBuilt.GetType().ToString();
			}
		}

		LocationLabel IEntityLabel.GetDefaultLabelLocation(ILabel labelToGetFor)
		{
			//The plan label is handled in the GetLabelLocation for Multiple Label,
			//but doesn't work for ROs without the manual check
			if (labelToGetFor == planLabel)
			{
				// Forces centre justification before positioning, then lets the wall place it
				// parallel to its primary side when a wall exists.
				planLabel.HJust = LabelProperties.HJustification.Center;

				FPoint labelLocation = this.GetLabelLocation(parentWall, ViewType.Plan, labelToGetFor);

				if (parentWall != null)
				{
					return this.parentWall.SetLabelParallelPositionProperties(CommonWallProperties.WallSide.Primary, (PointF)labelLocation, labelToGetFor);
				}
				else
				{
					return new LocationLabel(new FPoint(labelLocation.X, labelLocation.Y));
				}
			}
			else if (labelToGetFor == bottomPlateViewLabel)
			{
				FPoint labelLocation = this.GetLabelLocation(parentWall, ViewType.Elevation, labelToGetFor);

				// The elevation position is mirrored once more here when the wall starts at its
				// right end, and the label is centred both ways.
				if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
				{
					labelLocation = ((IElevationViewCommonWall)parentWall).MirrorElevation(labelLocation);
				}

				return new LocationLabel(new FPoint(labelLocation.X, labelLocation.Y))
				{
					HJust = LabelProperties.HJustification.Center,
					VJust = LabelProperties.VJustification.Center
				};
			}
			else if(labelToGetFor == elevationLabel)
			{
				//The bounds of the fabricated polys are used; other bounding boxes drag in extra items like wall ends.
				float xLeft= float.MaxValue;
				float xRight = float.MinValue;
				float yBottom = float.MaxValue;
				float yTop = float.MinValue;

				foreach (Polygon4 p in this.templateBeingBuilt.FabricatedSimulatorPolys)
				{
					xLeft = Math.Min(p.Left(), xLeft);
					xRight = Math.Max(p.Right(), xRight);
					yBottom = Math.Min(p.Bottom(), yBottom);
					yTop = Math.Max(p.Top(), yTop);
				}

				FPoint loc = new FPoint((xRight + xLeft) / 2, (yTop + yBottom) / 2);

				float rotation = 0;
				LabelProperties.HJustification hJust = LabelProperties.HJustification.Center;
				LabelProperties.VJustification vJust = LabelProperties.VJustification.Center;

				return new LocationLabel(loc, rotation, hJust, vJust);
			}
			// Labels that do not belong to this opening get no default location.
			return null;
		}

		LineSeg IEntityLabel.GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
		{
			return this.GetLabelConstrainSeg(this.parentWall, vt);
		}

		bool IEntityLabel.IsMyLabel(ILabel label)
		{
			// Identity comparison against the three label fields.
			return label == this.planLabel || label == this.bottomPlateViewLabel || label == this.elevationLabel;
		}

		public	ILabel	Label
		{
			get { return	planLabel; }
			// Setting a label reapplies the wall's opening label mask to every label present.
			set
			{
				planLabel = value;
				this.SetLabelMasks();
			}
		}

		public ILabel BottomPlateViewLabel
		{
			get
			{
				// Created on first read as a copy of the plan label and registered as an added
				// entity, so it exists only once a plan label does.
				if (this.bottomPlateViewLabel == null && this.Label != null)
				{
					bottomPlateViewLabel = this.Label.CreateCopy(this);
					this.EntityAdded(bottomPlateViewLabel);
				}

				// A label made in another sub-view is re-initialised for the bottom-plate view
				// each time it is read with a wall present.
				if (this.bottomPlateViewLabel != null && this.bottomPlateViewLabel.SubViewCreatedIn != SubViewType.BottomPlateView && this.parentWall != null)
				{
					parentWall.InitElevationLabel(this.bottomPlateViewLabel, SubViewType.BottomPlateView);
				}

				return this.bottomPlateViewLabel;
			}
			set
			{
				 bottomPlateViewLabel = value;
				this.SetLabelMasks();
			}
		}

		Type IEntityLabel.LabelSettingsType
		{
			get
			{
				return typeof(DisplayRoughOpeningLabelSettings);
			}
		}
		#endregion

		#region IEntityLabel

		public EntityLabelAppCat LabelApplicationCategory
		{
			get
			{
				return EntityLabelAppCat.RoughOpeningLabel;
			}
		}
		#endregion

		#region IEntityContainer

		/// <summary>
		/// The opening holds no child entities: adds and removes are refused, lookup finds nothing
		/// and the collection is always new and empty.
		/// </summary>
		bool IEntityContainer.AddEntity(IEntity e)
		{
			return false;
		}
		bool IEntityContainer.AddEntityWithoutSettingParentContainer(IEntity e)
		{
			return false;
		}

		IEntity IEntityContainer.FindClosestOfType(ref HitTestDetail detail)
		{
			return null;
		}

		EntityCollection IEntityContainer.InternalEntities
		{
			get
			{
				return	new EntityCollection();
			}
		}

		bool IEntityContainer.RemoveEntity(IEntity e)
		{
			return false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// For each existing label: recompute its location, apply the wall's label mask if there is
		/// a wall, and notify Parent, which must be non-null here.
		/// </summary>
		public void UpdateLabel()
		{
			if (planLabel != null)
			{
				planLabel.MoveLocation();

				if (this.parentWall != null)
				{
					planLabel.Mask = this.parentWall.OpeningLabelSwitchMask;
				}

				this.Parent.EntityChanged(planLabel, EntityChangeType.All);
			}

			if (bottomPlateViewLabel != null)
			{
				bottomPlateViewLabel.MoveLocation();

				if (this.parentWall != null)
				{
					bottomPlateViewLabel.Mask = this.parentWall.OpeningLabelSwitchMask;
				}

				this.Parent.EntityChanged(bottomPlateViewLabel, EntityChangeType.All);
			}

			if (elevationLabel != null)
			{
				elevationLabel.MoveLocation();

				if (this.parentWall != null)
				{
					elevationLabel.Mask = this.parentWall.OpeningLabelSwitchMask;
				}

				this.Parent.EntityChanged(elevationLabel, EntityChangeType.All);
			}

		}

		/// <summary>
		/// Same mask rule as UpdateLabel without moving labels; skipped for every label when there
		/// is no wall.
		/// </summary>
		public void SetLabelMasks()
		{
			if (this.Label != null && this.parentWall != null)
			{
				this.Label.Mask = this.parentWall.OpeningLabelSwitchMask;
			}
			if (bottomPlateViewLabel != null && parentWall != null)
			{
				bottomPlateViewLabel.Mask = parentWall.OpeningLabelSwitchMask;
			}
			if (elevationLabel != null && parentWall != null)
			{
				elevationLabel.Mask = parentWall.OpeningLabelSwitchMask;
			}
		}

		/// <summary>
		/// Updates the label string if it hasn't been edited for this label.
		/// </summary>
		public void UpdateLabelText()
		{
			// Each label is handled independently; null ones are skipped.
			this.UpdateLabelText(planLabel);
			this.UpdateLabelText(bottomPlateViewLabel);
			this.UpdateLabelText(elevationLabel);
		}

		private void UpdateLabelText(ILabel labelToUpdate)
		{
			// User-edited labels keep their text, and labels already matching Properties.Label
			// raise no change event.
			if (labelToUpdate != null && !labelToUpdate.EditedByUser && labelToUpdate.Text != this.Properties.Label)
			{
				//NOTE- Setting the text doesn't update GUI so raising the event does it
				labelToUpdate.Text = this.Properties.Label;
				this.EntityChanged(labelToUpdate, EntityChangeType.All);
			}
		}

		#endregion

		#region IBelongInWall

		IEntity IBelongInWall.CreateCopy()
		{
			// Uses the copy constructor, so the copy gets its own cloned template and labels.
			return new CustomComponentRoughOpening(this);
		}

		IWall IBelongInWall.ParentWall
		{
			get
			{
				return this.parentWall;
			}
		}
		#endregion

		#region ICustomComponentOpenings

		/// <summary>
		/// These three calls assume the parent component is a CustomComponent.
		/// </summary>
		public string ComponentHeaderMaterial()
		{
			return (ParentComp as CustomComponent).ComponentHeaderMaterial();
		}

		public string ComponentHeaderMaterialPly()
		{
			return (ParentComp as CustomComponent).ComponentHeaderMaterialPly();
		}

		public bool ComponentHasSingleHeader()
		{
			return (ParentComp as CustomComponent).HasSingleHeader();
		}

		public	IWall	ParentWall
		{
			get
			{
				return parentWall;
			}
		}

		/// <summary>
		/// Same properties object as Properties, cast to the base rough-opening type.
		/// </summary>
		public RoughOpeningProperties	OpeningProperties	{	get { return templateBeingBuilt.ComponentProperties as RoughOpeningProperties;}}

		public	ILabel	ElevationLabel
		{
			get { return	elevationLabel; }
			set
			{
				elevationLabel = value;
				this.SetLabelMasks();
			}
		}
		#endregion

		#region IModelDataProvider Members

		IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
		{
			// Only opening data is offered, whatever the view or entity.
			yield return ModelDataGroup.Opening;
		}

		void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
		{
			if (groupType == ModelDataGroup.Opening)
			{
				// Expects exactly one entry, of type ModelDataOpening; Single throws on none or
				// several, and Cast on another type.
				ModelDataOpening openingData = data.Cast<ModelDataOpening>().Single();
				openingData.HeaderMaterial = this.ComponentHeaderMaterial();
				openingData.Width = this.Properties.TrueOpeningWidth;
				openingData.Height = this.Properties.RoughOpeningHeight;
				openingData.Type = this.Properties.Type.ExtractDisplayName();
				// Reads the wall label through IEntityLabel, so the parent wall must implement it
				// and have a label.
				openingData.WallLabel = ((IEntityLabel)this.ParentWall).Label.Text;
				// Doors report the true opening height as header height; windows and custom
				// openings report the true top height.
				if ( this.Properties.Type == RoughOpeningProperties.OpeningType.Door )
				{
					openingData.HeaderHeight =this.Properties.TrueOpeningHeight;
				}
				else
				{
					openingData.HeaderHeight = this.Properties.TrueOpeningTopHeight;
				}
			}
		}
		#endregion
	}
}
