namespace Daldaren.Entity
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Runtime.Serialization;
	using Daldaren.Estimation;
	using CADPrismProperties = global::Properties.CADPrismProperties;
	using DisplayCADPrismProperties = global::Properties.DisplayCADPrismProperties;
	using Shape = global::Properties.Shape;

	/// <summary>
	/// Prism obstruction stored as one 3D centre segment plus a plane normal; plan and elevation
	/// segments are derived from the 3D segment on every read, so the 3D segment is the only stored
	/// geometry.
	/// </summary>
	[Serializable]
	class CADPrismEntity : global::Entity.CADLinearBase, ICADPrism, Daldaren.ServiceInterfaces.IPanelObstruction, System.Runtime.Serialization.IDeserializationCallback, Daldaren.ServiceInterfaces.IDragDropPointsOverridable, Daldaren.ServiceInterfaces.IDragDropEntitiesOverridable
	{
		/// <summary> Views in which the prism keeps its own 3D coordinates </summary>
		private const Daldaren.Shared.ViewType ModelledIn3DViews = (Daldaren.Shared.ViewType)9220;

		public CADPrismProperties PrismProperties
		{
			get
			{
				return this.Properties as CADPrismProperties;
			}
			set
			{
				this.Properties = value;
			}
		}

		Geometry.Vector3D _planeNormal;
		public Geometry.Vector3D PlaneNormal
		{
			get
			{
				return _planeNormal;
			}
			set
			{
				_planeNormal = value;
			}
		}

		public override Geometry.LineSeg Segment
		{
			get
			{
				return GetLineSeg2D(lineSeg3DMember);
			}
			set
			{
				lineSeg3DMember = GetLineSeg3D(value);
			}
		}

		private Geometry.LineSeg GetLineSeg2D(Geometry.LineSeg3D seg3D)
		{
			// In elevation views the 2D segment is horizontal distance along the elevation against
			// height (Z), so the plan X/Y of the 3D points cannot be used directly.
			if (ViewTypeCreatedIn == Daldaren.Shared.ViewType.Elevation)
			{
				IEstimateCadElevation el = FindParent<IEstimateCadElevation>();
				if (el != null)
				{
					Geometry.Point3D start = el.Transformer.Reverse(Segment3D.StartPoint);
					Geometry.Point3D end = el.Transformer.Reverse(Segment3D.EndPoint);
					Geometry.LineSeg seg = new Geometry.LineSeg(new Geometry.FPoint(start.X, start.Z), new Geometry.FPoint(end.X, end.Z));
					var complex = el as IEstimateCadElevationComplexView;
					if (complex != null && complex.ElevationReversed)
					{
						// A reversed complex elevation is shown mirrored, so the 2D segment must
						// be mirrored to match what the user sees.
						return complex.MirrorElevation(seg);
					}
					return seg;
				}
			}
			// Outside elevation views, and when no elevation parent is found, the 2D segment is
			// just the plan projection of the 3D points, with Z dropped.
			return new Geometry.LineSeg(seg3D[0].X, seg3D[0].Y, seg3D[1].X, seg3D[1].Y, Daldaren.Shared.Units.ToleranceDistance);
		}

		public Geometry.LineSeg3D GetLineSeg3D(Geometry.LineSeg seg2D)
		{
			if (ViewTypeCreatedIn == Daldaren.Shared.ViewType.Elevation)
			{
				IEstimateCadElevation el = FindParent<IEstimateCadElevation>();
				if (el != null)
				{
					// Elevation 2D Y is height, so the plan X/Y come from the elevation transform
					// and Z comes from the 2D Y of each end.
					Geometry.LineSeg seg3D = el.TransformToPlanViewLineSeg(seg2D, false);
					if (el is IEstimateCadElevationComplexView)
					{
						var complex = el as IEstimateCadElevationComplexView;
						if (complex.ElevationReversed)
						{
							// Mirroring undoes the reversed display before the plan transform is
							// applied; the first transform result is discarded in this case.
							seg3D = complex.MirrorElevation(seg2D);
							seg3D = el.TransformToPlanViewLineSeg(seg3D, false);
						}
						// Ends are projected onto the complex view's centre line so that the plan
						// position stays on that line.
						seg3D = new Geometry.LineSeg(complex.CenterLine.Project(seg3D.StartPoint), complex.CenterLine.Project(seg3D.EndPoint));
					}
					return new Geometry.LineSeg3D(new Geometry.Point3D(seg3D.StartPoint.X, seg3D.StartPoint.Y, seg2D.StartPoint.Y), new Geometry.Point3D(seg3D.EndPoint.X, seg3D.EndPoint.Y, seg2D.EndPoint.Y));
				}
			}
			// Plan edits keep each end's existing Z and replace only X and Y.
			Geometry.Point3D start = new Geometry.Point3D(seg2D[0], Segment3D.StartPoint.Z);
			Geometry.Point3D end = new Geometry.Point3D(seg2D[1], Segment3D.EndPoint.Z);
			return new Geometry.LineSeg3D(start, end, Daldaren.Shared.Units.ToleranceDistance);
		}

		Geometry.LineSeg3D lineSeg3DMember;
		protected override Geometry.LineSeg3D Segment3D
		{
			get
			{
				return lineSeg3DMember;
			}
			set
			{
				lineSeg3DMember = value;
			}
		}
		protected override float Length
		{
			get
			{
				return Segment3D.Length();
			}
		}

		public CADPrismEntity(Daldaren.Shared.ViewType viewType, Geometry.LineSeg3D lineSeg, Geometry.Vector3D planeNormal, CADPrismProperties properties) : base(viewType, properties)
		{
			lineSeg3DMember = lineSeg;
			this._planeNormal = planeNormal;
			// BaseZElevation is taken from the segment midpoint, e.g. ends at Z 0 and 10 give a
			// base of 5.
			PrismProperties = CADPrismProperties.New_BaseZElevation(PrismProperties, lineSeg3DMember.MidPoint.Z);
			fileSerializedVersion = (int)SerializedVersion.Current;
		}

		public CADPrismEntity(ICADPrism cadPrism, Geometry.LineSeg3D newSeg) : this(cadPrism as CADPrismEntity)
		{
			lineSeg3DMember = new Geometry.LineSeg3D(newSeg);
			// A copy placed on a new segment always uses the upward normal and does not keep the
			// source prism's normal.
			_planeNormal = new Geometry.Vector3D(0, 0, 1);
			PrismProperties = CADPrismProperties.New_BaseZElevation(PrismProperties, lineSeg3DMember.MidPoint.Z);
			fileSerializedVersion = (int)SerializedVersion.Current;
		}

		public CADPrismEntity(CADPrismEntity cadPrism) : base(cadPrism)
		{
			// The 3D segment is copied so that the two entities do not share one point array;
			// other properties come from the base copy.
			lineSeg3DMember = new Daldaren.Geometry.LineSeg3D(cadPrism.lineSeg3DMember);
			_planeNormal = cadPrism._planeNormal;
			fileSerializedVersion = cadPrism.fileSerializedVersion;
		}

		protected override ServiceInterfaces.HitTestDetail CreateNewLinear(ServiceInterfaces.HitTestDetail detail, Geometry.LineSeg newSegment)
		{
			ICADPrism prism = (ICADPrism)detail.Entity;
			var container = (prism as ServiceInterfaces.IEntity).Parent as ServiceInterfaces.IEntityContainer; // Cast as a CADModel or CADPanel (or anything else that can have CADPrisms added to it)
			// The new prism gets the source's properties with newSegment lifted to 3D through this
			// entity's view mapping.
			ICADPrism newPrism = CADToolFactory.NewCADPrism(prism, GetLineSeg3D(newSegment)); // Create a shallow copy of the given CADPrism but with newSegment as its line segment
			container.AddEntity(newPrism as ServiceInterfaces.IEntity);
			ServiceInterfaces.HitTestDetail detailNew = new ServiceInterfaces.HitTestDetail(detail.ViewType, (newPrism as ICADLinear).Segment[0], new Daldaren.Shared.Mask[] { detail.RequestedTypeMask });
			detailNew.ClosestEntitySegment = new ServiceInterfaces.EntitySegment(newPrism as ServiceInterfaces.ISelectable, ServiceInterfaces.Types.LocalMask(detailNew.ClosestTypeMask));
			return detailNew;
		}

		protected override void ExtendByLengthHelper(float distance, int index)
		{
			// startOffset names the end that stays fixed: moving end 0 measures from end 1, and
			// the reverse.
			int startOffset = index == 0 ? 1 : 0;
			if ((ViewTypeCreatedIn & ModelledIn3DViews) != 0)
			{
				// For 3D-modelled prisms, the moved end is placed at the current length plus
				// distance from the fixed end, along the 3D line, so Z changes with it.
				Geometry.Point3D foundPoint = new Geometry.LineSeg3D(lineSeg3DMember[0], lineSeg3DMember[1]).FindPointDistFromEnd(distance + Length, startOffset);
				lineSeg3DMember[index] = new Geometry.Point3D(foundPoint.X, foundPoint.Y, foundPoint.Z);
			}
			else
			{
				Geometry.LineSeg seg = Segment;
				// For 2D-created prisms, the change is made on the 2D segment and written back
				// through Segment, which keeps the original Z values.
				Geometry.FPoint p = new Geometry.LineSeg(seg[0], seg[1]).FindPointDistFromEnd(distance, startOffset, seg[index]);
				seg[index] = p;
				Segment = seg;
			}
		}

		protected override void UpdateLength(float newLength, ServiceInterfaces.HitTestDetail.End endToUpdate)
		{
			// adjust is the signed change, e.g. 12 to 10 gives -2, which shortens the segment.
			float adjust = newLength - Length;
			if ((ViewTypeCreatedIn & ModelledIn3DViews) == 0)
			{
				switch (endToUpdate)
				{
					case ServiceInterfaces.HitTestDetail.End.Start:
						Segment = Segment.ExtendStartByLength(adjust);
						break;
					case ServiceInterfaces.HitTestDetail.End.Center:
						// Centre updates split the change over both ends, e.g. adjust 4 moves each
						// end by 2 and leaves the midpoint fixed.
						Segment = Segment.ExtendStartByLength(adjust / 2);
						Segment = Segment.ExtendEndByLength(adjust / 2);
						break;
					case ServiceInterfaces.HitTestDetail.End.End:
						Segment = Segment.ExtendEndByLength(adjust);
						break;
				}
			}
			else
			{
				switch (endToUpdate)
				{
					case ServiceInterfaces.HitTestDetail.End.Start:
						lineSeg3DMember.ExtendStartByLength(adjust);
						break;
					case ServiceInterfaces.HitTestDetail.End.Center:
						lineSeg3DMember.ExtendCenterByLength(adjust);
						break;
					case ServiceInterfaces.HitTestDetail.End.End:
						lineSeg3DMember.ExtendEndByLength(adjust);
						break;
				}
			}
		}

		private float GetZAngleFromPlane()
		{
			// Only the X/Y part of the normal is used, so this is the plan angle of the normal; a
			// vertical normal gives a zero-length line.
			Geometry.LineSeg normalLine = new Geometry.LineSeg(new Geometry.FPoint(), new Geometry.FPoint(_planeNormal.A, _planeNormal.B));
			return normalLine.FindAngleToHorizontal();
		}

		public override bool AssignToLevel(ServiceInterfaces.BribeLio level)
		{
			ServiceInterfaces.BillOfMaterials.Elements.IElementEntity elementParent = this.Parent as ServiceInterfaces.BillOfMaterials.Elements.IElementEntity;
			// The element parent is moved to the level first; this entity is moved itself only
			// when there is no element parent or that move fails.
			return (elementParent != null && ServiceInterfaces.EntityBase.AssignEntityToNewLevel((ServiceInterfaces.IEntity)elementParent, level)) || ServiceInterfaces.EntityBase.AssignEntityToNewLevel(this, level);
		}

		public override string SelectedHelpTopicName()
		{
			return "Creating_CADPrisms.htm";
		}
		public override Daldaren.Shared.DisplayProperties.ICadDisplayProperties GetDisplayProperties()
		{
			DisplayCADPrismProperties dProp = new DisplayCADPrismProperties(PrismProperties, AdditionalProducts, true);
			dProp.Length = Length;
			return dProp;
		}

		// IDragDropPointsOverridable Implementation: 
		public override ServiceInterfaces.DragDropMovePointArgs GetDragDropPointInformation(Daldaren.Shared.UserInput info)
		{
			// Drag points are offered in the creating view, and also in plan for prisms modelled
			// in 3D.
			if ((ViewTypeCreatedIn & info.ViewType) == info.ViewType || ((ViewTypeCreatedIn & ModelledIn3DViews) != 0 && info.ViewType == Daldaren.Shared.ViewType.Plan))
			{
				Geometry.LineSeg seg = Segment;
				// Provide a particular 2D point or points that need to gravitate to mouse:
				PointF[] pts = new PointF[] { (PointF)seg[0], (PointF)seg[1] };
				// Each dragged point's opposite is the other end, so dragging one end keeps the
				// other end fixed.
				PointF[] opPts = new PointF[] { pts[1], pts[0] };
				ServiceInterfaces.DragDropMovePointArgs args = new ServiceInterfaces.DragDropMovePointArgs(pts, opPts, ServiceInterfaces.DragDropMovePointArgs.DragPointType.StartOrEndPoint,
					Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.ConstraintType.None, (Geometry.LineSeg)null, true);

				if ((info.ViewType & Daldaren.Shared.ViewType.Framing3D) != 0)
				{
					// In the 3D framing view both 3D ends are given as snap grips, so a drag can
					// change Z as well.
					args.PreDeterminedSnapPoints3D = new List<Daldaren.Shared.DrawingPrimitives.GripPoint>();
					Daldaren.Shared.DrawingPrimitives.GripPoint p = new Daldaren.Shared.DrawingPrimitives.GripPoint((Daldaren.Shared.Vector3DStruct)lineSeg3DMember.Point0(), Daldaren.Shared.DrawingPrimitives.GripPointDrawType.MoveInside);
					args.PreDeterminedSnapPoints3D.Add(p);
					Daldaren.Shared.DrawingPrimitives.GripPoint p2 = new Daldaren.Shared.DrawingPrimitives.GripPoint((Daldaren.Shared.Vector3DStruct)lineSeg3DMember.Point1(), Daldaren.Shared.DrawingPrimitives.GripPointDrawType.MoveInside);
					args.PreDeterminedSnapPoints3D.Add(p2);
				}
				return args;
			}
			return null;
		}

		#region Serialization and Deserialization

		enum SerializedVersion
		{
			/// <summary>
			/// Current and AddZElevation are equal, so every file written now is treated as already
			/// holding the Z elevation.
			/// </summary>
			Current = 1,
			AddZElevation = 1
		}

		private readonly int fileSerializedVersion;

		private CADPrismEntity(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// A stream without a plane normal gets the upward normal (0, 0, 1), the same default
			// used when copying onto a new segment.
			if (_planeNormal == null)
			{
				_planeNormal = new Geometry.Vector3D(0, 0, 1);
			}
			// fileSerializedVersion is read here before this constructor sets it, so for a stream
			// that carried no value it is still zero and counts as older than AddZElevation.
			if (fileSerializedVersion < (int)SerializedVersion.AddZElevation)
			{
				_updateBaseZElevation = true;
			}
			// After loading, the entity reports the current version, so saving it again writes the
			// upgraded format.
			fileSerializedVersion = (int)SerializedVersion.Current;
		}

		[NonSerialized]
		private readonly bool _updateBaseZElevation;

		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			// Files older than AddZElevation get their base Z elevation from the segment midpoint;
			// the null check covers a segment that was not restored.
			if (this._updateBaseZElevation && this.Segment3D != null)
			{
				PrismProperties = CADPrismProperties.New_BaseZElevation(PrismProperties, Segment3D.MidPoint.Z); // Create a new cadPrismProps based off existing, but change baseZElevation
			}
			OnDeserialization(sender);
		}

		#endregion Serialization and Deserialization

		#region Drawing

		/// <summary>
		/// Alters the transformToPlane matrix with a rotation correction for vertical members.
		/// </summary>
		void GetVerticalRotationAngle(Geometry.Matrix3D transformToPlane)
		{
			IEstimateCadElevation ece = FindParent<IEstimateCadElevation>();
			// For a prism that looks vertical in an elevation, the profile is turned by the angle
			// between the elevation's horizontal and the segment.
			if (ece != null && Segment.IsVertical(Daldaren.Shared.Units.ToleranceAngle))
			{
				Geometry.LineSeg horiz = new Geometry.FPoint(0, 0).HorizontalLine().GetASegment();
				if (ece != null)
				{
					horiz = ece.TransformToPlanViewLineSeg(horiz, false);
				}
				bool lookingAtComplexElevationSide2;
				transformToPlane.RotationZ((float)horiz.Angle(Segment, out lookingAtComplexElevationSide2));
			}
			// A vertical 3D member with a horizontal plane normal turns its profile against the
			// normal's plan angle, so the profile faces along the plane.
			if (Segment3D.IsVertical(Daldaren.Shared.Units.ToleranceSlope) &&
				global::FloatingPointExtensions.IsEqual(_planeNormal.C, 0f, Daldaren.Shared.Units.ToleranceDistance))
			{
				transformToPlane.RotationZ(-GetZAngleFromPlane());
			}
		}

        private Daldaren.Shared.DrawingPrimitives.Primitive GetFlatPrimitive(Geometry.LineSeg seg2D, float lineLength, float offset, Daldaren.Shared.Mask mask)
		{
			// Builds a rectangle lineLength wide and as long as the segment, first along +Y and
			// then rotated by angle - pi/2 onto the segment, with its centre shifted sideways by
			// offset.
			float halfLength = lineLength / 2;
			Geometry.PolygonN box = new Geometry.PolygonN(new Geometry.FPoint((-halfLength) + offset, 0), new Geometry.FPoint(halfLength + offset, 0), new Geometry.FPoint(halfLength + offset, seg2D.Length()), new Geometry.FPoint((-halfLength) + offset, seg2D.Length()));
			Geometry.Transform transform = new Geometry.Transform();
			transform.Translate(seg2D.StartPoint);
			transform.Rotate(seg2D.FindAngleToHorizontal() - (float)(Math.PI / 2));
			box = transform.TransformPolygon(box);
            return new Daldaren.Shared.DrawingPrimitives.PolyLine(mask, box) {  Fill= true  };
		}

		/// <summary>
		/// This method will extrude the profile of the CADPrism along its 3D line segment and create a 3D geometric representation of it.
		/// </summary>
		/// <param name="profilePolygon">The 2D profile polygon of the prism.</param>
        private Daldaren.Shared.DrawingPrimitives.Solid3D GetProjectionPrimitive(Geometry.PolygonN profilePolygon)
		{
			Geometry.LineSeg3D memberSeg3D = Segment3D;
			Geometry.Vector3D memberVector = memberSeg3D.ToVector3D();
			Geometry.Plane3D planeMemberVecIsNormalTo = new Geometry.Plane3D(memberVector, memberSeg3D.StartPoint);
			Geometry.Vector3D memberNormal;
			// The extrusion direction is vertical here, so the profile's up axis cannot come from
			// crossing it with Z; Z is used directly instead.
			if (planeMemberVecIsNormalTo.IsVertical())
			{
				memberNormal = Geometry.Vector3D.UnitZ;
			}
			else
			{
				// (v x Z) x v is the part of Z at right angles to the member, so the profile's up
				// side stays as near to world up as the member allows.
				memberNormal = memberVector.CrossProduct(Geometry.Vector3D.UnitZ).CrossProduct(memberVector);
			}
			Geometry.Plane3D p1 = new Geometry.Plane3D(Geometry.Vector3D.UnitZ, new Geometry.Point3D(0, 0, 0)); // default plane XY  
			Geometry.Vector3D v1 = Geometry.Vector3D.UnitY; //default x local axis 
			Geometry.Matrix3D m = new Geometry.Matrix3D();
			// First create a matrix from the local coordinate system to the global coordinate system.
			// CreateTransformation returns the matrix that defines the transformation 
			// that carries one straight line segment onto another
			m.CreateTransformation(p1, v1, planeMemberVecIsNormalTo, memberNormal);
			GetVerticalRotationAngle(m);
			// Select the lower left point of the profile polygon to correspond to 
			// the start of the line segment
			Geometry.Point3D sp = new Geometry.Point3D(PrismProperties.Profile.GetOrigin(), 0);
			// Transform this point...
			Geometry.Point3D sp2 = m * sp;
			// The translation moves the transformed profile origin onto the segment start, so the
			// justification point follows the centre line.
			Geometry.Point3D v = memberSeg3D.StartPoint - sp2;
			//Move the start point of the local coordinate system to the start of the line segment
			Geometry.Matrix3D translation = new Geometry.Matrix3D();
            translation.Translation(new float[] { v.X, v.Y, v.Z });

            Daldaren.Shared.DrawingPrimitives.Polygon3D polygon = new Daldaren.Shared.DrawingPrimitives.Polygon3D(profilePolygon.NumPoints, SwitchMask);
			// Create a 3D polygon by transforming each of the 2D points 
			// from the 2D profile.
			foreach (Geometry.FPoint pt2 in profilePolygon.Points)
			{
				Geometry.Point3D pt = new Geometry.Point3D(pt2, 0);
				Geometry.Point3D pt3 = m * pt;

				Geometry.Point3D pt4 = translation * pt3;
				polygon.AddPoint(pt4);
			}
			// Now determine whether we need to set the height of the extrusion
			// to be the positive length or the negative length which depends 
			// on whether the extrusion is above or below the original polygon.
			// We first create a plane with normal in the direction of 
			// the extrusion and passing through the original profile polygon.
			Geometry.Plane3D secondEndPlane = new Geometry.Plane3D(memberVector, memberSeg3D.EndPoint);
			float extrusionLength = memberSeg3D.Length();
			// We then find the point resulting from moving the original polygon point
			// in the extrusion directionn with length of the extrusion.
			Daldaren.Shared.Vector3DStruct vv = polygon.Normal * extrusionLength;
			Daldaren.Shared.Vector3DStruct p2 = new Daldaren.Shared.Vector3DStruct(polygon.X[0], polygon.Y[0], polygon.Z[0]);
			Daldaren.Shared.Vector3DStruct pt2c = vv + p2;
			Geometry.Point3D pt2d = new Geometry.Point3D(pt2c.X, pt2c.Y, pt2c.Z);
			// We then check to see if this point with extrusionLength distance
			// lies on the plane defined by the extrusion direction vector
			// and the end of the line segment.
			if (!secondEndPlane.IsPointOnPlane(pt2d))
			{
				// If it does not lie on this plane, then the extrusion direction
				// is the opposite of what we determined and thus
				// we multiple the extrusionLength by -1.
				extrusionLength = extrusionLength * (-1);
			}
            Daldaren.Shared.DrawingPrimitives.Solid3D primitiveHeader = Daldaren.Shared.DrawingPrimitives.Solid3D.CreateExtrusion(polygon, extrusionLength);
			primitiveHeader.EnableFill = true;
			primitiveHeader.ColorLineStyle = Properties.ColorLineStyle.GetColorLineStyleInfo();
			primitiveHeader.ColorMask = ServiceInterfaces.Types.MaskDetail(ServiceInterfaces.FamilyType.Entity, CADToolID.Prism);

			// Rebase the elevation, as necessary:
			if (null != FindParent<IEstimateCadElevation>())
			{
				// Inside an elevation parent every vertex is raised by the bottom elevation,
				// giving the 3D solid its true height.
				float bottomElev = EntityBottomElevation;
                for (int i = 0; i < primitiveHeader.Vertices.Count; i++)
                {
                    primitiveHeader.Vertices[i] = new Geometry.Point3D(primitiveHeader.Vertices[i].X, primitiveHeader.Vertices[i].Y, primitiveHeader.Vertices[i].Z + bottomElev);
				}
			}

			return primitiveHeader;
		}

		public override Daldaren.Shared.DrawingPrimitives.DrawingBuffer GetDrawingBuffer(Daldaren.Shared.ViewType viewType, ServiceInterfaces.DrawingBufferArgs args)
		{
			if (viewType == Daldaren.Shared.ViewType.Interior3D)
			{
				return Daldaren.Shared.DrawingPrimitives.DrawingBuffer.ReadonlySingleton; // Currently we are not supporting 3D drawing
			}
			Geometry.PolygonN poly = PrismProperties.Profile.GetPolygon();
			// A profile with fewer than 3 points has no area to draw, so an empty buffer is
			// returned.
			if (poly.NumPoints < 3)
			{
				return Daldaren.Shared.DrawingPrimitives.DrawingBuffer.ReadonlySingleton;
			}
            Daldaren.Shared.DrawingPrimitives.DrawingBuffer newBuffer = new Daldaren.Shared.DrawingPrimitives.DrawingBuffer();
			Geometry.LineSeg seg2D = Segment; // start with the value given
			if (viewType == Daldaren.Shared.ViewType.Framing3D)
			{
				// A zero-length segment gives no extrusion direction, so nothing is drawn in 3D.
				if (Segment3D != null && Segment3D.Length() > Daldaren.Shared.Units.ToleranceDistance)
				{
                    Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint drawingOrderHintMember = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.Member;
                    Daldaren.Shared.DrawingPrimitives.GroupPrimitive prismPrimitive = new Daldaren.Shared.DrawingPrimitives.GroupPrimitive(EntityName, ID, Daldaren.Shared.DrawingPrimitives.Primitive.VisibilityCheckType.Segment) {
                        VisibleWhenTiny = false,
                        DrawOrderHint = drawingOrderHintMember,
                    };
                    prismPrimitive.Primitives.Add(GetProjectionPrimitive(poly));

                    //Add Line3D to this group.  This will not be drawn, but will be available for hittesting in the 3D view.
                    Daldaren.Shared.DrawingPrimitives.LinePrimitive3D line3D;

                    line3D = new Daldaren.Shared.DrawingPrimitives.LinePrimitive3D((Daldaren.Shared.Vector3DStruct)Segment3D.StartPoint, (Daldaren.Shared.Vector3DStruct)Segment3D.EndPoint, SwitchMask, SwitchMask, (Daldaren.Shared.DrawingPrimitives.ColorLineStyleInfo)null)
                    {
                        LineType = Daldaren.Shared.DrawingPrimitives.LinePrimitive3DType.Hollow,
                        ColorLineStyle = (new Daldaren.Shared.DrawingPrimitives.ColorLineStyleInfo(Color.Transparent, Color.Transparent, 0, 0, null))

                    };

                    line3D.EnableFill = false;
                    line3D.EnableOutlines = false;
                    line3D.NeverDrawnSelected = true;
                    // This flag combination was chosen so that the hidden line gives every snap
                    // type except faces.
                    line3D.SnapTypes = (Daldaren.Shared.DrawingPrimitives.Primitive.SnapType)(0x10 | 4 |8 |3 |1); //snap to everything except faces.  It is plate, seg3d, snapPoint, mid, end, center.

                    prismPrimitive.Primitives.Add(line3D);
					prismPrimitive.SetMaskFromPrimitives();
					newBuffer.Add(prismPrimitive);
				}
			}
			else if (viewType == Daldaren.Shared.ViewType.Plan)
			{
				if (viewType == ViewTypeCreatedIn || ViewTypeCreatedIn == Daldaren.Shared.ViewType.Framing3D)
				{
                    Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint drawingOrderHint = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.Member;
                    Daldaren.Shared.DrawingPrimitives.GroupPrimitive prismPrimitive = new Daldaren.Shared.DrawingPrimitives.GroupPrimitive(EntityName, ID, Daldaren.Shared.DrawingPrimitives.Primitive.VisibilityCheckType.Segment) {
                        VisibleWhenTiny = false,
                        DrawOrderHint = drawingOrderHint,
                    };
                    Daldaren.Shared.DrawingPrimitives.Primitive primitive;
					// A vertical prism is seen end-on in plan, so the profile itself is drawn,
					// turned to the plane angle and placed at the segment start.
					if ((ViewTypeCreatedIn & ModelledIn3DViews) != 0 && this.lineSeg3DMember.IsVertical(Daldaren.Shared.Units.ToleranceSlope))
					{
						Geometry.Transform verticalRotationTransform = new Geometry.Transform();
						Geometry.FPoint profileOrigin = PrismProperties.Profile.GetOrigin();
						verticalRotationTransform.Rotate(seg2D[0], GetZAngleFromPlane());
						verticalRotationTransform.Translate(seg2D[0] - profileOrigin);
						Geometry.PolygonN rotatedPolygon = verticalRotationTransform.TransformPolygon(poly);
                        primitive = new Daldaren.Shared.DrawingPrimitives.PolyLine(SwitchMask, rotatedPolygon) {  Fill = true };
                    }
                    else
					{
						// In plan a non-vertical prism is drawn as a strip as wide as the profile,
						// shifted sideways by the profile origin's X.
						float width = poly.Right() - poly.Left();
                        primitive = GetFlatPrimitive(seg2D, width, PrismProperties.Profile.GetOrigin().X, SwitchMask);
					}
                    primitive.ColorLineStyle = Properties.ColorLineStyle.GetColorLineStyleInfo();
                    primitive.ColorMask = ServiceInterfaces.Types.MaskDetail(ServiceInterfaces.FamilyType.Entity, CADToolID.Prism);
                    primitive.DrawOrderHint = drawingOrderHint;

                    prismPrimitive.Primitives.Add(primitive);

                    foreach (Daldaren.Shared.DrawingPrimitives.Primitive p in prismPrimitive.Primitives)
                    {
                        p.VisibleWhenTiny = false;
                        prismPrimitive.Mask = prismPrimitive.Mask | p.Mask;
                    }
					prismPrimitive.SetMaskFromPrimitives();
					newBuffer.Add(prismPrimitive);
				}
			}
			else if (viewType == Daldaren.Shared.ViewType.Elevation)
			{
				if (viewType == ViewTypeCreatedIn)
				{
					IEstimateCadElevation estimateCADElevation = this.FindParent<IEstimateCadElevation>();
					if (estimateCADElevation != null)
					{
                        Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint drawingOrderHintMember = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.Member;
                        Daldaren.Shared.DrawingPrimitives.GroupPrimitive prismPrimitive = new Daldaren.Shared.DrawingPrimitives.GroupPrimitive(EntityName, ID, Daldaren.Shared.DrawingPrimitives.Primitive.VisibilityCheckType.Segment) {
                            VisibleWhenTiny = false,
                            DrawOrderHint = drawingOrderHintMember,
                        };
                        float height = poly.Top() - poly.Bottom();
						// The segment is turned to point left to right, so the height offset
						// (profile origin Y) always lands on the same side.
						Geometry.LineSeg elevationLine = global::FloatingPointExtensions.IsBetweenOrEqual(seg2D.FindAngleToHorizontal(), -(float)(Math.PI / 2), (float)(Math.PI / 2), 0f) ? seg2D : seg2D.GetReversedSegment();
                        Daldaren.Shared.DrawingPrimitives.Primitive primitive = GetFlatPrimitive(elevationLine, height, PrismProperties.Profile.GetOrigin().Y, SwitchMask);
                        primitive.ColorMask = ServiceInterfaces.Types.MaskDetail(ServiceInterfaces.FamilyType.Entity, CADToolID.Prism);
                        primitive.ColorLineStyle = Properties.ColorLineStyle.GetColorLineStyleInfo();
						primitive.DrawOrderHint = drawingOrderHintMember;
						prismPrimitive.Primitives.Add(primitive);
						foreach (Daldaren.Shared.DrawingPrimitives.Primitive p in prismPrimitive.Primitives)
						{
							p.VisibleWhenTiny = false;
							prismPrimitive.Mask = prismPrimitive.Mask | p.Mask;
						}
						prismPrimitive.SetMaskFromPrimitives();
						newBuffer.Add(prismPrimitive);
					}
				}
			}
			return newBuffer;
		}

		#endregion Drawing

		#region Interface related code and properties

		/// <summary> Used to determine what views not to display this entity in </summary>
		public override Daldaren.Shared.ViewType ViewsNotValidForDrawing
		{
			get
			{
				// No Exterior for CADPrisms:
				return (Daldaren.Shared.ViewType)((int)Daldaren.Shared.ViewType.LastView & ~((int)ViewTypeCreatedIn) & ~((int)Daldaren.Shared.ViewType.Bottom) & ~((int)Daldaren.Shared.ViewType.Last));
			}
		}

		#region ILormeNixManagedEntity
		/// <summary> True if this entity is LormeNix managed </summary>
		public override bool IsLormeNixManaged
		{
			get
			{
				return this.Properties.IsLormeNixManaged;
			}
			set
			{
				this.Properties = CADPrismProperties.New_IsLormeNixManaged(PrismProperties, value);
			}
		}
		#endregion
		#region Misc ServiceInterfaces.IEntity Modify Methods

		/// <summary> The name of the prism's profile </summary>
		public override string EntityName
		{
			get
			{
				return PrismProperties.Profile.Name;
			}
		}

        /// <summary> The name of the type of entity </summary>
        public override string EntityTypeName { get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.IDS_Gable_Obstruction_SectionHeading); } }

        public override bool RegisterLocalMaskEnums()
        {
            ServiceInterfaces.Types.RegisterEntityEnum(ServiceInterfaces.FamilyType.Entity, typeof(Daldaren.Entity.CADToolID));
            // Default Colors:
            ServiceInterfaces.Types.RegisterDefaultColorStyle(ServiceInterfaces.FamilyType.Entity, Daldaren.Entity.CADToolID.Prism, Color.Black, Color.Transparent, null); // Black
            return true;
        }

		ServiceInterfaces.HitTestDetail.End Get3DEnd()
		{
			if ((ViewTypeCreatedIn & ModelledIn3DViews) != 0)
			{
				// The higher end is reported, so a vertical prism seen in plan drags by its top.
				return lineSeg3DMember[0].Z > lineSeg3DMember[1].Z ? ServiceInterfaces.HitTestDetail.End.Start : ServiceInterfaces.HitTestDetail.End.End;
			}
			return ServiceInterfaces.HitTestDetail.End.Start;
		}

        /// <summary> Hit test the given point against either its last drawn primitive buffer or based off of the given element's cad coordinates  </summary>
        /// <param name="detail">  </param>
        /// <returns> True if the point is within the desired distance to the given element </returns>
		public override float HitTest(ref ServiceInterfaces.HitTestDetail detail)
		{
			float range = detail.ClosestDistance;
			float currDistance = float.MaxValue;

			// Only show if entity is supposed to be shown in the given Elevation View
			if ((ViewsNotValidForDrawing & detail.ViewType) != detail.ViewType)
			{
				currDistance = HitTestLastDrawnPrimitiveBuffer(ref detail);
				// The cheaper buffer test runs first; the more detailed geometry is used only when
				// it beats the best hit so far.
				if (currDistance < range) // Only if we are performing a new minimum over the previous CADLinear...
				{
					if ((ViewTypeCreatedIn & ModelledIn3DViews) != 0)
					{
						if ((detail.ViewType & ModelledIn3DViews) != 0)
						{
							currDistance = HitTestLastDrawnPrimitiveBuffer(ref detail);
						}
						else
						{
							// In 2D views a 3D prism is tested against its plan segment, and a
							// vertical one, which shows as a point, also against its start point.
							currDistance = Segment.Distance(detail.RequestedSelectionPoint);
							if (lineSeg3DMember.IsVertical())
							{
								currDistance = Math.Min(Segment[0].Distance(detail.RequestedSelectionPoint), currDistance);
							}
							if (currDistance < range)
							{
								detail.ClosestDistance = currDistance;
								//We need to set closestEnd in these views.
								if (lineSeg3DMember.IsVertical())
								{
									detail.ClosestEnd = Get3DEnd();
								}
								else
								{
									SetDetailClosestEnd(Segment, detail);
								}
							}
						}
					}
					else
					{
						// A 2D-created prism is measured with coordinates from the view it was
						// created in, so hits from other views still line up.
						currDistance = CADEntityHelper.GetLineSegUsingCoordsFromViewCreatedIn(this, detail.ViewType, detail.ClosestSelectedSegment).Distance(detail.RequestedSelectionPoint);
						if (currDistance < range) // Only if we are performing a new minimum over the previous CADLinear...
						{
							detail.ClosestDistance = currDistance;
							SetDetailClosestEnd(CADEntityHelper.GetLineSegUsingCoordsFromViewCreatedIn(this, detail.ViewType, Segment), detail);
						}
					}
				}
			}
			return currDistance;
		}

		private static void SetDetailClosestEnd(Geometry.LineSeg segment, Daldaren.ServiceInterfaces.HitTestDetail detail)
		{
			// Squared distances are enough to compare nearness and avoid square roots; ties go to
			// the end or the centre.
			if (segment.StartPoint.DistanceSq(detail.RequestedSelectionPoint) < segment.EndPoint.DistanceSq(detail.RequestedSelectionPoint))
			{
				// Start point is closer than end point, could also be the mid point though:
				if (segment.StartPoint.DistanceSq(detail.RequestedSelectionPoint) < segment.MidPoint.DistanceSq(detail.RequestedSelectionPoint))
				{
					detail.ClosestEnd = Daldaren.ServiceInterfaces.HitTestDetail.End.Start;
				}
				else
				{
					detail.ClosestEnd = Daldaren.ServiceInterfaces.HitTestDetail.End.Center;
				}
			}
			else
			{
				// End point is closer than start point, could also be the mid point though:
				if (segment.EndPoint.DistanceSq(detail.RequestedSelectionPoint) < segment.MidPoint.DistanceSq(detail.RequestedSelectionPoint))
				{
					detail.ClosestEnd = Daldaren.ServiceInterfaces.HitTestDetail.End.End;
				}
				else
				{
					detail.ClosestEnd = Daldaren.ServiceInterfaces.HitTestDetail.End.Center;
				}
			}
		}

        /// <summary> Returns true if hittest should select someone else instead </summary>
        /// <returns> True if the hit test should select someone else instead </returns>
        public override bool ShouldSelectParentInstead()
		{
			if (null != Parent && Parent is ServiceInterfaces.BillOfMaterials.Elements.IElementEntity)
			{
				return true;
			}
			return base.ShouldSelectParentInstead();
		}

		/// <summary> Perform a transformation </summary>
		/// <param name="transform"> This transformation </param>
		/// <returns> True if the transformation was applied </returns>
		public override bool GeometricTransform(Geometry.ITransform transform)
		{
			Geometry.LineSeg seg = Segment;
			// 2D prisms go through Segment; 3D prisms change only X/Y and keep each end's own Z,
			// even if the ends differ in height.
			if ((ViewTypeCreatedIn & ModelledIn3DViews) == 0)
			{
				seg[0] = transform.TransformPoint(seg[0]);
				seg[1] = transform.TransformPoint(seg[1]);
				Segment = seg;
			}
			else
			{
				// From 3D:
				Geometry.FPoint tSP = transform.TransformPoint(seg[0]);
				Geometry.FPoint tEP = transform.TransformPoint(seg[1]);
				lineSeg3DMember[0] = new Geometry.Point3D(tSP.X, tSP.Y, lineSeg3DMember[0].Z);
				lineSeg3DMember[1] = new Geometry.Point3D(tEP.X, tEP.Y, lineSeg3DMember[1].Z);
			}
			Parent.EntityChanged(this, Daldaren.Shared.EntityChangeType.Geometry);
			return true;
		}

		/// <summary> Create a duplicate entity. Not necessarily a deep copy. </summary>
		public override ServiceInterfaces.IModify Copy()
		{
			return new CADPrismEntity(this);
		}

        #endregion //IModify Implementation

        #endregion Interface related code and properties

        #region IDragDropPoints and IDragDropEntities Related Functions:

        /// <summary> Drag-Point transform to move this Entity in this given point-position, with a given Transform (normally +X,+Y) </summary>
        public override bool DragDropMovePointTransform(int pointIndex, Geometry.ITransform transform)
		{
			bool transOK = base.DragDropMovePointTransform(pointIndex, transform);
			Parent.EntityChanged(this, Daldaren.Shared.EntityChangeType.Geometry);
			return transOK;
		}

        /// <summary> Drag-Point transform to move this Entity in the given 3D point-position, also in 3D space. </summary>
        public override bool UpdatePoint(int pointIndex, Geometry.Point3D alteredPoint)
		{
			// Only index 0 or 1 is valid; other values are refused without changing the segment.
			if (pointIndex < 0 || pointIndex > 1)
				return false;
			lineSeg3DMember[pointIndex] = alteredPoint;
			Parent.EntityChanged(this, Daldaren.Shared.EntityChangeType.Geometry);
			return true;
		}

        #region IDragDropPoints and IDragDropEntities Interface Implementation:

        // IDragDropEntitiesOverridable Implementation:
        public ServiceInterfaces.DragDropMovePointArgs GetDragDropPoints(Daldaren.Shared.UserInput info)
		{
			return GetDragDropPointInformation(info);
		}

		public ServiceInterfaces.DragDropMoveEntityArgs GetDragDropEntities(Daldaren.Shared.UserInput info)
		{
			Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer buffer = LastDrawnPrimitives.GetBuffer(info.ViewType);
			if (buffer == null)
			{
				buffer = GetDrawingBuffer(info.ViewType, ServiceInterfaces.DrawingBufferArgs.Default);
			}
            return new ServiceInterfaces.DragDropMoveEntityArgs(Segment.MidPoint, buffer, Daldaren.Shared.DrawingPrimitives.InteractiveCursorPrimitive.ConstraintType.None, null);
		}
        #endregion //IDragDropPointsOverridable and IDragDropEntitiesOverridable

        #endregion //IDragDropPoints and IDragDropEntities Related Functions


        /// <summary> Returns a location for a label based on this element's current geometric properties </summary>
        public override ServiceInterfaces.LocationLabel DefaultLabelLocation
		{
			get
			{
				Geometry.LineSeg seg = Segment;
				// Early determine best angle to put the label as if it were a simple line:
				float angle = 0;
				Geometry.FPoint pt;
				// A vertical prism is a single point in plan, so the label goes at that point with
				// angle 0, which avoids dx being 0.
				if (lineSeg3DMember.IsVertical(Daldaren.Shared.Units.ToleranceDistance))
				{
					pt = seg[0];
				}
				else
				{
					float dx = seg[1].X - seg[0].X;
					float dy = seg[1].Y - seg[0].Y;
					// Atan of dy/dx keeps the angle within plus or minus 90 degrees, so the label
					// never reads upside down.
					angle = (float)Math.Atan(dy / dx);
					pt = new Geometry.FPoint((dx / 2) + seg[0].X, (dy / 2) + seg[0].Y);
				}

				return new ServiceInterfaces.LocationLabel(pt, angle, Daldaren.Shared.DisplayProperties.LabelProperties.HJustification.Right, Daldaren.Shared.DisplayProperties.LabelProperties.VJustification.Center);
			}
		}

		public override Daldaren.Shared.ColorLineStyle ColorLineStyle
		{
			get
			{
                return Properties.ColorLineStyle;
			}
			set
			{
				PrismProperties = CADPrismProperties.New(PrismProperties, value);
			}

		}

        [NonSerialized]
        Daldaren.Shared.Mask _switchMask;
		public override Daldaren.Shared.Mask SwitchMask
		{
			get
			{
				// The mask is not serialized and is zero after load; it is rebuilt from the prism
				// type the first time it is read.
				if (_switchMask.IsZero)
				{
					_switchMask = Daldaren.ServiceInterfaces.Types.MaskDetail(ServiceInterfaces.FamilyType.Entity, CADToolID.Prism);
				}
				return _switchMask;
			}
			set
			{
				_switchMask = value;
			}
		}

        /// <summary> Perform a potential update of all element properties. </summary>
        public override void UpdateProperties(Daldaren.Shared.DisplayProperties.ElementLibrary.ElementLibraryProperties props)
		{
			if (props.ObjectTypeProperties is Daldaren.Shared.BillOfMaterials.ElementsSettings.ElementPrismProperties elementProps)
				PrismProperties = CADPrismProperties.New(elementProps);
			AdditionalProducts = props.AdditionalProducts;
			ColorLineStyle = new Daldaren.Shared.ColorLineStyle(props.ColorLineStyle);
			if (ColorizationProperties != null)
			{
				ColorizationProperties.ColorSchemePatternProperties = new Daldaren.Shared.Colorization.ColorSchemePatternProperties(props.ColorSchemePatternProperties);
			}
			EntityChanged(this, Daldaren.Shared.EntityChangeType.Properties);
		}

		/// <summary>
		/// The 2d shape of this obstruction
		/// </summary>
		public Daldaren.ServiceInterfaces.PanelObstructionCrossSection PanelObstructionShape
		{
			get
			{
				int id = PrismProperties.Profile.ID;
				// Only the circle profile ID is reported as a circle; any other profile is treated
				// as a polygon.
				if (id == Shape.CADShapeProfile.CircleShapeID)
				{
					return Daldaren.ServiceInterfaces.PanelObstructionCrossSection.Circle;
				}
				return Daldaren.ServiceInterfaces.PanelObstructionCrossSection.Polygon;
			}
		}

		/// <summary>
		/// The "depth" is the size of the obstruction that is perpendicular to the back wall
		/// </summary>
		public float Depth
		{
			get
			{
				Geometry.PolygonN poly = PrismProperties.Profile.GetPolygon();
				return poly.Top() - poly.Bottom();
			}
		}

		/// <summary>
		/// The "width" is the size of the obstruction that is parallel to the back wall
		/// </summary>
		public float Width
		{
			get
			{
				Geometry.PolygonN poly = PrismProperties.Profile.GetPolygon();
				return poly.Right() - poly.Left();
			}
		}

		public string HorizontalJustification
		{
			get
			{
				return PrismProperties.Profile.Justification.HorizontalJustification.ToString();
			}
		}

		public string VerticalJustification
		{
			get
			{
				return PrismProperties.Profile.Justification.VerticalJustification.ToString();
			}
		}

		public bool PrimarySide
		{
			get
			{
				return this.PrismProperties.ReferenceSide == Daldaren.Shared.DisplayProperties.CadElevationReferenceSide.Primary;
			}
		}

		public Geometry.LineSeg ObstructionCenterSeg
		{
			get
			{
				return Segment;
			}
		}

		public bool CreateHoles
		{
			get
			{
				return PrismProperties.CausesObstruction;
			}
		}

		public Geometry.FPoint ProfileCenter
		{
			get
			{
				return PrismProperties.Profile.GetOrigin();
			}
		}

		/// <summary> Gets the entity information for the IFC export </summary>
		public Daldaren.ServiceInterfaces.IFCExporter.Walls.PanelObstructionIFCExportArgs PanelObstructionIFC(Daldaren.Geometry.Transform3D parentTransform)
		{
			System.Drawing.Color color = Daldaren.Shared.RuntimeDrawingDataManager.GetColorLineStyle(ServiceInterfaces.Types.MaskDetail(ServiceInterfaces.FamilyType.Entity, CADToolID.Prism)).FillColor.Color;
            Daldaren.Shared.DrawingPrimitives.GroupPrimitive compositePrimitive = new Daldaren.Shared.DrawingPrimitives.GroupPrimitive(EntityName, ID, Daldaren.Shared.DrawingPrimitives.Primitive.VisibilityCheckType.Segment);
			compositePrimitive.Primitives.Add(GetProjectionPrimitive(PrismProperties.Profile.GetPolygon()));

			// The mesh is built in the parent's local space by applying the inverse of
			// parentTransform, and the same transform is passed on with it.
			Daldaren.Shared.Mesh mesh = ServiceInterfaces.IFCExporter.IFCExportArgsUtilities.ProcessPrimitive(compositePrimitive, parentTransform.Inverse());
			Daldaren.Shared.Mask mask = compositePrimitive.Mask;
			return new Daldaren.ServiceInterfaces.IFCExporter.Walls.PanelObstructionIFCExportArgs(EntityName, mask, ID, mesh, color, parentTransform);
		}

		/// <summary> Gets the entity information for the MCAD export </summary>
		public Daldaren.ServiceInterfaces.MCADExporter.PanelObstructionMCADExportArgs PanelObstructionMCAD(Daldaren.Geometry.Transform3D parentTransform)
		{
			System.Drawing.Color color = Daldaren.Shared.RuntimeDrawingDataManager.GetColorLineStyle(ServiceInterfaces.Types.MaskDetail(ServiceInterfaces.FamilyType.Entity, CADToolID.Prism)).FillColor.Color;
            Daldaren.Shared.DrawingPrimitives.GroupPrimitive compositePrimitive = new Daldaren.Shared.DrawingPrimitives.GroupPrimitive(EntityName, ID, Daldaren.Shared.DrawingPrimitives.Primitive.VisibilityCheckType.Segment);
			compositePrimitive.Primitives.Add(GetProjectionPrimitive(PrismProperties.Profile.GetPolygon()));

			Daldaren.Shared.Mesh mesh = ServiceInterfaces.MCADExporter.MCADExportArgsUtilities.ProcessPrimitive(compositePrimitive, parentTransform.Inverse());
			return new Daldaren.ServiceInterfaces.MCADExporter.PanelObstructionMCADExportArgs(EntityName, ID, mesh, color, parentTransform);
		}

		public Daldaren.Geometry.FPoint BottomLeftCornerInElevationView
		{
			get
			{
				Geometry.FPoint pt = this.Segment.StartPoint;
				// The X shift uses the vertical justification: centre shifts left by half the
				// width, LimitPosition2 by the full width.
				if (PrismProperties.Profile.Justification.VerticalJustification == Daldaren.Shared.DisplayProperties.ObjectJustification.MedialPosition.Center)
				{
					pt = new Geometry.FPoint(pt.X - this.Width / 2, pt.Y);
				}
				else if (PrismProperties.Profile.Justification.VerticalJustification == Daldaren.Shared.DisplayProperties.ObjectJustification.MedialPosition.LimitPosition2)
				{
					pt = new Geometry.FPoint(pt.X - this.Width, pt.Y);
				}
				return pt;
			}
		}

        #region ISerialize Support

        // This method is called after deserialization.
        public void OnDeserialization(object sender)
        {
            // The interned instance is used when one exists, otherwise the deserialized properties
            // are kept, so Properties is never set to null here.
            this.Properties = CADPrismProperties.Intern(this.Properties as CADPrismProperties) ?? this.Properties;
        }

        #endregion
    }
}
