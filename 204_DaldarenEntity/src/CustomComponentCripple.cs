/*
 * Turns a cripple template's fabricated polygons into wood wall members inside the parent wall and
 * presents the result as an elevation blob that can be drawn and selected. FabricateMembers drives
 * the build: it checks the template zone, then places top and bottom nailers (or padding when the
 * height is too small), then flush cripples at each side, then cripples along repeated vertical
 * lines. Each created member is added to the parent container and to the members list. Later steps
 * read that list to trim bounds, skip overlaps and report used regions. Geometry is mirrored with
 * MirrorElevation whenever the parent wall starts at its right end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;

using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
	/// <summary>
	/// This is a custom component for a Wood Wall only.
	/// </summary>
	[Serializable]
	public class CustomComponentCripple : EntityBase,
		IDraw,
		ISelectable,
		IPersist,
		ISerializable,
		ICustomComponentElevationBlob,
		IEntity,
		ICloneable,
		ISupportedModes,
		IEntityID
	{
		//This is the template that was built for this custom component to use to help fabricate the internal objects
		private readonly ComponentTemplateCrippleMember templateBeingBuilt;
        
		/// <summary>
		/// Convenience member to get the name of this Member
		/// </summary>
		public string MemberName => templateBeingBuilt.ComponentProperties.ComponentName;

		/// <summary>
		/// The template member the cripple was built from (a shoulder reads where it stands).
		/// </summary>
		internal ComponentTemplateCrippleMember TemplateMember => templateBeingBuilt;

		// Utility get method for the Cripple Props.
		internal CustomComponentCrippleProperties Properties
		{
			get
			{
				// The template holds its properties under the general ComponentProperties type, so
				// the as-cast yields null when properties of another type are stored there.
				CustomComponentCrippleProperties properties = templateBeingBuilt.ComponentProperties as
					CustomComponentCrippleProperties;

				return properties;
			}
		}

		/// <summary>
		/// Utility used for extraction of the parent wall.
		/// </summary>
		private IWoodWall ParentWall =>
			FindParent<IWoodWall>();
        
		/// <summary>
		/// These shorthands re-read Properties on every access, so they follow the template's
		/// current properties after the BlobDisplayProperties setter replaces them.
		/// </summary>
		private float CrippleSpacing => Properties.CrippleSpacing;
		private NonDesignMaterialSelection TopNailerMaterial => Properties.TopNailerMaterial;
		private NonDesignMaterialSelection BottomNailerMaterial => Properties.BottomNailerMaterial;

		/// <summary>
		/// Bounding box of every corner of every simulator polygon. For example, polygons spanning
		/// x 0–10 and 12–20, both with y 0–8, give a box from 0 to 20 by 0 to 8. The result is
		/// unmirrored, so callers mirror it themselves when the wall starts at its right end.
		/// </summary>
		private Polygon4 BoundingPoly
		{
			get
			{
				PolygonN polyPts = new PolygonN();
				foreach (Polygon4 poly in templateBeingBuilt.FabricatedSimulatorPolys)
				{
					polyPts.AddPoint(poly.TopLeft());
					polyPts.AddPoint(poly.TopRight());
					polyPts.AddPoint(poly.BottomRight());
					polyPts.AddPoint(poly.BottomLeft());
				}

				// BoundingBox yields four corners, which are copied in index order into the
				// Polygon4.
				PolygonN b_box = polyPts.BoundingBox();

				return new Polygon4(b_box[0], b_box[1], b_box[2], b_box[3]);
			}
		}
		private NonDesignMaterialSelection CrippleMaterial => Properties.CrippleMaterial;
		/// <summary>
		/// Area of the simulator polygons not yet taken by a fabricated member: the union of every
		/// polygon with each member's polygon cut out. While members is empty, this is the whole
		/// blob area.
		/// </summary>
		public Region2DCollection CrippleBuildRegion
		{
			get
			{
				Region2DCollection usedRegion = new Region2DCollection();
				foreach (Polygon4 simulatorPoly in templateBeingBuilt.FabricatedSimulatorPolys)
				{
					usedRegion.Add(new Region2DCollection(new PolygonN(simulatorPoly)));
				}

				foreach (IWoodWallMember member in members)
				{
					usedRegion.Remove(new Region2DCollection(member.Poly));
				}

				return usedRegion;
			}
		}

		public CrippleType Type => Properties.AssemblyType;

		/// <summary>
		/// True when cripples sit beside studs, meaning the layout is AdjacentStuds or the type is
		/// a blocking panel. In either case cripple member creation must also be switched on.
		/// </summary>
		public bool LayoutWithStuds => (Properties.Layout == CrippleLayout.AdjacentStuds ||
										Type == CrippleType.BlockingPanel) &&
									   Properties.CreateCrippleMembers;

		/// <summary>
		/// The top nailer shoulder option is forced to None unless a top nailer is requested or the
		/// assembly is a through cripple. Through cripples get a top nailer regardless of
		/// CreateTopNailer, matching FabricateNailers.
		/// </summary>
		internal NailerOverShoulderOptions RunningTopNailerThroughShoulder
		{
			get
			{
				if (Properties.CreateTopNailer || Type == CrippleType.ThroughCripple)
				{
					return Properties.RunTopNailerOverShoulderMembers;
				}

				return NailerOverShoulderOptions.None;
			}
		}

		/// <summary>
		/// Bottom nailers run under shoulders only for through cripples that both create a bottom
		/// nailer and have the option set; every other type reports false.
		/// </summary>
		internal bool RunningBottomNailerThroughShoulder => Properties.RunBottomNailerUnderShoulderMembers
															&& Properties.CreateBottomNailer && Type == CrippleType.ThroughCripple;

		/// <summary>
		/// Build a new Member
		/// </summary>
		/// <param name="memberBeingBuilt"></param>
		public CustomComponentCripple(ComponentTemplateCrippleMember memberBeingBuilt)
		{
			templateBeingBuilt = memberBeingBuilt;
		}
		/// <summary>
		/// Ctor for serialization use only 
		/// </summary>
		private CustomComponentCripple()
		{
		}
		/// <summary>
		/// Members created by this component, filled by FabricateMember and
		/// FabricateMemberIntersectSlopeSill. Bounding, overlap and region logic read them
		/// afterwards. The field is marked NonSerialized.
		/// </summary>
		[NonSerialized]
		private List<IWoodWallMember> members = new List<IWoodWallMember>();
		/// <summary>
		/// Set from FabricateMembers' argument and copied into the WallMemberProperties of each
		/// member built afterwards.
		/// </summary>
		[NonSerialized]
		private bool fabricateOnPrimary = true;
		#region IEntity
		public override string EntityName => Properties.ComponentName;

		public override string EntityTypeName => Strings.Text(Strings.ID.Type_CustomComponentWoodWallCripple);

		#endregion IEntity

		#region MaskLineIDs
		/// <summary>
		/// Registers this family's line ID enum and gives the CrippleAssembly line a default style
		/// built from black and a translucent purple (alpha 85 out of 255).
		/// </summary>
		public override bool RegisterLocalMaskEnums()
		{
			Types.RegisterEntityEnum(FamilyType.CustomComponent_Cripple, typeof(BuilderLineID));
			Color maskColor = Color.FromArgb(85, Color.Purple);
			Types.RegisterDefaultColorStyle(FamilyType.CustomComponent_Cripple, BuilderLineID.CrippleAssembly,
				Color.Black, maskColor, null);
			return true;
		}
		#endregion

		#region IDraw
		/// <summary>
		/// Only the elevation view draws anything; other views get an empty buffer. Each simulator
		/// polygon becomes a polyline tagged with the ElevationBlobs mask, which the hit tests
		/// below check for.
		/// </summary>
		public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			DrawingBuffer buf = new DrawingBuffer();

			if (viewType == ViewType.Elevation)
			{
				GroupPrimitive group = new GroupPrimitive(ID, Primitive.VisibilityCheckType.DoNotTranslateCoords);
                
				foreach (Polygon4 poly in templateBeingBuilt.FabricatedSimulatorPolys)
				{
					PolyLine polyline = new PolyLine(Types.MaskDetail(FamilyType.CustomComponent_Cripple, BuilderLineID.ElevationBlobs), new PolygonN(poly));
					// Stroke and fill both use the template's ColorLineID mask, so each blob is
					// filled in that line's color.
					polyline.ColorMask = polyline.FillMask = Types.MaskDetail(FamilyType.CustomComponent_Cripple, templateBeingBuilt.ColorLineID);
					polyline.DrawOrderHint = Primitive.DrawingOrderHint.Normal;
					group.Primitives.Add(polyline);
				}

				buf.Add(group);
			}
			return buf;
		}
		#endregion

		#region ISelectable
		/// <summary>
		/// Do a hit test on this object to see if the point is within its bounds.
		/// </summary>
		/// <param name="detail">The hit test details</param>
		/// <returns>
		/// The distance from the test point to the location on the entity.
		/// </returns>
		public float HitTest(ref HitTestDetail detail)
		{
			// The distance held before this test; the blob only counts when it is closer than
			// whatever was already nearest.
			float originalDistance = detail.ClosestDistance;
			float distance = float.MaxValue;

			if (detail.ViewType == ViewType.Elevation)
			{
				// Tests the polylines produced by GetDrawingBuffer; the mask of the nearest
				// primitive is then read back from detail.
				float blobDist = HitTestLastDrawnPrimitiveBuffer(ref detail);
				// Now we check to see if the blob won...if it did, we set the return value to be zero
				// in order to insure that this entity trumps any wall that it may have been cut from
				if (detail.ClosestTypeMask == Types.MaskDetail(BuilderLineID.ElevationBlobs) && blobDist < originalDistance)
				{
					distance = blobDist;
				}
			}

			// float.MaxValue means no hit, which is also the result in every view other than
			// elevation.
			return distance;
		}
		/// <summary>
		/// Constraint to use in the transformation matrix as a point hit test on the entity.
		/// </summary>
		public HitTestConstraintType HitTestConstraint => HitTestConstraintType.Point;
        
        /// <summary>
        /// This method will test the given line segment against all geometry and return the closest one to
        /// the given segment.
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="lineSegment"></param>
        /// <returns></returns>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            // A line hit counts when all three conditions hold: the entity has a parent, the view
            // is elevation, and the closest crossed primitive carries the ElevationBlobs mask.
            // Without a parent nothing is tested.
            bool hitTest = false;
            if (Parent != null)
            {
                if (detail.ViewType == ViewType.Elevation)
                {
                    if (LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
                    {
                        if (detail.ClosestTypeMask == Types.MaskDetail(BuilderLineID.ElevationBlobs))
                        {
                            hitTest = true;
                        }
                    }
                }
            }
            return hitTest;
        }
        /// <summary>
        /// Uses the same gating as HitTestLine; onlyInside is passed straight through to
        /// RectangleHitTestLastDrawn.
        /// </summary>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool hitTest = false;
            if (Parent != null)
            {
                if (detail.ViewType == ViewType.Elevation)
                {
                    if (RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
                    {
                        if (detail.ClosestTypeMask == Types.MaskDetail(BuilderLineID.ElevationBlobs))
                        {
                            hitTest = true;
                        }
                    }
                }
            }
            return hitTest;
        }
		/// <summary>
		/// Returns a zero-length segment at the bounding box centre, at depth -1, when simulator
		/// polygons exist, and a default segment otherwise.
		/// </summary>
		public LineSeg3D LineSegment(EntitySegment entitySegment)
		{
			// Keeps BoundingPoly from building a box out of an empty polygon list.
			if (templateBeingBuilt.FabricatedSimulatorPolys != null &&
				templateBeingBuilt.FabricatedSimulatorPolys.Count > 0)
			{
				FPoint centre = BoundingPoly.Centre();
				return new LineSeg3D(new Point3D(centre, -1), new Point3D(centre, -1));
			}

			return new LineSeg3D();
		}
		#endregion

		#region Serialization
		/// <summary>
		/// ISerializable interface method to provide custom serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// SerializeHelper writes the object's state; members and fabricateOnPrimary carry the
			// NonSerialized attribute.
			SerializeHelper.DataOut(this, info, context);
		}
		/// <summary>
		/// Build from custom serialized blob
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private CustomComponentCripple(SerializationInfo info, StreamingContext context)
		{
			// Deserialization constructor required by ISerializable; SerializeHelper restores
			// state from info.
			SerializeHelper.DataIn(this, info, context);
		}
		#endregion

		#region IElevationBlob interface methods
		/// <summary>
		/// Returns the simulator polygons of this component as blob polygons.
		/// </summary>
		public List<PolygonN> BlobPolys
		{
			// Builds a fresh list on each call: one PolygonN per simulator polygon, in template
			// order and unmirrored.
			get
			{
				List<PolygonN> blobs = new List<PolygonN>();

				foreach (Polygon4 poly in templateBeingBuilt.FabricatedSimulatorPolys)
				{
					blobs.Add(new PolygonN(poly));
				}

				return blobs;
			}
		}

		/// <summary>
		/// Regions this component occupies. These are the member regions, plus the whole blob for
		/// line-based layouts. For AdjacentStuds with the OnSingleStud flush option, the open end
		/// pieces of the bounding box beside the members are added as well.
		/// </summary>
		public Region2DCollection UsedRegions
		{
			get
			{
				Region2DCollection usedRegions = new Region2DCollection();

				foreach (IWoodWallMember member in members)
				{
					usedRegions.Add(member.Regions);
				}

				// Blocking panels and components without cripple members report only the member
				// regions.
				if (Type == CrippleType.BlockingPanel || !Properties.CreateCrippleMembers)
				{
					return usedRegions;
				}

				// Line-based layouts claim the whole blob, mirrored into wall coordinates when the
				// wall starts at its right end.
				if (Properties.Layout != CrippleLayout.AdjacentStuds)
				{
					foreach (PolygonN simulatorPoly in BlobPolys)
					{
						PolygonN poly = simulatorPoly;
						if (ParentWall.StartsAtRightEnd)
						{
							poly = ParentWall.MirrorElevation(poly);
						}
						usedRegions.Add(new Region2DCollection(poly));
					}
				}
				else
				{
					// AdjacentStuds with any flush option other than OnSingleStud adds nothing
					// beyond the members.
					if (Properties.FlushOption != FlushCrippleOption.OnSingleStud)
					{
						return usedRegions;
					}

					// The bounding box minus the member regions leaves the open pieces between and
					// beside the members.
					Region2DCollection studsBlockRegion = new Region2DCollection(new PolygonN(BoundingPoly));
					foreach (IWoodWallMember member in members)
					{
						studsBlockRegion.Remove(member.Regions);
					}

					// A single open piece adds nothing. With several pieces, the piece at the
					// start edge and the piece at the end edge are each added unless that piece
					// also contains the midpoint.
					if (studsBlockRegion.Count > 1)
					{
						// Midpoint of the open area. For example, pieces spanning x 0–2, 5–15 and
						// 18–20 give mid 10, inside the middle piece, so 0–2 and 18–20 are added.
						float mid = (studsBlockRegion.StartMostX + studsBlockRegion.EndMostX) / 2;

						// Probes ToleranceDistance inside the start edge so the piece touching
						// that edge is found rather than a boundary point.
						Region2DCollection leftOverStudFill = studsBlockRegion.GetRegionsWithXValue(studsBlockRegion.StartMostX + Units.ToleranceDistance);
						leftOverStudFill.Remove(studsBlockRegion.GetRegionsWithXValue(mid));

						if (!leftOverStudFill.IsEmpty())
						{
							usedRegions.Add(studsBlockRegion.GetRegionsWithXValue(studsBlockRegion.StartMostX + Units.ToleranceDistance));
						}

						leftOverStudFill = studsBlockRegion.GetRegionsWithXValue(studsBlockRegion.EndMostX - Units.ToleranceDistance);
						leftOverStudFill.Remove(studsBlockRegion.GetRegionsWithXValue(mid));

						if (!leftOverStudFill.IsEmpty())
						{
							usedRegions.Add(studsBlockRegion.GetRegionsWithXValue(studsBlockRegion.EndMostX - Units.ToleranceDistance));
						}
					}
				}

				return usedRegions;
			}
		}
		#endregion IElevationBlob interface methods

		#region IDisplayProperties interface methods
		/// <summary>
		/// This is the display properties interface for the user control.
		/// </summary>
		public DisplayPropertiesBase BlobDisplayProperties
		{
			// Wraps the current properties for display. They become read-only when the parent wall
			// is locked or the parent custom component was user modified.
			get
			{
				DisplayCustomComponentCrippleProperties props = new DisplayCustomComponentCrippleProperties(Properties);

				if ((ParentWall != null && ParentWall.IsLocked) ||
					(Parent as CustomComponent is CustomComponent component && component.UserModified))
				{
					props.ReadOnly = true;
				}

				return props;
			}
			set
			{
				// Replaces the template's properties and calls the parent CustomComponent's
				// PropertiesChanged only when the new values differ; equivalent values cause no
				// call.
				CustomComponentCrippleProperties props =
					value.GetBaseProperties() as CustomComponentCrippleProperties;

				if (!templateBeingBuilt.ComponentProperties.EquivalentProperties(props))
				{
					templateBeingBuilt.ComponentProperties = props;
					(Parent as CustomComponent).PropertiesChanged(props);
				}
			}
		}

		/// <summary>
		/// Ask the object if the properties supplied are equivalent to its own.
		/// </summary>
		/// <param name="propsToCompare"></param>
		/// <returns></returns>
		public bool EquivalentProperties(PropertiesBase propsToCompare)
		{
			// Any other properties type compares as not equal; cripple properties are compared by
			// the current properties' own EquivalentProperties.
			bool equal = false;

			if (propsToCompare is CustomComponentCrippleProperties)
			{
				equal = Properties.EquivalentProperties(propsToCompare as ICustomComponentMemberProperties);
			}

			return equal;
		}
		#endregion

		#region Custom Component Methods
		/// <summary>
		/// Returns false only when the template's cripple zone is invalid; every other path returns
		/// true, even when nothing is built. Nailers are fabricated before cripples so
		/// GetTopBottomBoundingCrippleLines can shorten cripples against nailer members already in
		/// members.
		/// </summary>
		public bool FabricateMembers(bool fabricateOnPrimary)
		{
			this.fabricateOnPrimary = fabricateOnPrimary;

			//Validate the zone created to ensure a custom comp that is modelable
			if (!templateBeingBuilt.ValidCrippleZone())
			{
				return false;
			}
			// Blocking panels build nothing here and still report success.
			if (Type == CrippleType.BlockingPanel)
			{
				return true;
			}
			// Nailers or padding are placed even when cripple members are disabled.
			FabricateNailers();
			if (!Properties.CreateCrippleMembers)
			{
				return true;
			}
			bool placedPads = false;
			// Flush cripples at both ends; placedPads comes from the flush side calls and is true
			// when a run fell back to padding.
			FabricateFlushCripples(out placedPads);

			// Line-based cripples are added only for non-AdjacentStuds layouts, and only if the
			// flush step did not fall back to padding.
			if (Properties.Layout != CrippleLayout.AdjacentStuds && !placedPads)
			{
				FabricateFromLine();
			}
			return true;
		}

		/// <summary>
		/// Each layout case yields a start line and a step offset. The shared loop then walks the
		/// line back to the start of the open region and steps forward across it. At each position
		/// whose footprint misses every existing vertical member, it places one ply group of
		/// cripples.
		/// </summary>
		private void FabricateFromLine()
		{
			LineEq lineEq = null;
			float offset = 0;
			switch (Properties.Layout)
			{
				// MiddleOfWall puts the start line half a spacing off the blobs' horizontal centre
				// and steps by a full spacing. For example, blobs spanning x 0–100 with spacing 16
				// give lines at 42, 58, 26, 74 and so on, symmetric about 50 with none on the
				// centre.
				case CrippleLayout.MiddleOfWall:
					float leftMost = float.MaxValue;
					float rightMost = float.MinValue;
					foreach (PolygonN blob in BlobPolys)
					{
						PolygonN poly = blob;

						if (ParentWall.StartsAtRightEnd)
						{
							poly = ParentWall.MirrorElevation(poly);
						}
						leftMost = Math.Min(poly.Left(), leftMost);
						rightMost = Math.Max(poly.Right(), rightMost);
					}

					lineEq = new FPoint((rightMost - leftMost) / 2 + leftMost, 0).VerticalLine()
																				 .ParallelDis(CrippleSpacing / 2);
					offset = CrippleSpacing;
					break;
				// Equalized starts one spacing from the template's layout start line, mirrored
				// when needed, and steps by the spacing.
				case CrippleLayout.Equalized:
					lineEq = templateBeingBuilt.GetLayoutStartLine()
											   .ParallelDis(CrippleSpacing);

					if (ParentWall.StartsAtRightEnd)
					{
						lineEq = new LineEq(ParentWall.MirrorElevation(lineEq.GetASegment()));
					}

					offset = CrippleSpacing;
					break;
				// StudBonded spreads a whole number of cripples evenly over the open width left
				// after existing members, taking the spacing either from the wall's stud spacing
				// or from the cripple spacing.
				case CrippleLayout.StudBonded:
					Region2DCollection usedRegions = new Region2DCollection();
					foreach (PolygonN blob in BlobPolys)
					{
						PolygonN poly = blob;

						if (ParentWall.StartsAtRightEnd)
						{
							poly = ParentWall.MirrorElevation(poly);
						}
						usedRegions.Add(new Region2DCollection(poly));
					}
					foreach (IWoodWallMember member in members)
					{
						usedRegions.Remove(member.Regions);
					}

					Region2DCollection studRegion;
					// OnSingleStud narrows the open area to the piece containing its midpoint.
					if (Properties.FlushOption == FlushCrippleOption.OnSingleStud)
					{
						studRegion = usedRegions.GetRegionsWithXValue(usedRegions.StartMostX +
																	  (usedRegions.EndMostX - usedRegions.StartMostX) / 2);
					}
					else
					{
						studRegion = usedRegions;
					}

					float studWidth = studRegion.EndMostX - studRegion.StartMostX;
					float spacing = 0;
					switch (Properties.CrippleSpacingMethod)
					{
						case CrippleSpacingMethod.Stud:
							spacing = ParentWall.Properties.CommonStudProps.StudSpacing;
							break;
						case CrippleSpacingMethod.CrippleSpacing:
							spacing = Properties.CrippleSpacing;
							break;
					}
					// Count and even gap. For example, open width 48, spacing 16 and a 1.5 wide
					// single ply give 3 cripples taking 4.5 and a gap of 43.5. The offset is 43.5
					// / 4 + 1.5 = 12.375, so the first centre is at start + 11.625, leaving 10.875
					// clear before each cripple.
					int crippleCount = (int)Math.Floor(studWidth / spacing);
					float crippleMat = CrippleMaterial.SelectedInstanceMaterial.ActualWidth * Properties.CripplePly;
					float posseWd = crippleCount * crippleMat;
					float gap = studWidth - posseWd;
					// When the cripples are wider than the space, a negative gap is clamped to
					// zero so they pack edge to edge.
					gap = gap < 0 ? 0 : gap;

					offset = gap / (crippleCount + 1) + crippleMat;
					lineEq = new FPoint(studRegion.StartMostX + offset - crippleMat / 2, 0).VerticalLine();
					break;
			}

			// Layouts without a case above leave lineEq null and place nothing.
			if (lineEq != null)
			{
				// Open region to fill: the mirrored bounding box minus existing members, narrowed
				// to the piece at its midpoint for OnSingleStud.
				PolygonN blockPoly = new PolygonN(BoundingPoly);
				if (ParentWall.StartsAtRightEnd)
				{
					blockPoly = ParentWall.MirrorElevation(blockPoly);
				}

				Region2DCollection usedRegions = new Region2DCollection(blockPoly);

				foreach (IWoodWallMember member in members)
				{
					usedRegions.Remove(member.Regions);
				}

				if (Properties.FlushOption == FlushCrippleOption.OnSingleStud)
				{
					usedRegions = usedRegions.GetRegionsWithXValue((usedRegions.EndMostX - usedRegions.StartMostX) / 2 +
																   usedRegions.StartMostX);
				}

				// Steps the line by -offset until it leaves the open region, then one step back,
				// so the first position is the earliest grid line inside the region. A start line
				// already outside the region skips this loop and is simply moved one offset on.
				while (!usedRegions.GetRegionsWithXValue(lineEq.GetASegment().StartPoint.X).IsEmpty())
				{
					lineEq = lineEq.ParallelDis(-offset);
				}

				lineEq = lineEq.ParallelDis(offset);
				// Top and bottom bounds for the first position, already trimmed against existing
				// horizontal members such as the nailers.
				GetTopBottomBoundingCrippleLines(out LineEq topBoundLine, out LineEq bottomBoundLine, lineEq, false,
					0);
				// Advances one offset at a time until the line leaves the open region, so a break
				// in the region ends the run.
				while (!usedRegions.GetRegionsWithXValue(lineEq.GetASegment().StartPoint.X).IsEmpty())
				{
					bool skip = false;
					// Half the full ply group width; the group spans from jump on one side of the
					// line to jump on the other.
					float jump = CrippleMaterial.SelectedInstanceMaterial.ActualWidth * Properties.CripplePly / 2;
					LineEq leftBound = lineEq.ParallelDis(-jump);
					LineEq rightBound = lineEq.ParallelDis(jump);

					// The four bound intersections form the group's footprint; if any side line
					// fails to meet a bound, this position is skipped.
					if (topBoundLine.Intersect(leftBound, out FPoint tLeftInter) &&
						topBoundLine.Intersect(rightBound, out FPoint tRightInter) &&
						bottomBoundLine.Intersect(leftBound, out FPoint bLeftInter) &&
						bottomBoundLine.Intersect(rightBound, out FPoint bRightInter))
					{
						PolygonN testArea = new PolygonN();
						testArea.AddPoint(tLeftInter);
						testArea.AddPoint(tRightInter);
						testArea.AddPoint(bLeftInter);
						testArea.AddPoint(bRightInter);
						// A footprint overlapping any vertical member already placed, such as a
						// flush cripple or an earlier group, skips this position.
						foreach (IWoodWallMember member in members)
						{
							if (member.IsVertical && member.Poly.Overlaps(testArea))
							{
								skip = true;
								break;
							}
						}

						if (!skip)
						{
							// Maps the assembly type to a cripple member type; types not listed
							// keep Cripple_Bearing.
							MemberType match = MemberType.Cripple_Bearing;
							switch (Properties.AssemblyType)
							{
								case CrippleType.ThroughCripple:
									match = MemberType.Cripple_Through;
									break;
								case CrippleType.BuiltInPlace:
									match = MemberType.Cripple_BuiltInplace;
									break;
								case CrippleType.BearingCripple:
									match = MemberType.Cripple_Bearing;
									break;
							}
							WallMemberProductionStyle prodStyle = (this.Parent as CustomComponent).GetWallMemberProductionStyle(match);
							WallMemberProperties wwmProps =
								WallMemberProperties.NewInstance(CrippleMaterial, match, MemberReduction.None,
									fabricateOnPrimary, 0, OrientationModification.None, prodStyle,
									CrippleMaterial.SelectedInstanceMaterial.ActualDepth,
									CrippleMaterial.SelectedInstanceMaterial.ActualWidth,
									ThinDepthFixedSideType.None,
									ThinWidthFixedSideType.None,
									0.0f, Attachment.Wall, false);
							// The first ply is centred half a width in from the group's left edge,
							// and each later ply moves one width. For example, 2 plies of 1.5
							// centre at the line -0.75 and +0.75.
							LineEq code = leftBound.ParallelDis(CrippleMaterial.SelectedInstanceMaterial.ActualWidth / 2);
							for (int i = 0; i < Properties.CripplePly; i++)
							{
								FabricateMember(code, topBoundLine, bottomBoundLine, wwmProps);
								code = code.ParallelDis(CrippleMaterial.SelectedInstanceMaterial.ActualWidth);
							}
						}
					}

					// Bounds are recomputed at every position because the matching top and bottom
					// extent lines can change along the wall.
					lineEq = lineEq.ParallelDis(offset);
					GetTopBottomBoundingCrippleLines(out topBoundLine, out bottomBoundLine, lineEq, false, 0);
				}
			}
		}
		/// <summary>
		/// For the top and then the bottom, consecutive fabricated polygons sharing the same extent
		/// line are grouped into runs. One nailer spans each run from its leftmost to its rightmost
		/// side line. The inner face of the last top and bottom nailer is kept as the reference for
		/// padding.
		/// </summary>
		private void FabricateNailers()
		{
			// Decides from the available height which nailers fit and whether padding is needed.
			ShouldPlaceNailers(out bool createTopNailer, out bool createBottomNailer, out bool placePadding);
			LineEq topAutoRef = null;
			LineEq btmAutoRef = null;
			// Through cripples get a top nailer without CreateTopNailer, but the height check
			// still applies.
			if ((Properties.AssemblyType == CrippleType.ThroughCripple ||
				 Properties.CreateTopNailer) && createTopNailer)
			{
				// Seeds the first run from the first polygon; this path requires at least one
				// fabricated polygon.
				Polygon4 poly = templateBeingBuilt.FabricatedPolys[0];
				float minX = poly.Left();
				float maxX = poly.Right();
				LineEq refTop = templateBeingBuilt.GetExtentLine(poly, true);
				LineEq leftPly = templateBeingBuilt.GetSideLine(poly, true);
				LineEq rightPly = templateBeingBuilt.GetSideLine(poly, false);

				PolygonN boundPoly = new PolygonN();
				for (int i = 0; i <= templateBeingBuilt.FabricatedPolys.Count - 1; i++)
				{
					poly = templateBeingBuilt.FabricatedPolys[i];
					boundPoly.AddPoint(poly.TopLeft());
					boundPoly.AddPoint(poly.TopRight());
					boundPoly.AddPoint(poly.BottomLeft());
					boundPoly.AddPoint(poly.BottomRight());
					// boundPoly accumulates the bounding box of the current run for the shoulder
					// width lookups.
					boundPoly = boundPoly.BoundingBox();
					if (poly.Left() < minX)
					{
						leftPly = templateBeingBuilt.GetSideLine(poly, true);
						minX = poly.Left();
					}

					if (poly.Right() > maxX)
					{
						rightPly = templateBeingBuilt.GetSideLine(poly, false);
						maxX = poly.Right();
					}

					// While the next polygon's top line matches this one within tolerance, the run
					// continues and no nailer is made yet.
					if (i + 1 <= templateBeingBuilt.FabricatedPolys.Count - 1 &&
						refTop.EquivalentLine(
							templateBeingBuilt.GetExtentLine(templateBeingBuilt.FabricatedPolys[i + 1], true),
							Units.ToleranceDistance))
					{
						continue;
					}

					// polySign reverses the shoulder offsets when the side lines have been
					// mirrored.
					int polySign = 1;
					if (ParentWall.StartsAtRightEnd)
					{
						leftPly = new LineEq(ParentWall.MirrorElevation(leftPly.GetASegment()));
						rightPly = new LineEq(ParentWall.MirrorElevation(rightPly.GetASegment()));
						refTop = new LineEq(ParentWall.MirrorElevation(refTop.GetASegment()));

						polySign = -1;
					}

					MemberType type = MemberType.TopNailer;
					float leftOffset = 0;
					float rightOffset = 0;
					// Built-in-place and bearing cripples use blocking member types and start the
					// top nailer half a width below the top line. Through cripples keep the top
					// line, shifted a full width only when the wall is mirrored.
					if (Properties.AssemblyType != CrippleType.ThroughCripple)
					{
						if (Properties.AssemblyType == CrippleType.BuiltInPlace)
						{
							type = MemberType.Blkg_BuiltInPlace;
							if (RunningTopNailerThroughShoulder != NailerOverShoulderOptions.None)
							{
								// Moves each side line by its shoulder width so the nailer runs
								// over the shoulders.
								leftOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, true,
									ComponentStudAssemblyType.BuiltInCripple, true);
								rightOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, false,
									ComponentStudAssemblyType.BuiltInCripple, true);
							}
						}
						else if (Properties.AssemblyType == CrippleType.BearingCripple)
						{
							type = MemberType.Blkg_Bearing;
							if (RunningTopNailerThroughShoulder != NailerOverShoulderOptions.None)
							{
								leftOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, true,
									ComponentStudAssemblyType.BearingCripple, true);
								rightOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, false,
									ComponentStudAssemblyType.BearingCripple, true);
							}
						}

						refTop = refTop.ParallelDis(-(TopNailerMaterial.SelectedInstanceMaterial.ActualWidth / 2));
					}
					else if (RunningTopNailerThroughShoulder != NailerOverShoulderOptions.None)
					{
						// For through cripples, the jamb flag passed to the shoulder lookup is
						// true only for RunJamThrough.
						leftOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, true,
							ComponentStudAssemblyType.BuiltInCripple,
							RunningTopNailerThroughShoulder == NailerOverShoulderOptions.RunJamThrough);
						rightOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, false,
							ComponentStudAssemblyType.BuiltInCripple,
							RunningTopNailerThroughShoulder == NailerOverShoulderOptions.RunJamThrough);
					}

					if (Properties.AssemblyType == CrippleType.ThroughCripple && ParentWall.StartsAtRightEnd)
					{
						refTop = refTop.ParallelDis(-TopNailerMaterial.SelectedInstanceMaterial.ActualWidth);
					}

					leftPly = leftPly.ParallelDis(polySign * -leftOffset);
					rightPly = rightPly.ParallelDis(polySign * rightOffset);
					// Top plies stack with sign -1; the returned inner face becomes the padding
					// reference.
					topAutoRef = FabricateNailer(refTop, Properties.TopNailerPly, -1, leftPly, rightPly, type, TopNailerMaterial);
					// After a nailer is made, the run restarts from the next polygon.
					if (i + 1 <= templateBeingBuilt.FabricatedPolys.Count - 1)
					{
						poly = templateBeingBuilt.FabricatedPolys[i + 1];
						minX = poly.Left();
						maxX = poly.Right();
						refTop = templateBeingBuilt.GetExtentLine(poly, true);
						leftPly = templateBeingBuilt.GetSideLine(poly, true);
						rightPly = templateBeingBuilt.GetSideLine(poly, false);
						boundPoly = new PolygonN();
					}
				}
			}

			// Bottom nailers use the same run grouping on bottom extent lines, without the
			// through-cripple exception.
			if (Properties.CreateBottomNailer && createBottomNailer)
			{
				Polygon4 poly = templateBeingBuilt.FabricatedPolys[0];
				float minX = poly.Left();
				float maxX = poly.Right();
				LineEq refBtm = templateBeingBuilt.GetExtentLine(poly, false);
				LineEq leftPly = templateBeingBuilt.GetSideLine(poly, true);
				LineEq rightPly = templateBeingBuilt.GetSideLine(poly, false);

				PolygonN boundPoly = new PolygonN();
				for (int i = 0; i <= templateBeingBuilt.FabricatedPolys.Count - 1; i++)
				{
					poly = templateBeingBuilt.FabricatedPolys[i];
					boundPoly.AddPoint(poly.TopLeft());
					boundPoly.AddPoint(poly.TopRight());
					boundPoly.AddPoint(poly.BottomLeft());
					boundPoly.AddPoint(poly.BottomRight());
					boundPoly = boundPoly.BoundingBox();
					if (poly.Left() < minX)
					{
						leftPly = templateBeingBuilt.GetSideLine(poly, true);
						minX = poly.Left();
					}

					if (poly.Right() > maxX)
					{
						rightPly = templateBeingBuilt.GetSideLine(poly, false);
						maxX = poly.Right();
					}

					if (i + 1 <= templateBeingBuilt.FabricatedPolys.Count - 1 &&
						refBtm.EquivalentLine(
							templateBeingBuilt.GetExtentLine(templateBeingBuilt.FabricatedPolys[i + 1], false),
							Units.ToleranceDistance))
					{
						continue;
					}

					int polySign = 1;
					if (ParentWall.StartsAtRightEnd)
					{
						leftPly = new LineEq(ParentWall.MirrorElevation(leftPly.GetASegment()));
						rightPly = new LineEq(ParentWall.MirrorElevation(rightPly.GetASegment()));
						refBtm = new LineEq(ParentWall.MirrorElevation(refBtm.GetASegment()));
						polySign = -1;
					}

					// Through cripples get the BottomPlate type and are the only path that extends
					// over shoulders, and only when RunningBottomNailerThroughShoulder holds.
					MemberType type = MemberType.BottomPlate;

					if (Properties.AssemblyType == CrippleType.BuiltInPlace)
					{
						type = MemberType.Hdlg_BuiltInPlace;
					}
					else if (Properties.AssemblyType == CrippleType.BearingCripple)
					{
						type = MemberType.Hdlg_Bearing;
					}
					else if (RunningBottomNailerThroughShoulder)
					{
						float leftOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, true,
							ComponentStudAssemblyType.BuiltInCripple, true);
						float rightOffset = templateBeingBuilt.GetShoulderWidth(boundPoly, false,
							ComponentStudAssemblyType.BuiltInCripple, true);

						leftPly = leftPly.ParallelDis(polySign * -leftOffset);
						rightPly = rightPly.ParallelDis(polySign * rightOffset);
					}

					// The first bottom ply is centred half a width in from the bottom line, and
					// later plies stack with sign 1, opposite to the top.
					refBtm = refBtm.ParallelDis(BottomNailerMaterial.SelectedInstanceMaterial.ActualWidth / 2);
					btmAutoRef = FabricateNailer(refBtm, Properties.BottomNailerPly, 1, leftPly, rightPly, type,
						BottomNailerMaterial);

					if (i + 1 <= templateBeingBuilt.FabricatedPolys.Count - 1)
					{
						poly = templateBeingBuilt.FabricatedPolys[i + 1];
						minX = poly.Left();
						maxX = poly.Right();
						refBtm = templateBeingBuilt.GetExtentLine(poly, false);
						leftPly = templateBeingBuilt.GetSideLine(poly, true);
						rightPly = templateBeingBuilt.GetSideLine(poly, false);
						boundPoly = new PolygonN();
					}
				}
			}

			// Padding fits between the nailer faces where nailers were made, otherwise between the
			// first polygon's top and bottom extent lines.
			if (placePadding && templateBeingBuilt.FabricatedPolys.Count > 0)
			{
				topAutoRef = topAutoRef ?? templateBeingBuilt.GetExtentLine(templateBeingBuilt.FabricatedPolys[0], true);
				btmAutoRef = btmAutoRef ?? templateBeingBuilt.GetExtentLine(templateBeingBuilt.FabricatedPolys[0], false);

				PlaceThinnedMaterial(topAutoRef, btmAutoRef);
			}
		}
		/// <summary>
		/// Compares the tallest side height of the fabricated polygons with the nailer stack
		/// heights. For example, a 2-ply top and a 1-ply bottom of width 1.5 need 4.5, so a height
		/// of 6 gets both. A through cripple 3.5 high gets only the top nailer plus padding, and
		/// lower heights get padding only.
		/// </summary>
		private void ShouldPlaceNailers(out bool createTopNailer, out bool createBottomNailer, out bool placePadding)
		{
			createTopNailer = false;
			createBottomNailer = false;
			placePadding = false;

			float topNailerSpace = Properties.TopNailerPly * TopNailerMaterial.SelectedInstanceMaterial.ActualWidth;
			float bottomNailerSpace = Properties.BottomNailerPly * BottomNailerMaterial.SelectedInstanceMaterial.ActualWidth;
			float nailerSpace = topNailerSpace + bottomNailerSpace;

			// Stays float.MinValue when no polygon yields all four corners, so no nailer is
			// created and padding is requested.
			float maxDist = float.MinValue;
			for (int i = 0; i <= templateBeingBuilt.FabricatedPolys.Count - 1; i++)
			{
				Polygon4 poly = templateBeingBuilt.FabricatedPolys[i];
				LineEq topLine = templateBeingBuilt.GetExtentLine(poly, true);
				LineEq botLine = templateBeingBuilt.GetExtentLine(poly, false);
				LineEq leftLine = templateBeingBuilt.GetSideLine(poly, true);
				LineEq rightLine = templateBeingBuilt.GetSideLine(poly, false);
				if (ParentWall.StartsAtRightEnd)
				{
					leftLine = new LineEq(ParentWall.MirrorElevation(leftLine.GetASegment()));
					rightLine = new LineEq(ParentWall.MirrorElevation(rightLine.GetASegment()));
				}
				// Height is measured at both side lines, so a sloped top uses its taller end.
				if (topLine.Intersect(leftLine, out FPoint topLeft) && topLine.Intersect(rightLine, out FPoint topRight) && botLine.Intersect(leftLine, out FPoint botLeft) && botLine.Intersect(rightLine, out FPoint botRight))
				{
					float leftDist = Math.Abs(topLeft.Y - botLeft.Y);
					float rightDist = Math.Abs(topRight.Y - botRight.Y);
					maxDist = Math.Max(Math.Max(leftDist, rightDist), maxDist);
				}
				else
				{
					topLine.EquivalentLine2(botLine, Units.ToleranceDistance);
				}
			}

			if (maxDist > nailerSpace)
			{
				createTopNailer = true;
				createBottomNailer = true;
				placePadding = false;
				return;
			}

			if (Properties.AssemblyType == CrippleType.ThroughCripple)
			{
				if (maxDist > topNailerSpace)
				{
					createTopNailer = true;
					createBottomNailer = false;
					placePadding = true;
					return;
				}
			}
			else if (maxDist > bottomNailerSpace)
			{
				createTopNailer = false;
				createBottomNailer = true;
				placePadding = true;
				return;
			}

			createTopNailer = false;
			createBottomNailer = false;
			placePadding = true;
		}

		/// <summary>
		/// Stacks ply members one material width apart in the sign direction and returns the line
		/// at the outer face of the last ply. For example, ply 2, width 1.5 and sign -1 from
		/// position 100 centre members at 100 and 98.5 and return 97.75.
		/// </summary>
		private LineEq FabricateNailer(LineEq referenceLine, int ply, int sign, LineEq leftLine, LineEq rightLine,
			MemberType memType, NonDesignMaterialSelection material)
		{
			float angle = 0.0f;
			float spacing = sign * material.SelectedInstanceMaterial.ActualWidth;

			// The slope applies only to top stacks (negative sign) with a nonzero sill angle not
			// within tolerance of a right angle. The step becomes width / cos(angle), so 1.5 at 30
			// degrees steps about 1.732, and that value is also the member width.
			if (sign < 0 && Properties.SlopeSill && Math.Abs(Properties.SillAngle) > 0.0f && Math.Abs(Properties.SillAngle - Math.PI / 2) > Units.ToleranceAngleInRadians)
			{
				angle = Properties.SillAngle;
				spacing /= (float)Math.Cos(Properties.SillAngle);
			}

			WallMemberProductionStyle productionStyle = ((CustomComponent)Parent).GetWallMemberProductionStyle(memType);
			// get it here, so we don't have to do the lookup 'ply' times inside the inner loop

			WallMemberProperties wwmProps =
				WallMemberProperties.NewInstance(material, memType, MemberReduction.None, fabricateOnPrimary, 0, OrientationModification.None, productionStyle,
					material.SelectedInstanceMaterial.ActualDepth, Math.Abs(spacing), ThinDepthFixedSideType.None,
					ThinWidthFixedSideType.None, angle, Attachment.Wall, false);

			for (int i = 0; i < ply; i++)
			{
				FabricateMember(referenceLine, leftLine, rightLine, wwmProps);

				referenceLine = referenceLine.ParallelDis(spacing);
			}

			referenceLine = referenceLine.ParallelDis(-spacing / 2);

			return referenceLine;
		}
		/// <summary>
		/// Handles the start side and then the end side with mirrored logic. Each side picks a
		/// reference line and ply count, finds the bounds, may place an extra run beyond the
		/// shoulder, and then fabricates the flush plies. The end side is skipped once the start
		/// side fell back to padding.
		/// </summary>
		private void FabricateFlushCripples(out bool placedPads)
		{
			placedPads = false;

			// By operator precedence this reads as (through, built-in-place or AtAllStuds, and
			// StartFlushCripplePly > 0) or any non-through type, so every non-through type enters.
			if ((Properties.AssemblyType == CrippleType.ThroughCripple ||
				 Properties.AssemblyType == CrippleType.BuiltInPlace ||
				 Properties.FlushOption == FlushCrippleOption.AtAllStuds) &&
				Properties.StartFlushCripplePly > 0 ||
				Properties.AssemblyType != CrippleType.ThroughCripple)
			{
				if (!placedPads)
				{
					int ply = Properties.StartFlushCripplePly;
					// The start side line, with sign 1, or -1 when mirrored, giving the direction
					// in toward the cripple zone.
					LineEq lineEq = templateBeingBuilt.GetSideLine(true);

					int sign = 1;
					if (ParentWall.StartsAtRightEnd)
					{
						lineEq = new LineEq(ParentWall.MirrorElevation(lineEq.GetASegment()));
						sign = -1;
					}

					bool usePlyWidth = true;
					// The remaining types, when not flushed at all studs, take their reference
					// from the trimmer. OnSingleStud uses the trimmer's reference line with one
					// ply; OnSecondStudFromLedger keeps the side line but takes the trimmer's ply
					// count.
					if (Properties.AssemblyType != CrippleType.ThroughCripple &&
						Properties.AssemblyType != CrippleType.BuiltInPlace &&
						Properties.FlushOption != FlushCrippleOption.AtAllStuds)
					{
						if (Properties.FlushOption == FlushCrippleOption.OnSingleStud)
						{
							templateBeingBuilt.GetTrimmerPlyAndReference(true, out LineEq reference);
							if (reference != null)
							{
								usePlyWidth = false;
								lineEq = reference;
								if (ParentWall.StartsAtRightEnd)
								{
									lineEq = new LineEq(ParentWall.MirrorElevation(lineEq.GetASegment()));
								}
							}

							// Without a trimmer reference, the side line keeps its half-width
							// nudge, and ply is still set to 1.
							ply = 1;
						}
						else if (Properties.FlushOption == FlushCrippleOption.OnSecondStudFromLedger)
						{
							ply = templateBeingBuilt.GetTrimmerPlyAndReference(true, out LineEq reference);
						}
					}
					if (usePlyWidth)
					{
						lineEq = lineEq.ParallelDis(sign * CrippleMaterial.SelectedInstanceMaterial.ActualWidth / 2);
					}
					// For through cripples with a long flush sill cripple, the bottom is capped at
					// the configured length below the top.
					GetTopBottomBoundingCrippleLines(out LineEq topBoundLine, out LineEq bottomBoundLine, lineEq,
						Properties.AssemblyType == CrippleType.ThroughCripple &&
						Properties.LeftFlushSillCrippleType == FlushSillCrippleType.LongFlush, Properties.LeftFlushSillCrippleLength);

					// Applies when the top nailer runs over a shoulder and one exists. If the
					// bottom nailer also runs through, the main run shifts outward by the shoulder
					// width and gains the shoulder's plies. Otherwise a separate run of that count
					// is placed beyond the shoulder with its own bottom bound.
					if (Type == CrippleType.ThroughCripple && RunningTopNailerThroughShoulder != NailerOverShoulderOptions.None && templateBeingBuilt.GetShoulderInfo(true, ComponentStudAssemblyType.BuiltInCripple, RunningTopNailerThroughShoulder == NailerOverShoulderOptions.RunJamThrough,
						out float width, out int count))
					{
						if (RunningBottomNailerThroughShoulder)
						{
							lineEq = lineEq.ParallelDis(-1 * sign * width);
							ply += count;
						}
						else
						{
							LineEq newLineEq = lineEq.ParallelDis(-1 * sign * width);
							LineEq newBtmLineEq = null;
							FindEqIntersect(templateBeingBuilt.GetExtentLines(false), newLineEq, out newBtmLineEq);
							FabricateFlushCrippleSide(newLineEq, sign, count, topBoundLine, newBtmLineEq, out placedPads);
						}

					}
					FabricateFlushCrippleSide(lineEq, sign, ply, topBoundLine, bottomBoundLine, out placedPads);
				}
			}

			if ((Properties.AssemblyType == CrippleType.ThroughCripple ||
				 Properties.AssemblyType == CrippleType.BuiltInPlace ||
				 Properties.FlushOption == FlushCrippleOption.AtAllStuds) &&
				Properties.EndFlushCripplePly > 0 ||
				Properties.AssemblyType != CrippleType.ThroughCripple)
			{
				if (!placedPads)
				{
					int ply = Properties.EndFlushCripplePly;
					LineEq lineEq = templateBeingBuilt.GetSideLine(false);

					int sign = -1;
					if (ParentWall.StartsAtRightEnd)
					{
						lineEq = new LineEq(ParentWall.MirrorElevation(lineEq.GetASegment()));
						sign = 1;
					}

					bool usePlyWidth = true;
					if (Properties.AssemblyType != CrippleType.ThroughCripple &&
						Properties.AssemblyType != CrippleType.BuiltInPlace &&
						Properties.FlushOption != FlushCrippleOption.AtAllStuds)
					{
						if (Properties.FlushOption == FlushCrippleOption.OnSingleStud)
						{
							templateBeingBuilt.GetTrimmerPlyAndReference(false, out LineEq reference);
							if (reference != null)
							{
								usePlyWidth = false;
								lineEq = reference;
								if (ParentWall.StartsAtRightEnd)
								{
									lineEq = new LineEq(ParentWall.MirrorElevation(lineEq.GetASegment()));
								}
							}

							ply = 1;
						}
						else if (Properties.FlushOption == FlushCrippleOption.OnSecondStudFromLedger)
						{
							ply = templateBeingBuilt.GetTrimmerPlyAndReference(false, out LineEq reference);
						}
					}

					if (usePlyWidth)
					{
						lineEq = lineEq.ParallelDis(sign * CrippleMaterial.SelectedInstanceMaterial.ActualWidth / 2);
					}
					GetTopBottomBoundingCrippleLines(out LineEq topBoundLine, out LineEq bottomBoundLine, lineEq,
						Properties.AssemblyType == CrippleType.ThroughCripple &&
						Properties.RightFlushSillCrippleType == FlushSillCrippleType.LongFlush, Properties.RightFlushSillCrippleLength);

					if (Type == CrippleType.ThroughCripple && RunningTopNailerThroughShoulder != NailerOverShoulderOptions.None && templateBeingBuilt.GetShoulderInfo(false, ComponentStudAssemblyType.BuiltInCripple, RunningTopNailerThroughShoulder == NailerOverShoulderOptions.RunJamThrough,
						out float width, out int count))
					{
						if (RunningBottomNailerThroughShoulder)
						{
							lineEq = lineEq.ParallelDis(-1 * sign * width);
							ply += count;
						}
						else
						{
							LineEq newLineEq = lineEq.ParallelDis(-1 * sign * width);
							LineEq newBtmLineEq = null;
							FindEqIntersect(templateBeingBuilt.GetExtentLines(false), newLineEq, out newBtmLineEq);
							FabricateFlushCrippleSide(newLineEq, sign, count, topBoundLine, newBtmLineEq, out placedPads);
						}

					}
					FabricateFlushCrippleSide(lineEq, sign, ply, topBoundLine, bottomBoundLine, out placedPads);
				}
			}
		}
		/// <summary>
		/// Finds the top and bottom extent lines crossing refLine. A horizontal member crossing the
		/// top line with a parallel edge moves that line to the member's underside; one crossing
		/// the bottom line moves it to the member's top side. Flush blocks take the bottom
		/// blockLength below the top unless that falls past the extent bottom.
		/// </summary>
		private void GetTopBottomBoundingCrippleLines(out LineEq topLine, out LineEq bottomLine, LineEq refLine,
			bool isFlushBlock, float blockLength)
		{
			FindEqIntersect(templateBeingBuilt.GetExtentLines(true), refLine, out topLine);
			LineEq btmLine = null;
			FindEqIntersect(templateBeingBuilt.GetExtentLines(false), refLine, out btmLine);
			bottomLine = null;
			bool foundIntersect = false;
			if (isFlushBlock)
			{
				bottomLine = topLine.ParallelDis(-blockLength);

				// A negative Fsign means the capped bottom lies past the extent bottom line, so
				// the extent line is used instead.
				if (btmLine.Fsign(bottomLine.GetASegment().StartPoint) < 0)
				{
					bottomLine = btmLine;
					foundIntersect = true;
				}
			}
			else
			{
				FindEqIntersect(templateBeingBuilt.GetExtentLines(false), refLine, out bottomLine);
			}

			foreach (IWoodWallMember member in members)
			{
				if (!member.IsVertical && member.Poly.IsLineIntersecting(topLine))
				{
					Region2DCollection collection = new Region2DCollection(member.Poly);
					if (new LineEq(new LineSeg(collection.GetTopMostPoint(collection.StartMostX),
						collection.GetTopMostPoint(collection.EndMostX))).IsParallel(topLine))
					{
						collection.SplitBelowLine(topLine);
						topLine = new LineEq(new LineSeg(collection.GetBtmMostPoint(collection.StartMostX),
							collection.GetBtmMostPoint(collection.EndMostX)));

						if (isFlushBlock && !foundIntersect)
						{
							bottomLine = topLine.ParallelDis(-blockLength);
							if (btmLine.Fsign(bottomLine.GetASegment().StartPoint) < 0)
							{
								bottomLine = btmLine;
								foundIntersect = true;
							}
						}
					}
				}

				if (!member.IsVertical && member.Poly.IsLineIntersecting(bottomLine))
				{
					// Once a member defines the bottom, later top adjustments no longer recompute
					// a flush bottom from blockLength.
					foundIntersect = true;
					Region2DCollection collection = new Region2DCollection(member.Poly);
					if (new LineEq(new LineSeg(collection.GetBtmMostPoint(collection.StartMostX),
						collection.GetBtmMostPoint(collection.EndMostX))).IsParallel(bottomLine))
					{
						collection.SplitAboveLine(bottomLine);
						bottomLine = new LineEq(new LineSeg(collection.GetTopMostPoint(collection.StartMostX),
							collection.GetTopMostPoint(collection.EndMostX)));
					}
				}
			}
		}
		/// <summary>
		/// Creates a member through the factory. When one is returned it goes into both the parent
		/// container and members; a null result is returned and nothing is recorded.
		/// </summary>
		private IWoodWallMember FabricateMember(LineEq referenceLine, LineEq startLine, LineEq endLine,
			WallMemberProperties props)
		{
			IWoodWallMember member =
				WoodWallMemberFactory.NewIMemberInstance(this.Parent as IEntityContainer,
					referenceLine, startLine, endLine, props);
			if (member != null)
			{
				(this.Parent as IEntityContainer).AddEntity(member);
				members.Add(member);
			}

			return member;
		}

		/// <summary>
		/// Same bookkeeping as FabricateMember, but the member comes from CreateMember with the
		/// sill angle so its bottom end is clipped.
		/// </summary>
		private IWoodWallMember FabricateMemberIntersectSlopeSill(LineEq referenceLine, LineEq startLine,
			LineEq endLine, WallMemberProperties props)
		{
			IWoodWallMember member = CreateMember(props, startLine, endLine, referenceLine, this.Properties.SillAngle);
			if (member != null)
			{
				(this.Parent as IEntityContainer).AddEntity(member);
				members.Add(member);
			}

			return member;
		}
		/// <summary>
		/// Above the angle tolerance, adds a clip plane across the ply's width that drops thickness
		/// × tan(angle) through the wall. For example, a 5.5 thick wall at 10 degrees drops about
		/// 0.97. The high edge is at depth wallThickness, or at depth 0 when the wall is mirrored;
		/// otherwise a plain member is built.
		/// </summary>
		private IWoodWallMember CreateMember(WallMemberProperties wwmProps, LineEq startLine, LineEq endLine,
			LineEq refLine, float slopeAngleBottom)
		{
			IWoodWallMember member;

			if (Math.Abs(slopeAngleBottom) > Units.ToleranceAngleInRadians)
			{
				// x comes from where the ply centre meets the end line and the clip height from
				// where it meets the start line.
				float lineXPt = endLine.Intersect(refLine).X;
				float yPtBottomOffset = startLine.Intersect(refLine).Y;
				float plyWidth = wwmProps.MaterialPicker.SelectedInstanceMaterial.ActualWidth;
				float xPtBottomPlyLeft = lineXPt - plyWidth / 2;
				float xPtBottomPlyRight = lineXPt + plyWidth / 2;

				Plane3DArray planes = new Plane3DArray();
				Plane3DArray clips = new Plane3DArray();

				LineEqArray lineEqs = new LineEqArray();
				LineEqArray lineEqsEnd = new LineEqArray();
				lineEqs.Add(new LineEq(startLine));
				lineEqsEnd.Add(new LineEq(endLine));

				float wallThickness = ParentWall.Thickness;
				if (Math.Abs(slopeAngleBottom) > Units.ToleranceAngle)
				{
					float yPtOffsetPlyTopLocking =
						wallThickness *
						(float)Math.Tan(slopeAngleBottom); //the length of the cripple due to the angle of the slope
					Plane3D plane03 = null;
					if (ParentWall.StartsAtRightEnd)
					{
						plane03 = new Plane3D(
							new Point3D(xPtBottomPlyLeft, 0, yPtBottomOffset),
							new Point3D(xPtBottomPlyRight, 0, yPtBottomOffset),
							new Point3D(xPtBottomPlyLeft, wallThickness, yPtBottomOffset - yPtOffsetPlyTopLocking));
					}
					else
					{
						plane03 = new Plane3D(
							new Point3D(xPtBottomPlyLeft, wallThickness, yPtBottomOffset),
							new Point3D(xPtBottomPlyRight, wallThickness, yPtBottomOffset),
							new Point3D(xPtBottomPlyLeft, 0, yPtBottomOffset - yPtOffsetPlyTopLocking));
					}

					clips.Add(plane03);
				}

				member = WoodWallMemberFactory.NewIMemberInstance(this.Parent as IEntityContainer,
					refLine, lineEqs, lineEqsEnd, clips, planes, wwmProps);
			}
			else
			{
				member = WoodWallMemberFactory.NewIMemberInstance(this.Parent as IEntityContainer,
					refLine, startLine, endLine, wwmProps);
			}

			return member;
		}
		/// <summary>
		/// When the height between the bounds reaches MinimumCrippleLength, fabricates ply cripples
		/// stepping one width per ply in the sign direction. Otherwise it places padding between
		/// the bounds and reports placedPads as true.
		/// </summary>
		private void FabricateFlushCrippleSide(LineEq refLine, int sign, int ply, LineEq topLine, LineEq bottomLine, out bool placedPads)
		{
			if (CanPlaceCripples(topLine, bottomLine))
			{
				placedPads = false;
				MemberType type = MemberType.Cripple_Bearing;
				switch (Properties.AssemblyType)
				{
					case CrippleType.ThroughCripple:
						type = MemberType.Cripple_Through;
						break;
					case CrippleType.BuiltInPlace:
						type = MemberType.Cripple_BuiltInplace;
						break;
					case CrippleType.BearingCripple:
						type = MemberType.Cripple_Bearing;
						break;
					default:
						type = MemberType.NotSpecified;
						break;
				}

				WallMemberProductionStyle prodStyle = (this.Parent as CustomComponent).GetWallMemberProductionStyle(type);

				WallMemberProperties wwmProps =
					WallMemberProperties.NewInstance(CrippleMaterial, type, MemberReduction.None,
						fabricateOnPrimary, 0, OrientationModification.None, prodStyle,
						CrippleMaterial.SelectedInstanceMaterial.ActualDepth, CrippleMaterial.SelectedInstanceMaterial.ActualWidth, ThinDepthFixedSideType.None,
						ThinWidthFixedSideType.None, 0.0f, Attachment.Wall, false);

				// Through cripples stepping with a negative sign on a sloped sill use width /
				// cos(angle) as the step, as in FabricateNailer.
				float offset = sign * CrippleMaterial.SelectedInstanceMaterial.ActualWidth;

				if (type == MemberType.Cripple_Through && sign < 0 &&
					Properties.SlopeSill && Math.Abs(Properties.SillAngle) > 0.0f && Math.Abs(Properties.SillAngle - Math.PI / 2) > Units.ToleranceAngleInRadians)
				{
					offset /= (float)Math.Cos(Properties.SillAngle);
				}

				for (int i = 0; i < ply; refLine = refLine.ParallelDis(offset), i++)
				{
					// Through and built-in-place cripples under a sloped sill are clipped to the
					// slope; continue skips the plain fabrication.
					if (type == MemberType.Cripple_Through || type == MemberType.Cripple_BuiltInplace)
					{
						if (Properties.SlopeSill && Properties.SillAngle > Units.ToleranceAngle)
						{
							FabricateMemberIntersectSlopeSill(refLine, topLine, bottomLine, wwmProps);
							continue;
						}
					}

					FabricateMember(refLine, topLine, bottomLine, wwmProps);
				}
			}
			else
			{
				placedPads = true;
				PlaceThinnedMaterial(topLine, bottomLine);
			}
		}

		/// <summary>
		/// Clips the unmirrored blob between the two bounds and compares its height with
		/// MinimumCrippleLength. For example, bounds 40 apart with a minimum of 6 pass, while 4
		/// apart fail.
		/// </summary>
		private bool CanPlaceCripples(LineEq topLine, LineEq bottomLine)
		{
			// Use the skip fabricate members below a certain length.....
			Region2DCollection usedRegions = new Region2DCollection();
			foreach (PolygonN blob in BlobPolys)
			{
				usedRegions.Add(new Region2DCollection(blob));
			}

			usedRegions = usedRegions.GetEverythingBelow(topLine).GetEverythingAbove(bottomLine);

			if (usedRegions.TopMostY - usedRegions.BottomMostY < Properties.MinimumCrippleLength)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Fills a gap with void filler material only when it is shorter than MinimumCrippleLength
		/// and level, meaning the heights at its two ends agree within tolerance. Taller or sloped
		/// gaps get nothing here.
		/// </summary>
		private void PlaceThinnedMaterial(LineEq topLine, LineEq bottomLine)
		{
			Region2DCollection usedRegions = new Region2DCollection();
			foreach (PolygonN blob in BlobPolys)
			{
				usedRegions.Add(new Region2DCollection(blob));
			}
			usedRegions = usedRegions.GetEverythingBelow(topLine).GetEverythingAbove(bottomLine);

			if (usedRegions.TopMostY - usedRegions.BottomMostY < Properties.MinimumCrippleLength)
			{
				if (Math.Abs(Math.Abs(usedRegions.GetTallestYFromX(usedRegions.StartMostX) - usedRegions.GetBtmMostPoint(usedRegions.StartMostX).Y) -
					Math.Abs(usedRegions.GetTallestYFromX(usedRegions.EndMostX) - usedRegions.GetBtmMostPoint(usedRegions.EndMostX).Y)) <= Units.ToleranceDistance)
				{
					float dist = Math.Abs(usedRegions.GetTallestYFromX(usedRegions.StartMostX) - usedRegions.GetBtmMostPoint(usedRegions.StartMostX).Y);

					VoidFiller vf = new VoidFiller(ParentWall);
					// The filler list sets the material, plies and any thinning that stack up to
					// the measured distance.
					List<VoidFillMaterial> fillers = vf.CalculateVoidFillMaterials(dist, CrippleMaterial);

					LineEq current = topLine;
					for (int i = 0; i < fillers.Count; i++)
					{
						VoidFillMaterial vfm = fillers[i];
						// Centres the filler's first ply so that, once thinned to ThinnedWidth
						// with its bottom fixed, it spans from the current line down by the
						// thinned width.
						current = current.ParallelDis(-vfm.Material.SelectedInstanceMaterial.ActualWidth / 2 +
													  (vfm.IsThinned ? vfm.Material.SelectedInstanceMaterial.ActualWidth - vfm.ThinnedWidth : 0));
						// Pads span the side lines of the first fabricated polygon, mirrored when
						// the wall starts at its right end.
						LineEq refLeft = templateBeingBuilt.GetSideLine(templateBeingBuilt.FabricatedPolys[0], true);
						LineEq refRight = templateBeingBuilt.GetSideLine(templateBeingBuilt.FabricatedPolys[0], false);
						if (ParentWall.StartsAtRightEnd)
						{
							refLeft = new LineEq(ParentWall.MirrorElevation(refLeft.GetASegment()));
							refRight = new LineEq(ParentWall.MirrorElevation(refRight.GetASegment()));
						}
						IWoodWallMember[] filled = FabricatePad(vfm.Material, vfm.Ply, ref current, refLeft, refRight);
						// Only the first ply of a thinned filler is thinned.
						if (vfm.IsThinned && filled.Length > 0)
						{
							IWoodWallMember filledMem = filled[0];
							filledMem?.Thin(false, filledMem.Properties.ThinDepth, vfm.ThinnedWidth, ThinDepthFixedSideType.None, ThinWidthFixedSideType.Bottom, filledMem.Properties.MaterialPicker, OrientationModification.None);
						}
					}
				}
			}
		}
		/// <summary>
		/// Stacks ply blocking-panel members in the negative direction from refLine and leaves
		/// refLine at the outer face of the last ply for the next filler. For example, width 1.5
		/// and ply 2 from 100 centre members at 100 and 98.5 and end at 97.75.
		/// </summary>
		private IWoodWallMember[] FabricatePad(NonDesignMaterialSelection mat, int ply, ref LineEq refLine, LineEq startSide, LineEq endSide)
		{
			IWoodWallMember[] padsFilled = new IWoodWallMember[ply];

			WallMemberProductionStyle productionStyle = (this.Parent as CustomComponent).GetWallMemberProductionStyle(MemberType.BlockingPanel);

			WallMemberProperties wwmProps =
				WallMemberProperties.NewInstance(mat, MemberType.BlockingPanel, MemberReduction.None,
					fabricateOnPrimary, 0, OrientationModification.None, productionStyle,
					mat.SelectedInstanceMaterial.ActualDepth, mat.SelectedInstanceMaterial.ActualWidth, ThinDepthFixedSideType.None,
					ThinWidthFixedSideType.None, 0.0f, Attachment.Wall, false);

			for (int i = 0; i < ply; i++)
			{
				padsFilled[i] = FabricateMember(refLine, startSide, endSide, wwmProps);
				if (i + 1 < ply)
				{
					refLine = refLine.ParallelDis(-mat.SelectedInstanceMaterial.ActualWidth);
				}
			}

			refLine = refLine.ParallelDis(-mat.SelectedInstanceMaterial.ActualWidth / 2);

			return padsFilled;
		}

		/// <summary>
		/// First looks for an extent segment the side line actually crosses. Failing that, it takes
		/// the segment whose infinite line crosses the side line nearest to the segment, by squared
		/// distance. Segments are mirrored first when the wall starts at its right end.
		/// </summary>
		private bool FindEqIntersect(IEnumerable<LineSeg> segs, LineEq sideEq, out LineEq intersectEq)
		{
			intersectEq = null;
			FPoint intersecPt = null;
			foreach (LineSeg test in segs)
			{
				LineSeg mirrorTest = test;
				if (ParentWall.StartsAtRightEnd)
				{
					mirrorTest = ParentWall.MirrorElevation(mirrorTest);
				}
				if (sideEq.Intersect(mirrorTest, out intersecPt))
				{
					intersectEq = new LineEq(mirrorTest);
					break;
				}
			}

			// A null result after both passes makes the method return false.
			if (intersectEq == null)
			{
				float dist = float.MaxValue;
				foreach (LineSeg test in segs)
				{
					LineSeg mirrorTest = test;
					if (ParentWall.StartsAtRightEnd)
					{
						mirrorTest = ParentWall.MirrorElevation(mirrorTest);
					}
					if ((sideEq.Intersect(new LineEq(mirrorTest), out intersecPt)))
					{
						float gapDist = mirrorTest.DistanceSq(intersecPt);
						if (gapDist < dist)
						{
							intersectEq = new LineEq(mirrorTest);
							dist = gapDist;
						}
					}
				}
			}

			return intersectEq != null;
		}
		#endregion

		///**************Cross Entity Communications***************
		#region Cross Entity communications
		internal bool IsOnStudCrippleRegion(Region2D regToCheck, out MemberType typeToUse)
		{
			// True only for AdjacentStuds layouts when the region lies wholly inside the mirrored
			// blob. typeToUse carries the cripple member type, and blocking panels return false at
			// once.
			typeToUse = MemberType.NotSpecified;
			switch (Properties.AssemblyType)
			{
				case CrippleType.ThroughCripple:
					typeToUse = MemberType.Cripple_Through;
					break;
				case CrippleType.BuiltInPlace:
					typeToUse = MemberType.Cripple_BuiltInplace;
					break;
				case CrippleType.BearingCripple:
					typeToUse = MemberType.Cripple_Bearing;
					break;
				case CrippleType.BlockingPanel:
					return false;
				default:
					typeToUse = MemberType.NotSpecified;
					break;
			}

			if (Properties.Layout == CrippleLayout.AdjacentStuds)
			{
				Region2DCollection usedRegions = new Region2DCollection();
				foreach (PolygonN blob in BlobPolys)
				{
					PolygonN poly = blob;
					if (ParentWall.StartsAtRightEnd)
					{
						poly = ParentWall.MirrorElevation(blob);
					}
					usedRegions.Add(new Region2DCollection(poly));
				}

				Region2DCollection leftOverRegions = new Region2DCollection(regToCheck);
				leftOverRegions.Remove(usedRegions);
				if (leftOverRegions.IsEmpty())
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Delegates to the template's dependency check.
		/// </summary>
		internal bool IsDependentOn(IDisplayInSimulatorMember memToCheck)
		{
			return templateBeingBuilt.DependsOn(memToCheck);
		}
		/// <summary>
		/// Adjusts the link lines for nailers running over shoulders. Through cripples replace the
		/// bottom lines with a short segment on the top extent plus the projected link parts
		/// (RunNailerThrough), or with the top extent line (RunJamThrough). Other types offset a
		/// shared top link by the top nailer stack, e.g. 2 × 1.5 = 3. Returns true when either
		/// through option applied.
		/// </summary>
		internal bool GetShoulderOffset(SimulatorLink topLink, SimulatorLink bottomLink, LineEq refLine, int sign,
			float materialWidth, out List<LineSeg> topOffset, out List<LineSeg> bottomOffset)
		{
			topOffset = topLink.GetLinkLines();
			bottomOffset = bottomLink.GetLinkLines();
			bool nailerJameThrough = false;
			bool jambThrough = false;
			LineSeg slidingseg = null;

			// sign and refLine are mirrored together so the half-width shift below stays on the
			// same side of the mirrored line.
			if (ParentWall.StartsAtRightEnd)
			{
				sign *= -1;
				refLine = new LineEq(ParentWall.MirrorElevation(refLine.GetASegment()));
			}

			if (RunningTopNailerThroughShoulder != NailerOverShoulderOptions.None)
			{
				if (Type == CrippleType.ThroughCripple)
				{
					bottomOffset.Clear();
					if (RunningTopNailerThroughShoulder == NailerOverShoulderOptions.RunNailerThrough)
					{
						jambThrough = true;
						LineEq reference = null;
						FindEqIntersect(templateBeingBuilt.GetExtentLines(true), refLine, out reference);
						FPoint topRef = reference.Intersect(refLine);
						// Moves half a material width from where refLine meets the top extent
						// toward the sign side, and starts a segment there running the other way.
						topRef = new FPoint(topRef.X + sign * (materialWidth / 2f), topRef.Y);
						LineSeg vertical = reference.GetASegment(topRef, -1 * sign);
						slidingseg = vertical;
						bottomOffset.Add(vertical);
						foreach (LineSeg link in bottomLink.GetLinkLines())
						{
							// Projects the sliding segment's ends vertically onto each bottom link
							// line and keeps only the parts that do not overlap that link.
							FPoint intersectStart = vertical.EndPoint.VerticalLine().Intersect(new LineEq(link));
							FPoint intersecEnd = vertical.StartPoint.VerticalLine().Intersect(new LineEq(link));
							LineSeg extLine = new LineSeg(intersectStart, intersecEnd);

							ArrayList removeLines = new ArrayList();
							removeLines.Add(link);

							foreach (LineSeg seg in extLine.RemoveOverlapFromSegmentList(removeLines, Units.ToleranceDistance))
							{
								bottomOffset.Add(seg);
							}
						}
					}
					else if (RunningTopNailerThroughShoulder == NailerOverShoulderOptions.RunJamThrough)
					{
						nailerJameThrough = true;
						LineEq reference = null;
						FindEqIntersect(templateBeingBuilt.GetExtentLines(true), refLine, out reference);
						bottomOffset.Add(reference.GetASegment());
					}
				}
				else if (templateBeingBuilt.SharesLink(topLink, ComponentTemplateLink.Top))
				{
					topOffset.Clear();
					foreach (LineSeg top in topLink.GetLinkLines())
					{
						topOffset.Add(top.ParallelDis(-TopNailerMaterial.SelectedInstanceMaterial.ActualWidth * Properties.TopNailerPly));
					}
				}
			}
			// Skipped after RunJamThrough. After RunNailerThrough, the sliding segment stays in
			// place and every other bottom line is offset by the bottom nailer stack.
			if (RunningBottomNailerThroughShoulder && templateBeingBuilt.SharesLink(bottomLink, ComponentTemplateLink.Bottom) && !nailerJameThrough)
			{
				if (!jambThrough)
				{
					bottomOffset.Clear();
					foreach (LineSeg link in bottomLink.GetLinkLines())
					{
						bottomOffset.Add(link.ParallelDis(BottomNailerMaterial.SelectedInstanceMaterial.ActualWidth * Properties.BottomNailerPly));
					}
				}
				else
				{
					List<LineSeg> newbottom = new List<LineSeg>();
					foreach (LineSeg link in bottomOffset)
					{
						if (!link.EquivalentSegment(slidingseg, Units.ToleranceDistance))
						{
							newbottom.Add(link.ParallelDis(BottomNailerMaterial.SelectedInstanceMaterial.ActualWidth * Properties.BottomNailerPly));
						}
						else
						{
							newbottom.Add(link);
						}
					}
					bottomOffset = newbottom;
				}
			}
			return nailerJameThrough || jambThrough;
		}
		#endregion
	}
}
