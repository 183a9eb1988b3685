/*
 * Builds top-chord step-floor details and extra end details for a floor truss from the connections
 * it shares with other structures. GetConnectionObjectInformation projects a connection's world
 * intersection points onto the truss reference line, giving their nearest and farthest distances
 * from the segment start and their height range. CreateStepDetail and CreateStepDetailAP snap
 * those extents to the truss ends, decide which side details belong on, and hand off to
 * CreateIndividualStepDetail or CreateIndividualStepDetailAP. Both start from the parent floor's
 * step-detail properties via CreateCopy. CreateAdditionalDetail runs only under the TEKU96
 * configuration and pairs an existing end detail with a block-bearing or top-chord end detail,
 * using IsBlockEndCase for the corner test.
 */
using System;
using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using LormeNix.Settings;

namespace Daldaren.Entity
{
	using Configuration = LormeNix.Settings.Configuration;

	internal partial class FloorTruss
	{
		#region Step floor
		#region CreateAdditionalDetail <summary>
		/// <summary>
		/// True only when the connection is voluminous, or planar on the supported surface's top
		/// face, and the other party carries the step-floor subtype flag.
		/// </summary>
		private bool IsStepConnection(IConnectionObject connection)
		{
			bool isStepSupport = false;

			if (connection.IsVoluminous()
				|| (connection.IsPlanar() == true && connection.SupportedSurface != null && connection.SupportedSurface.Face == ContactFaceType.Top))
			{
				// The other party is picked by reference comparison with this truss: if this truss
				// is the supported object, the supporter is taken, and otherwise the supported
				// object.
				IStructural connectedObject
					= (connection.Supported == this) ? connection.Supporter : connection.Supported;
				if (connectedObject.StructureSubTypeFlags.HasFlag(StructuralSubTypeFlag.EntityTypeStepFloor))
				{
					isStepSupport = true;
				}
			}

			return isStepSupport;
		}

		/// <summary>
		/// Distance within which a connection extent counts as touching a truss end; the value
		/// depends on whether TEKU96 is the current configuration.
		/// </summary>
		private float StepDetailEndTolerance
		{
			get
			{
				return TopChordStepFloorDetailProperties.GetNearTrussEndTolerance(
					ProgramConfiguration.IsCurrentConfiguration(Configuration.TEKU96));
			}
		}

		/// <summary>
		/// Sets at most one of the two outputs, the left or the right detail. Both stay null when
		/// the connection spans no more than ToleranceDistance along the truss.
		/// </summary>
		private void CreateStepDetail(IConnectionObject connection, out IFloorTrussDetail stepDetailLeft, out IFloorTrussDetail stepDetailRight)
		{
			stepDetailLeft = null;
			stepDetailRight = null;

			float minDistFromStart;
			float maxDistFromStart;
			float maxHeight;
			float minHeight;

			if (GetConnectionObjectInformation(connection, out minDistFromStart, out maxDistFromStart, out maxHeight, out minHeight))
			{
				bool nearTrussBaseEnd = false;
				bool nearTrussStepEnd = false;

				// Snaps the near extent to the truss start. With a tolerance of 6 and
				// minDistFromStart of 4, the extent becomes 0 and nearTrussBaseEnd is set.
				if (minDistFromStart.IsLessThan(StepDetailEndTolerance, Units.ToleranceDistance))
				{
					nearTrussBaseEnd = true;
					// Breaking or Inset
					minDistFromStart = 0.0f;
				}

				// Same snap at the far end, measured as the gap between the far extent and the
				// segment length. With length 200, maxDistFromStart 197 and tolerance 6, the far
				// extent becomes 200.
				if ((System.Math.Abs(maxDistFromStart - RefSegment.Length())).IsLessThan(StepDetailEndTolerance, Units.ToleranceDistance))
				{
					nearTrussStepEnd = true;
					// Breaking or Inset
					maxDistFromStart = RefSegment.Length();
				}

				FPoint detailLeftLoc = GetDetailLocation(minDistFromStart, maxDistFromStart);
				FPoint detailRightLoc = GetDetailLocation(minDistFromStart, minDistFromStart);
				FPoint stepDetailLoc = GetDetailLocation(maxDistFromStart, maxDistFromStart);
				// deltaX is the distance between the locations computed at the near and far
				// extents, and it is passed on as the step-floor length.
				float deltaX = detailRightLoc.Distance(stepDetailLoc);
				// The side decision is delegated to the properties class. When it returns true,
				// the left detail is placed at the far-extent location with the base-end flag;
				// otherwise the right detail goes at the near-extent location with the step-end
				// flag.
				if (TopChordStepFloorDetailProperties.DetermineLeftDetailFromStepFloorCenter(
					RefSegment.StartPoint.Distance(detailLeftLoc), deltaX, ((IFloorTruss)this).Span))
				{
					stepDetailLeft = CreateIndividualStepDetail(connection, deltaX, stepDetailLoc, true, nearTrussBaseEnd);
				}
				else
				{
					stepDetailRight = CreateIndividualStepDetail(connection, deltaX, detailRightLoc, false, nearTrussStepEnd);
				}
			}
		}

		/// <summary>
		/// auto pack version of CreateStepDetail
		/// </summary>
		/// <param name="connection"></param>
		/// <returns></returns>
		private void CreateStepDetailAP(IConnectionObject connection, out IFloorTrussDetail stepDetailLeft, out IFloorTrussDetail stepDetailRight)
		{
			// Unlike CreateStepDetail, this version can fill both outputs, one detail at each
			// extent of the connection.
			stepDetailLeft = null;
			stepDetailRight = null;

			float minDistFromStart;
			float maxDistFromStart;
			float maxHeight;
			float minHeight;

			if (GetConnectionObjectInformation(connection, out minDistFromStart, out maxDistFromStart, out maxHeight, out minHeight))
			{
				bool nearTrussBaseEnd = false;
				bool nearTrussStepEnd = false;

				// override the max height, since it must always be the top height for AP
				maxHeight = TopHeight;

				// The near-end flag uses less-or-equal, but the snap to zero uses strict
				// less-than. An extent that equals the tolerance (within ToleranceDistance) is
				// therefore flagged as near the end but keeps its distance.
				if (minDistFromStart.IsLessThanOrEqual(StepDetailEndTolerance, Units.ToleranceDistance))
				{
					nearTrussBaseEnd = true;
					if (minDistFromStart.IsLessThan(StepDetailEndTolerance, Units.ToleranceDistance))
					{
						// Breaking or Inset
						minDistFromStart = 0.0f;
					}
				}

				// Mirrors the start-end test, using the gap between the far extent and the segment
				// length.
				if ((System.Math.Abs(maxDistFromStart - RefSegment.Length())).IsLessThanOrEqual(StepDetailEndTolerance, Units.ToleranceDistance))
				{
					nearTrussStepEnd = true;
					if (System.Math.Abs(maxDistFromStart - RefSegment.Length()).IsLessThan(StepDetailEndTolerance, Units.ToleranceDistance))
					{
						// Breaking or Inset
						maxDistFromStart = RefSegment.Length();
					}
				}

				// Depth of the selected web material; it serves both as the unit width per
				// vertical and as the spacing threshold below.
				float webHeight = this.ParentFloor.Properties.TrussFramingProps.FloorTrussProps.WebSelection.SelectedInstanceMaterial.ActualDepth;
				TopChordStepFloorDetailProperties stepDetailProps
					= this.ParentFloor.Properties.TrussFramingProps.TopChordStepFloorDetailProps.CreateCopy();
				// Width covers the offset plus one web depth per inner and full vertical. For
				// example, an offset of 1, web depth 3.5, one inner and one full vertical give 1 +
				// 3.5 × 2 = 8.
				float width = stepDetailProps.VerticalWebOffset + (webHeight * (stepDetailProps.InnerVerticals + stepDetailProps.FullVerticals));

				FPoint detailLeftLoc = GetDetailLocation(minDistFromStart, minDistFromStart);
				// Within StepDetailEndTolerance of zero distance from the segment start counts as
				// at the end. A left detail is created only there or beyond twice the web depth
				// plus ToleranceDistance; with depth 3.5, extents between the end zone and 7 get
				// no left detail.
				bool nearEnd = (RefSegment.StartPoint.Distance(detailLeftLoc)).IsLessThanOrEqual(0.0f, StepDetailEndTolerance);
				if (nearEnd || RefSegment.StartPoint.Distance(detailLeftLoc) > 2 * webHeight + Units.ToleranceDistance)
				{
					stepDetailLeft = CreateIndividualStepDetailAP(connection, width, detailLeftLoc, maxHeight, minHeight, true,
						nearEnd, nearTrussBaseEnd);
				}

				// Right side mirrors the left, measuring from the segment end point to the
				// far-extent location.
				FPoint detailRightLoc = GetDetailLocation(maxDistFromStart, maxDistFromStart);
				nearEnd = (RefSegment.EndPoint.Distance(detailRightLoc)).IsLessThanOrEqual(0.0f, StepDetailEndTolerance);
				if (nearEnd || RefSegment.EndPoint.Distance(detailRightLoc) > 2 * webHeight + Units.ToleranceDistance)
				{
					stepDetailRight = CreateIndividualStepDetailAP(connection, width, detailRightLoc, maxHeight, minHeight, false,
						nearEnd, nearTrussStepEnd);
				}
			}
		}

		/// <summary>
		/// The second constructor argument is the negation of isNearTrussEnd. Every property is
		/// filled from the connected step floor, with inner and outer sides swapped according to
		/// isLeftDetail.
		/// </summary>
		private FloorTrussDetail CreateIndividualStepDetail(IConnectionObject connection,
			float stepFloorLength, FPoint location, bool isLeftDetail, bool isNearTrussEnd)
		{
			FloorTrussDetail detail
				= new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail, !isNearTrussEnd);

			// Precondition: the other party must implement IStepFloor, because its Properties are
			// read directly further down.
			IStepFloor stepFloor
				= ((connection.Supported == this) ? connection.Supporter : connection.Supported) as IStepFloor;

			// Ensure left/right sides are coded correctly.
			TopChordStepFloorDetailProperties props
				= this.ParentFloor.Properties.TrussFramingProps.TopChordStepFloorDetailProps.CreateCopy();

			// Each New_ call returns a properties value that replaces props, so every result must
			// be reassigned before the next call.
			props = TopChordStepFloorDetailProperties.New_LeftDetail(props, isLeftDetail);
			props = TopChordStepFloorDetailProperties.New_IsNearTrussEnd(props, isNearTrussEnd);
			// Flip Ribbon Widths (based on the step floors local positioning, and coded to display correctly when positioned).
			props = TopChordStepFloorDetailProperties.New_StepDropDistance(props, stepFloor.Properties.StepDropDistance);
			// For a left detail the inner value comes from the step floor's right side, and the
			// outer from its left. A right detail reverses this, and the same swap repeats for
			// every inner and outer pair below.
			props = TopChordStepFloorDetailProperties.New_InnerRibbonWidth(props,
				isLeftDetail ? stepFloor.Properties.RightRibbonWidth : stepFloor.Properties.LeftRibbonWidth);
			props = TopChordStepFloorDetailProperties.New_OuterRibbonWidth(props,
				isLeftDetail ? stepFloor.Properties.LeftRibbonWidth : stepFloor.Properties.RightRibbonWidth);
			// Flip Overlap Distances (based on the step floors local positioning, and coded to display correctly when positioned).
			props = TopChordStepFloorDetailProperties.New_InnerOverlapDistance(props,
				isLeftDetail ? stepFloor.Properties.RightOverlapDistance : stepFloor.Properties.LeftOverlapDistance);
			props = TopChordStepFloorDetailProperties.New_OuterOverlapDistance(props,
				isLeftDetail ? stepFloor.Properties.LeftOverlapDistance : stepFloor.Properties.RightOverlapDistance);
			// Flip Short Chord Lengths (based on the step floors local positioning, and coded to display correctly when positioned).
			props = TopChordStepFloorDetailProperties.New_InnerShortChordLength(props,
				isLeftDetail ? stepFloor.Properties.RightShortChordLength : stepFloor.Properties.LeftShortChordLength);
			props = TopChordStepFloorDetailProperties.New_OuterShortChordLength(props,
				isLeftDetail ? stepFloor.Properties.LeftShortChordLength : stepFloor.Properties.RightShortChordLength);
			// Flip Verticals (based on the step floors local positioning, and coded to display correctly when positioned).
			props = TopChordStepFloorDetailProperties.New_InnerVerticals(props,
				isLeftDetail ? stepFloor.Properties.RightVerticals : stepFloor.Properties.LeftVerticals);
			props = TopChordStepFloorDetailProperties.New_OuterVerticals(props,
				isLeftDetail ? stepFloor.Properties.LeftVerticals : stepFloor.Properties.RightVerticals);
			// Flip Cut Short Chord Lengths (based on the step floors local positioning, and coded to display correctly when positioned).
			props = TopChordStepFloorDetailProperties.New_InnerCutShortTopChordByVerticals(props,
				isLeftDetail ? stepFloor.Properties.RightCutShortTopChordByVerticals : stepFloor.Properties.LeftCutShortTopChordByVerticals);
			props = TopChordStepFloorDetailProperties.New_OuterCutShortTopChordByVerticals(props,
				isLeftDetail ? stepFloor.Properties.LeftCutShortTopChordByVerticals : stepFloor.Properties.RightCutShortTopChordByVerticals);

			props = TopChordStepFloorDetailProperties.New_Pitch(props, stepFloor.Properties.Pitch);
			// Step-floor length is the deltaX computed by CreateStepDetail.
			props = TopChordStepFloorDetailProperties.New_StepFloorLength(props, stepFloorLength);

			detail.Properties = props;
			detail.ConnectionObject = stepFloor;
			detail.Location = location;
			// Detail height is the step drop distance, not a measured height range.
			detail.Height = stepFloor.Properties.StepDropDistance;
			float webHeight = this.ParentFloor.Properties.TrussFramingProps.FloorTrussProps.WebSelection.SelectedInstanceMaterial.ActualDepth;
			// FullVerticals is added to the side's verticals for both left and right details.
			int verticals = (isLeftDetail ? stepFloor.Properties.RightVerticals : stepFloor.Properties.LeftVerticals) + props.FullVerticals;
			// Example: RightVerticals 2 on a left detail, FullVerticals 1 and web depth 3.5 give a
			// width of 3.5 × 3 = 10.5.
			detail.Width = webHeight * verticals;

			return detail;
		}

		/// <summary>
		/// Takes the width and height range from the caller instead of reading step-floor
		/// properties. The constructor flag here follows isAtEnd, not isNearTrussEnd.
		/// </summary>
		private FloorTrussDetail CreateIndividualStepDetailAP(IConnectionObject connection,
			float width, FPoint location, float maxHeight, float minHeight, bool isLeftDetail, bool isAtEnd, bool isNearTrussEnd)
		{
			FloorTrussDetail detail
				= new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail, !isAtEnd);

			IStepFloor stepFloor
				= ((connection.Supported == this) ? connection.Supporter : connection.Supported) as IStepFloor;

			//Ensure left/right sides are coded correctly.
			TopChordStepFloorDetailProperties props
				= this.ParentFloor.Properties.TrussFramingProps.TopChordStepFloorDetailProps.CreateCopy();
			props = TopChordStepFloorDetailProperties.New_LeftDetail(props, isLeftDetail);

			// The near-end flag is only ever set to true here; otherwise the copied default is
			// kept.
			if (isNearTrussEnd) { props = TopChordStepFloorDetailProperties.New_IsNearTrussEnd(props, true); }

			detail.Properties = props;
			detail.ConnectionObject = stepFloor;
			detail.Width = width;
			detail.Location = location;
			// CreateStepDetailAP passes TopHeight as maxHeight, so the height spans from the truss
			// top down to the lowest intersection point.
			detail.Height = maxHeight - minHeight;

			return detail;
		}

		/// <summary>
		/// Outputs start at opposite float extremes so the first point replaces them. With no
		/// intersection points they stay there, the difference overflows to a large negative value,
		/// and the method returns false.
		/// </summary>
		public bool GetConnectionObjectInformation(IConnectionObject connObj,
			out float minDistFromStart, out float maxDistFromStart, out float maxHeight, out float minHeight)
		{
			minDistFromStart = float.MaxValue;
			maxDistFromStart = float.MinValue;
			maxHeight = float.MinValue;
			minHeight = float.MaxValue;

			LineSeg TrussSpan = RefSegment;
			LineEq TrussRefLine = this.MemberInfo.RefLine;
			Point3DArray wio = connObj.WorldIntersectionObject();
			if (wio.Count > 0)
			{
				foreach (Point3D p3d in wio)
				{
					// Each point is flattened to 2D and projected onto the truss reference line.
					// Its distance is measured from the segment's first point and is unsigned, so
					// points on either side of the start both give positive values.
					FPoint point = TrussRefLine.Project(p3d.Point2D());
					float dist = TrussSpan[0].Distance(point);
					if (dist < minDistFromStart)
					{
						minDistFromStart = dist;
					}
					if (dist > maxDistFromStart)
					{
						maxDistFromStart = dist;
					}
					if (p3d.Z > maxHeight)
					{
						maxHeight = p3d.Z;
					}
					if (p3d.Z < minHeight)
					{
						minHeight = p3d.Z;
					}
				}
			}

			// The difference between the minimum and maximum distances from each egde of the truss is the length of the step floor
			return ((maxDistFromStart - minDistFromStart) > Units.ToleranceDistance);
		}

		#region ASCE 37-14
		/// <summary>
		/// Returns false unless TEKU96 is current, the existing detail is a FloorTrussDetail, the
		/// connected object is a truss implementing IContainFlangePacker, supportCondition holds
		/// and the connection has length. The out detail is non-null only when true is returned.
		/// </summary>
		public bool CreateAdditionalDetail(IConnectionObject connection, IStructural connectedObject,
			bool supportCondition, IFloorTrussDetail alreadyCreatedDetail, out IFloorTrussDetail adddetail)
		{
			adddetail = null;
			if (!ProgramConfiguration.IsCurrentConfiguration(Configuration.TEKU96))
			{
				return false;
			}

			FloorTrussDetail newDetail = alreadyCreatedDetail as FloorTrussDetail;
			if (newDetail != null && connectedObject.StructureType == StructuralType.Truss)
			{
				if (connectedObject is IContainFlangePacker)
				{
					bool penetrateTopChord;
					bool penetrateBottomChord;
					bool fullSupport;

					#region Additional Detail conditions
					float minDistFromStart;
					float maxDistFromStart;
					float maxHeight;
					float minHeight;

					if (supportCondition && GetConnectionObjectInformation(connection, out minDistFromStart, out maxDistFromStart, out maxHeight, out minHeight))
					{
						// Set when maxHeight rises above the top chord's underside by at least
						// ToleranceDistance. Example: TopHeight 12, chord depth 1.5, maxHeight 11
						// gives −0.5, which is not above −tolerance, so the chord is penetrated.
						penetrateTopChord = !(TopHeight - this.Properties.TotalTopChordDepth - maxHeight > -Units.ToleranceDistance);
						// Set when the highest point sits at least ToleranceDistance above the
						// truss bottom.
						penetrateBottomChord = !(maxHeight - this.BottomHeight < Units.ToleranceDistance);
						// Full support means the connection covers the whole segment length within
						// ToleranceDistance.
						fullSupport = (RefSegment.Length() - (maxDistFromStart - minDistFromStart) < Units.ToleranceDistance);

						if (newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail)
						{
							if (IsBlockEndCase(penetrateTopChord, penetrateBottomChord, fullSupport, connectedObject))
							{
								IContainFlangePacker container = connectedObject as IContainFlangePacker;

								if (container != null && container.HasBottomFlange)
								{
									BlockBearingEndDetailProperties blockParams
										= this.ParentFloor.Properties.TrussFramingProps.BlockBearingEndDetailProps.CreateCopy();
									// If the block-bearing detail cannot be built, the whole
									// method returns false and no detail is added.
									adddetail = CreateBlockBearingEndDetail(connection, container, blockParams, false);

									// After a block detail is made, maxHeight is redefined as the
									// block top, and that value is passed to the setup calls
									// below.
									if (adddetail != null)
									{
										// WARNING : using localVariables for the Layering data
										maxHeight = this.BottomHeight + ((BlockBearingEndDetailProperties)(adddetail.Properties)).BlockHeight;
									}
									else
									{
										// adddetail is Null, which indicates don't create the TopchordEndDetail.
										return false;
									}
								}
							}
						}
						else if (newDetail.DetailType == FloorTrussDetail.FloorTrussDetailType.BlockBearingEndDetail)
						{
							// Together these nested tests require: top chord clear, bottom chord
							// penetrated, partial support, and one extent within ToleranceDistance
							// of a truss end. Only then is a top-chord end detail added.
							if (!penetrateTopChord)
							{
								if (!penetrateBottomChord || !fullSupport)
								{
									if (minDistFromStart < Units.ToleranceDistance || (System.Math.Abs(RefSegment.Length() - maxDistFromStart) < Units.ToleranceDistance))
									{
										if (penetrateBottomChord)
										{
											adddetail = new FloorTrussDetail(FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail);
											adddetail.Properties = ParentFloor.Properties.TrussFramingProps.TopChordEndDetailProps.CreateCopy();
										}
									}
								}
							}
						}

						// Setup order: copy selection flags from the existing detail, then
						// position, then alternate setup, then materials. All of them use the
						// extents and possibly adjusted maxHeight from above.
						if (adddetail != null)
						{
							// WARNING : using localVariables for the Layering data
							SetUserSelectedDetailTypeAndAlternateDetailFlag(newDetail, adddetail);
							CompleteDetailSetup((FloorTrussDetail)adddetail, connectedObject, minDistFromStart,
								maxDistFromStart, maxHeight);
							CompleteAlternateDetailSetup((FloorTrussDetail)adddetail, newDetail, connectedObject,
								connection, maxHeight, minDistFromStart, maxDistFromStart);
							PopulateDetailMaterials(adddetail);
							return true;
						}
					}
					#endregion
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true if the support is eligible for a Block End Detail case for ASCE 37-14
		/// </summary>
		/// <param name="conPenetratesTopChord"></param>
		/// <param name="conPenetratesBottomChord"></param>
		/// <param name="fullSupport"></param>
		/// <param name="connectedObject"></param>
		/// <returns></returns>
		public bool IsBlockEndCase(bool conPenetratesTopChord, bool conPenetratesBottomChord, bool fullSupport, IStructural connectedObject)
		{
			// All conditions must hold: TEKU96, a flanged truss with a bottom flange, linear
			// structure, top chord clear, bottom chord penetrated, and partial support. Only then
			// are corners tested.
			bool val = false;

			if (ProgramConfiguration.IsCurrentConfiguration(Configuration.TEKU96))
			{
				if (connectedObject.StructureType == StructuralType.Truss && connectedObject is IContainFlangePacker 
					&& ((IContainFlangePacker)connectedObject).HasBottomFlange
					&& !conPenetratesTopChord & conPenetratesBottomChord && !fullSupport
						& connectedObject.StructureType == StructuralType.Truss && connectedObject is ILinearStructural && connectedObject is IContainFlangePacker)
				{
					// Corners of this truss's plan-polygon bounding box; AddUnique keeps
					// coincident corners from being tested twice.
					List<FPoint> trussCorners = new List<FPoint>();

					PolygonN p = this.PlanPolygon;

					trussCorners.AddUnique(new FPoint(p.Left(), p.Top()));
					trussCorners.AddUnique(new FPoint(p.Right(), p.Top()));
					trussCorners.AddUnique(new FPoint(p.Left(), p.Bottom()));
					trussCorners.AddUnique(new FPoint(p.Right(), p.Bottom()));

					LineSeg left = ((ILinearStructural)connectedObject).LeftSide;
					LineSeg right = ((ILinearStructural)connectedObject).RightSide;
					// Block end applies when any corner lies inside the connected member's plan
					// polygon but not on its left or right side line.
					if (trussCorners.Find((FPoint p1) =>
					{
						return connectedObject.PlanPolygon.IsPointInsideConvexPoly(p1)
						&& !left.PointOn(p1) && !right.PointOn(p1);
					}) != null)
					{
						val = true;
					}
				}
			}

			return val;
		}


		/// <summary>
		/// Returns the distance from the start of the connected member's projected reference edge
		/// to where this truss's center segment meets the line through that edge. Returns 0 when
		/// the member has no parent, is not linear, or no intersection is found.
		/// </summary>
		public float CalculateDistaceToConnectionObject(IFloorTrussDetail detail, IStructural connectedObject)
		{
			if (((IEntity)connectedObject).Parent != null && connectedObject is ILinearStructural)
			{			
				LineSeg connectedObjectRefSegment = connectedObject.ReferenceEdge.GetProjectedTo2DLnSeg();

				FPoint ipt = new FPoint();

				//Should work for both planar and voluminous connections. For planar ones we would get Reference edge of the surface they belong to.
				if (this.CenterSegment.Intersect(new LineEq(connectedObjectRefSegment), out ipt))
				{
					return connectedObjectRefSegment.StartPoint.Distance(ipt);
				}
			}

			return 0.0f;
		}
		#endregion ASCE 37-14 additional detail
		#endregion CreateAdditionalDetail
		#endregion Step floor
	}
}
