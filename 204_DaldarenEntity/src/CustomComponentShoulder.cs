/*
 * Draws and fabricates the shoulder part of a custom component from a shared
 * ComponentTemplateShoulderMember: the template supplies the name, properties and fabricated
 * simulator polygons, and those polygons become elevation polylines, hit-test targets and
 * elevation blob regions. FabricateMembers reads the start and end stud assembly properties and
 * picks king cripples for the start side and jack or valley cripples for the end side. It asks the
 * template for a reference line, top and bottom lines and a stacking sign, mirrors the reference
 * line for walls that start at the right end, and then builds one wall member per ply into the
 * parent container. FabricateMembers stores fabricateOnPrimary before CreateShoulderMembers reads
 * it, so that call order is required.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Geometry;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNixDisplayWrapper;
using Daldaren.Entity;
using Daldaren.Entity.Fabricator;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.UserInterface.ElevationBlob;
using Daldaren.Woodwall.Utilities;
using ServiceInterfaces;
using Primitive = Daldaren.Shared.DrawingPrimitives.Primitive;
using SerializationInfo = System.Runtime.Serialization.SerializationInfo;
using StreamingContext = System.Runtime.Serialization.StreamingContext;

namespace Daldaren.Entity
{
	/// <summary>
	/// CustomComponentShoulder is the entity used to build the simulated view of CustomComponents.
	/// </summary>
	[Serializable]
	public class CustomComponentShoulder : EntityBase, IDraw, ISelectable, IPersist, ISerializable, ICustomComponentElevationBlob, ISupportedModes, IEntityID
	{
		/// <summary>
		/// Only the public constructor assigns this; the parameterless constructor leaves it
		/// unassigned.
		/// </summary>
		private readonly ComponentTemplateShoulderMember templateBeingBuilt;

		public string MemberName => templateBeingBuilt.ComponentProperties.ComponentName;

		/// <summary>
		/// The 'as' cast gives null when the template holds another properties type, and EntityName
		/// and FabricateMembers dereference the result without a check.
		/// </summary>
		public CustomComponentShoulderProperties Properties => templateBeingBuilt.ComponentProperties as CustomComponentShoulderProperties;
		/// <summary>
		/// The parent search runs again on every access; UsedRegions and FabricateMembers use the
		/// result without a null check, while BlobDisplayProperties checks it.
		/// </summary>
		private IWoodWall ParentWall { get { return FindParent<IWoodWall>(); } }

		/// <summary>
		/// Only present to handle special cases where bc profiles need corrected
		/// </summary>
		[NonSerialized]
		private bool fabricateOnPrimary = true;

		#region Constructor
		public CustomComponentShoulder(ComponentTemplateShoulderMember memberBeingBuilt)
		{
			templateBeingBuilt = memberBeingBuilt;
		}

		private CustomComponentShoulder()
		{
		}
		#endregion

		#region Public IEntity Implementation

		public override string EntityName => Properties.ComponentName;

		public override string EntityTypeName => Strings.Text(Strings.ID.Custom_Component_Shoulder_Entity);

		public override bool RegisterLocalMaskEnums()
		{
			Types.RegisterEntityEnum(FamilyType.CustomComponent, typeof(BuilderLineID));

			// Color.FromArgb with alpha 85 of 255 gives translucent fills over the same black
			// outline for trimmers (yellow) and kings (black).
			Color defColor = Color.FromArgb(85, Color.Yellow);
			Color defDulColor = Color.FromArgb(85, Color.Black);
			Types.RegisterDefaultColorStyle(FamilyType.CustomComponent, BuilderLineID.TrimmerStuds, Color.Black, defColor, null);
			Types.RegisterDefaultColorStyle(FamilyType.CustomComponent, BuilderLineID.KingStuds, Color.Black, defDulColor, null);

			return true;
		}

		/// <summary>
		/// Should always send primitive primitives.  
		/// </summary>
		public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			DrawingBuffer buffer = new DrawingBuffer();

			// Only the elevation view produces primitives; every other view gets an empty buffer.
			if (viewType == ViewType.Elevation)
			{
				GroupPrimitive group = new GroupPrimitive(ID, Primitive.VisibilityCheckType.Mask);

				foreach (ICustomComponentTemplateMember member in templateBeingBuilt.Entities.Filter(false, typeof(ICustomComponentTemplateMember)))
				{
					foreach (Polygon4 poly in member.FabricatedSimulatorPolys)
					{
						PolyLine line = new PolyLine(Types.MaskDetail(FamilyType.CustomComponent, BuilderLineID.ElevationBlobs), new PolygonN(poly));
						// The line mask stays ElevationBlobs, which the hit tests compare against,
						// while the colour and fill follow each member's own ColorLineID.
						line.ColorMask = line.FillMask = Types.MaskDetail(FamilyType.CustomComponent, member.ColorLineID);
						line.DrawOrderHint = Primitive.DrawingOrderHint.Normal;
						group.Primitives.Add(line);
					}
				}

				buffer.Add(group);
			}

			return buffer;
		}

		#endregion

		#region Hit Testing

		/// <summary>
		/// Returns float.MaxValue unless the view is elevation, the closest primitive carries the
		/// ElevationBlobs mask and it beats the incoming distance; for example, with
		/// ClosestDistance 4 a buffer distance of 2.5 returns 2.5, and 5 returns MaxValue.
		/// </summary>
		public float HitTest(ref HitTestDetail detail)
		{
			float bestDistSq = detail.ClosestDistance;
			float distThisEntity = float.MaxValue;

			if (detail.ViewType == ViewType.Elevation)
			{
				float dist = HitTestLastDrawnPrimitiveBuffer(ref detail);

				// The mask is read after the buffer test, which receives detail by ref.
				if (detail.ClosestTypeMask == BuilderLineID.ElevationBlobs.MaskDetail() && dist < bestDistSq)
				{
					distThisEntity = dist;
				}
			}

			return distThisEntity;
		}

		public HitTestConstraintType HitTestConstraint => HitTestConstraintType.None;

		public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
		{
			bool found = false;

			// The short-circuit order means the buffer line test runs only with a parent in
			// elevation view, and its mask is checked only after it succeeds.
			if (Parent != null && detail.ViewType == ViewType.Elevation && LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment) && detail.ClosestTypeMask == BuilderLineID.ElevationBlobs.MaskDetail())
			{
				found = true;
			}

			return found;
		}
		public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
		{
			bool found = false;

			if (Parent != null && detail.ViewType == ViewType.Elevation && 
				RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside) && detail.ClosestTypeMask == BuilderLineID.ElevationBlobs.MaskDetail())
			{
				found = true;
			}

			return found;
		}

		#endregion

		/// <summary>
		/// The segment argument is ignored; the result is a zero-length segment at the centre of
		/// the bounding box around all template polygons, at z -1. For example, polygons spanning x
		/// 0 to 10 and y 0 to 20 give both endpoints at (5, 10, -1).
		/// </summary>
		public LineSeg3D LineSegment(EntitySegment entitySegment)
		{
			LineSeg3D line;

			if (templateBeingBuilt.FabricatedSimulatorPolys != null && templateBeingBuilt.FabricatedSimulatorPolys.Count > 0)
			{
				PolygonN boundBox = new PolygonN();

				foreach (Polygon4 poly in templateBeingBuilt.FabricatedSimulatorPolys)
				{
					boundBox.AddPoint(poly.TopLeft());
					boundBox.AddPoint(poly.TopRight());
					boundBox.AddPoint(poly.BottomRight());
					boundBox.AddPoint(poly.BottomLeft());
				}

				PolygonN newBound = boundBox.BoundingBox();
				Polygon4 temp = new Polygon4(newBound[0], newBound[1], newBound[2], newBound[3]);
				FPoint middle = new Polygon4(temp.TopLeft(), temp.TopRight(), temp.BottomRight(), temp.BottomLeft()).Centre();

				line = new LineSeg3D(new Point3D(middle, -1f), new Point3D(middle, -1f));
			}
			else
			{
				// With no polygons, or a null list, a default segment is returned.
				line = new LineSeg3D();
			}

			return line;
		}

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writing and reading both go through SerializeHelper; the formatter uses the private
			// constructor below because the class implements ISerializable.
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Handle versioning if you ever need to
		/// </summary>
		private CustomComponentShoulder(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion

		#region ICustomComponentElevationBlob Members

		public List<PolygonN> BlobPolys
		{
			get
			{
				// A new list is built on every get, with each child's Polygon4 wrapped as a
				// PolygonN, from the same source that GetDrawingBuffer draws.
				var polys = new List<PolygonN>();

				foreach (ICustomComponentTemplateMember member in templateBeingBuilt.Entities.Filter(false, typeof(ICustomComponentTemplateMember)))
				{
					foreach (Polygon4 poly in member.FabricatedSimulatorPolys)
					{
						polys.Add(new PolygonN(poly));
					}
				}

				return polys;
			}
		}

		public Region2DCollection UsedRegions
		{
			get
			{
				Region2DCollection usedRegions = new Region2DCollection();

				foreach (PolygonN poly in BlobPolys)
				{
					// always work in non mirror mode
					PolygonN polyUsed = poly;

					// Mirroring puts each polygon back into unmirrored wall coordinates, and each
					// polygon is added as its own region collection.
					if (ParentWall.StartsAtRightEnd)
					{
						polyUsed = ParentWall.MirrorElevation(polyUsed);
					}

					usedRegions.Add(new Region2DCollection(polyUsed));
				}

				return usedRegions;
			}
		}

		public DisplayPropertiesBase BlobDisplayProperties
		{
			get
			{
				var currentProps = new DisplayCustomComponentShoulderProperties(this.Properties, true);
				// && binds tighter than ||, so the blob is read-only when the wall exists and is
				// locked, or when the parent is a CustomComponent marked UserModified.
				if (ParentWall != null && ParentWall.IsLocked || Parent is CustomComponent && (Parent as CustomComponent).UserModified)
				{
					//CustomComponent can run into problems with lining up the members in an elevation blob
					//because it is a free floating entity that needs to connect to an underfloor
					//this is not easy without the baseline member-baseline member building
					//as a result we prevent it from being modified by the user
					currentProps.ReadOnly = true;
				}
				return currentProps;
			}
			set
			{
				//LormeNixCommonWall sends all normally modifiable dialog data back
				//as display wall data, so we need to remake our wall properties
				//from the display wall properties that it returned

				CustomComponentShoulderProperties newProps = value.GetBaseProperties() as CustomComponentShoulderProperties;
				// The template is replaced and the parent notified only when the returned
				// properties differ, so an unchanged dialog triggers no rebuild.
				if (!templateBeingBuilt.ComponentProperties.EquivalentProperties(newProps))
				{
					templateBeingBuilt.ComponentProperties = newProps;
					(Parent as CustomComponent).PropertiesChanged(newProps);
				}
			}
		}
		
		#endregion

		#region ICustomComponentElevationBlobMember
		public bool EquivalentProperties(PropertiesBase propsToCompare)
		{
			bool returnValue = false;
			// Any other properties type compares as not equivalent.
			if (propsToCompare is CustomComponentShoulderProperties)
			{
				returnValue = Properties.EquivalentProperties(propsToCompare as ICustomComponentMemberProperties);
			}

			return returnValue;
		}
		#endregion

		#region ICustomComponentTemplateMember
		public bool FabricateMembers(bool fabricateOnPrimary)
		{
			this.fabricateOnPrimary = fabricateOnPrimary;

			// The cripples are collected once and then filtered separately for each side.
			var cripples = Parent.GetAllEntitiesOfType(typeof(CustomComponentCripple), false);
			var startStudProps = Properties.GetContainedProperties(ComponentStudAssemblyType.Start);
			if (startStudProps != null)
			{
				var validStarts = new List<CustomComponentCripple>();
				foreach (CustomComponentCripple cc in cripples)
				{
					if (cc.Type == CrippleType.King)
					{
						validStarts.Add(cc);
					}
				}

				LineEq kingRef;
				List<LineSeg> kingTopLines, kingBotLines;
				int sign;

				templateBeingBuilt.GetLinkInformation(ComponentStudAssemblyType.Start, validStarts, out kingRef, out kingTopLines, out kingBotLines, out sign);
				// Mirroring is done by taking a segment, mirroring it and rebuilding the equation;
				// flipping the sign reverses the direction in which plies stack.
				if (ParentWall.StartsAtRightEnd)
				{
					kingRef = new LineEq(ParentWall.MirrorElevation(kingRef.GetASegment()));
					sign *= -1;
				}
				CreateShoulderMembers(startStudProps, kingRef, kingTopLines, kingBotLines, MemberType.King, sign, 0f);
			}

			var endStudProps = Properties.GetContainedProperties(ComponentStudAssemblyType.End);
			if (endStudProps != null)
			{
				var validEnds = new List<CustomComponentCripple>();

				foreach (CustomComponentCripple cc in cripples)
				{
					if (cc.Type == CrippleType.Jack || cc.Type == CrippleType.Valley)
					{
						validEnds.Add(cc);
					}
				}

				LineEq trimRef;
				List<LineSeg> trimTopLines, trimBottomLines;
				int sign;
				// This stays 0 unless linking succeeds and a sloped end cripple has an angle
				// beyond tolerance.
				float sillAngle = 0f;

				if (templateBeingBuilt.GetLinkInformation(ComponentStudAssemblyType.End, validEnds, out trimRef, out trimTopLines, out trimBottomLines, out sign))
				{
					// Only the end cripples are checked, and the last one with a non-zero angle
					// sets the trimmer slope. The angle stays 0
					// when GetLinkInformation returns false.
					foreach (CustomComponentCripple cc in validEnds)
					{
						if (cc.Properties.SlopeSill)
						{
							// we need to grab the angle from the end crippled to properly slope the trimmer
							if (Math.Abs(cc.Properties.SillAngle) > Units.ToleranceAngle)
							{
								sillAngle = cc.Properties.SillAngle;
							}
						}
					}
				}

				// The trimmer reference line is mirrored here. The top and bottom lines stay
				// unmirrored because FindEqIntersect mirrors them itself.
				if (ParentWall.StartsAtRightEnd)
				{
					trimRef = new LineEq(ParentWall.MirrorElevation(trimRef.GetASegment()));
					sign *= -1;
				}
				CreateShoulderMembers(endStudProps, trimRef, trimTopLines, trimBottomLines, MemberType.Trim, sign, sillAngle);
			}

			return true;
		}

		/// <summary>
		/// The reference line is first offset by half a material width in the sign direction, then
		/// by a full width after each ply. For example, width 1.5, sign +1 and Ply 3 give ply
		/// centrelines at 0.75, 2.25 and 3.75 from the reference line.
		/// </summary>
		private void CreateShoulderMembers(CustomComponentStudAssemblyProperties propsToCreate, LineEq refLine, List<LineSeg> topLines, List<LineSeg> bottomLines, MemberType type, int sign, float slopeEndAngle)
		{
			var memberProd = (Parent as CustomComponent).GetWallMemberProductionStyle(type);

			var memberProps = WallMemberProperties.NewInstance(
				propsToCreate.Material,
				type,
				MemberReduction.None,
				fabricateOnPrimary,
				0f,
				OrientationModification.OrientAsIs,
				memberProd,
				propsToCreate.Material.SelectedInstanceMaterial.ActualDepth,
				propsToCreate.Material.SelectedInstanceMaterial.ActualWidth,
				ThinDepthFixedSideType.Left,
				ThinWidthFixedSideType.Left,
				0f,
				Attachment.Wall,
				false);

			refLine = sign < 0 ? refLine.ParallelDis(-(propsToCreate.Material.SelectedInstanceMaterial.ActualWidth / 2f)) :
				refLine.ParallelDis(propsToCreate.Material.SelectedInstanceMaterial.ActualWidth / 2f);

			for (int x = 0; x < propsToCreate.Ply; x++)
			{
				LineEq top, bottom;

				// A ply gets a member only when both a top and a bottom line resolve; otherwise it
				// is skipped.
				if (FindEqIntersect(topLines, refLine, out top) && FindEqIntersect(bottomLines, refLine, out bottom))
				{
					float wallThickness = ParentWall.Thickness;
					IWoodWallMember newMember = null;

					// Check if this requires a sloped trimmer
					if (Math.Abs(slopeEndAngle) > Units.ToleranceAngle)
					{
						Plane3DArray topSide = new Plane3DArray();
						LineEqArray topTopLine = new LineEqArray();
						LineEqArray topBottomLine = new LineEqArray();

						topTopLine.Add(new LineEq(top));
						topBottomLine.Add(new LineEq(bottom));

						// make a plane based of the angle of the sill (so we can make sloped trimmer)
						float topBottomZChange = wallThickness * (float)Math.Tan(slopeEndAngle);

						float thisWidth = propsToCreate.Material.SelectedInstanceMaterial.ActualWidth / 2f;
						Plane3D sidePlane = null;
						// The plane spans the member's width at the bottom height on one wall face
						// and drops by the slope on the other face, and the faces swap for
						// right-start walls; for example, C of -12 and half width 0.75 give x from
						// 11.25 to 12.75.
						float startXPos = Math.Abs(refLine.C) - thisWidth;
						float endXPos = Math.Abs(refLine.C) + thisWidth;
						// b isn't x and c isn't y.  
						float zPos = Math.Abs(bottom.C);
						if (ParentWall.StartsAtRightEnd)
						{
							sidePlane = new Plane3D(new Point3D(startXPos, 0, zPos),
								new Point3D(endXPos, 0, zPos),
								new Point3D(startXPos, wallThickness, zPos - topBottomZChange));
						}
						else
						{
							sidePlane = new Plane3D(new Point3D(startXPos, wallThickness, zPos),
								new Point3D(endXPos, wallThickness, zPos),
								new Point3D(startXPos, 0, zPos - topBottomZChange));
						}

						topSide.Add(sidePlane);
						// The sloped path wraps the top and bottom lines in arrays, passes the
						// sill plane in the last plane array and an empty array before it.
						newMember = WoodWallMemberFactory.NewIMemberInstance(Parent as IEntityContainer, refLine,
							topTopLine, topBottomLine, new Plane3DArray(), topSide, memberProps);
					}
					else
					{
						newMember = WoodWallMemberFactory.NewIMemberInstance(Parent as IEntityContainer, refLine, top, bottom, memberProps);
					}

					(Parent as IEntityContainer).AddEntity(newMember as IEntity);
				}
				// The offset happens even when a ply was skipped, so later plies keep their
				// spacing.
				refLine = refLine.ParallelDis(sign * propsToCreate.Material.SelectedInstanceMaterial.ActualWidth);
			}
		}

		/// <summary>
		/// First pass: the first mirrored segment that the side line actually crosses wins. The
		/// fallback intersects the side line with each segment's infinite line and keeps the
		/// segment closest to that point; for example, squared distances of 4 and 1 choose the
		/// second. Parallel segments never qualify, so the result is false when nothing intersects.
		/// </summary>
		private bool FindEqIntersect(IEnumerable<LineSeg> segs, LineEq sideEq, out LineEq intersectEq)
		{
			intersectEq = null;

			FPoint p = null;
			foreach (LineSeg seg in segs)
			{
				LineSeg used = seg;
				if (ParentWall.StartsAtRightEnd)
				{
					used = ParentWall.MirrorElevation(used);
				}

				if (sideEq.Intersect(used, out p))
				{
					intersectEq = new LineEq(used);
					break;
				}
			}

			if (intersectEq == null)
			{
				// Didn't find an intersection and build the closest line for last ditch
				float closestDis = float.MaxValue;
				foreach (LineSeg seg in segs)
				{
					LineSeg used = seg;
					if (ParentWall.StartsAtRightEnd)
					{
						used = ParentWall.MirrorElevation(used);
					}

					if (sideEq.Intersect(new LineEq(used), out p))
					{
						float tempDis = used.DistanceSq(p);
						if (tempDis < closestDis)
						{
							intersectEq = new LineEq(used);
							closestDis = tempDis;
						}
					}
				}
			}

			return intersectEq != null;
		}

		#endregion
	}
}
