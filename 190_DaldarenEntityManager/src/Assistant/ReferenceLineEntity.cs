/*
 * Provides the reference line entity, which holds a line both as a LineEq and as a LineSeg, plus a
 * factory that creates a default one. The equation is used for drawing, distance hit testing and
 * the reported angle. The segment supplies end points, snapping and hit segments. The Create
 * overloads and GeometricTransform set both together, and a line given only as an equation gets a
 * segment clipped to a fixed square around the origin. The line draws only in the view it was
 * created in, and serialization goes through SerializeHelper.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.ILogicProvider;
using Daldaren.ServiceInterfaces;
using Daldaren.ItemRepository;

namespace Daldaren.EntityManager.Assistant
{
	/// <summary>
	/// This acts as the references line.
	/// </summary>
	///
	public class ReferenceLineFactory
	{
		/// <summary>
		/// Returns an entity with an empty equation and segment; callers give it geometry through
		/// one of the Create overloads.
		/// </summary>
		public static IReferenceLine NewInstance()
		{
			return new ReferenceLineEntity();
		}
	}

	[Serializable()]
	public class ReferenceLineEntity : EntityBase, IReferenceLine, IEntity, ICloneable, LormeNix.Settings.ISupportedModes, IEntityID, IDraw, IPersist, ISerializable,
		ISimpleModify, IGeometricModifyBase, ISelectable, IAllowToShift, IModify, IReferenceLineEntity, IAllowAsHipInfillTopExtentLine, IAllowAsHipInfillBottomExtentLine
	{
		#region Data Members

		private LineSeg referenceLineSeg;
		/// <summary>
		/// The Create overloads and GeometricTransform set this together with referenceLineSeg, but
		/// the public setters change each one separately.
		/// </summary>
		private LineEq	referenceLineEq;
		private bool	isTempRefLine;
		private bool	isReferenceLineValid;

		public LineSeg ReferenceLineSeg
		{
			get
			{
				return referenceLineSeg;
			}
			set
			{
				referenceLineSeg = value;
			}
		}

		public LineEq ReferenceLineEq
		{
			get
			{
				return referenceLineEq;
			}
			set
			{
				// Stores what LineEq.Intern returns for the value rather than the value itself.
				referenceLineEq = LineEq.Intern( value );
			}
		}

		public bool IsTempReferenceLine
		{
			get
			{
				return isTempRefLine;
			}
			set
			{
				isTempRefLine = value;
			}
		}

		public bool IsReferenceLineValid
		{
			get
			{
				return isReferenceLineValid;
			}
			set
			{
				isReferenceLineValid = value;
			}
		}

		#endregion

		#region Constructors

		// default
		public ReferenceLineEntity()
			: base()
		{
			ReferenceLineEq = new LineEq();
			referenceLineSeg = new LineSeg();
		}

		// to copy
		public ReferenceLineEntity( IReferenceLine toCopy )
            : base()
		{
			// The argument is cast to ReferenceLineEntity, so any other IReferenceLine
			// implementation throws InvalidCastException. Unlike the typed overload, this one does
			// not copy the temp and valid flags.
			ReferenceLineEq = new LineEq( ((ReferenceLineEntity)toCopy).referenceLineEq );
			referenceLineSeg = new LineSeg( ((ReferenceLineEntity)toCopy).referenceLineSeg );
		}

		// to copy
		public ReferenceLineEntity( ReferenceLineEntity toCopy )
            : base()
		{
			ReferenceLineEq = new LineEq( toCopy.referenceLineEq );
			referenceLineSeg = new LineSeg( toCopy.referenceLineSeg );
			isTempRefLine = toCopy.isTempRefLine;
			isReferenceLineValid = toCopy.isReferenceLineValid;
		}

		/// <summary>
		///	Create the reference line.
		/// </summary>
		/// <returns>If the reference line was created succesfully.</returns>
		public bool Create()
		{
			// Leaves the existing geometry untouched and reports success.
			return true;
		}

		public bool Create( LineSeg lineSegWithOffset )
		{
			ReferenceLineEq = new LineEq( lineSegWithOffset );
			referenceLineSeg = new LineSeg( lineSegWithOffset );
			return true;
		}

		public bool Create( LineEq lineEquation )
		{
			// The segment is derived from the equation by clipping against the default square,
			// then the equation is stored.
			referenceLineSeg = GetDefaultLineSeg( lineEquation );
			ReferenceLineEq = new LineEq( lineEquation );
			return true;
		}

		public LineSeg GetDefaultLineSeg( LineEq lineEquation )
		{
			LineSeg ret;
			// Half-width of the square centred on the origin whose edge lines clip the line.
			float radius = 1000;
			bool foundIntersect = false;
			FPoint intersectionPt1 = new FPoint( 0, 0 );
			FPoint intersectionPt2 = new FPoint( 0, 0 );
			FPoint topLeft = new FPoint( -radius, radius );
			FPoint topRight = new FPoint( radius, radius );
			FPoint bottomLeft = new FPoint( -radius, -radius );
			FPoint bottomRight = new FPoint( radius, -radius );

			// try all 4 sides of the square to find the first intersect
			if ( lineEquation.Intersect( new LineEq( topLeft, topRight ), out intersectionPt1 ) )
			{
				if ( lineEquation.Intersect( new LineEq( bottomLeft, bottomRight ), out intersectionPt2 ) )
				{
					foundIntersect = true;
				}
			}
			else
				if ( lineEquation.Intersect( new LineEq( topRight, bottomRight ), out intersectionPt1 ) )
				{
					if ( lineEquation.Intersect( new LineEq( topLeft, bottomLeft ), out intersectionPt2 ) )
					{
						foundIntersect = true;
					}
				}

			// form line segment out of the points found
			if ( foundIntersect )
			{
				ret = new LineSeg( intersectionPt1, intersectionPt2 );
			}
			else
			{
				// return a segment with 0 length
				// if all sorts of things are wrong, we can't form line segments, so just return a 0 size reference line at 0,0
				ret = new LineSeg( 0, 0, 0, 0, 0 );
			}

			return ret;
		}

		#endregion

		#region ISerializable Members

		private ReferenceLineEntity( SerializationInfo info, StreamingContext context )
		{
			// Rebuilds the fields from the serialized data through SerializeHelper; this is the
			// counterpart of DataOut in GetObjectData.
			SerializeHelper.DataIn( this, info, context );
		}

		/// <include file='IEntity_Include.xml' path='EntityDoc/Members[@name="GetObjectData"]/*' />
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataOut( this, info, context );
		}

		#endregion

		#region IDraw Members

		public override ViewType ViewsNotValidForDrawing
		{
			get
			{
				// only valid in All 3d views or FOUND4 view.
				return (ViewType)(ViewType.FOUND1 | ViewType.FOUND2 | ViewType.FOUND3 |
					ViewType.FOUND7 | ViewType.FOUND8 | ViewType.FOUND9 | ViewType.FOUND10 |
					ViewType.FOUND11 | ViewType.FOUND12 | ViewType.FOUND13 | ViewType.FOUND14) &
					~ViewTypeCreatedIn;
			}
		}

		public override DrawingBuffer GetDrawingBuffer( ViewType viewType, DrawingBufferArgs args )
		{
			DrawingBuffer drawingBuffer = new DrawingBuffer();

			// Drawing happens only in the creating view; any other view gets an empty buffer.
			if ( viewType == ViewTypeCreatedIn )
			{
				GroupPrimitive group = new GroupPrimitive( ID );

				// The primitive is built from the equation's A, B and C coefficients, not from the
				// stored segment.
				LineEquation lineEq = new LineEquation( Types.MaskDetail( FamilyType.SWITCH, ReferenceLineSwitchID.ReferenceLine ),
					referenceLineEq.A, referenceLineEq.B, referenceLineEq.C );

				lineEq.ColorMask = Types.MaskDetail( FamilyType.LINE, ReferenceLineLineID.ReferenceLine );
				lineEq.SnapTypes = Primitive.SnapType.MidpointSnap;

				group.Primitives.Add( lineEq );
				group.SetMaskFromPrimitives();

				// text will remain on top when sent to back this way.
				group.DrawOrderHint = Primitive.DrawingOrderHint.REFERENCE_LINES;
				// The group created has a bound rect that is improperly calc'd. We are drawing the items
				// with appropriate colors, so just set hasBounds to false
				group.HasBounds = false;

				drawingBuffer.Add( group );
			}

			return drawingBuffer;
		}

		#endregion

		#region IEntity Members

		public override string EntityName
		{
			get
			{
				return EntityTypeName;
			}
		}

		public override string EntityTypeName
		{
			get
			{
				return "ReferenceLine";
			}
		}

		#endregion

		#region ISupportedModes Members

		public override bool RegisterLocalMaskEnums()
		{
			Types.RegisterEntityEnum( FamilyType.SWITCH, typeof( ReferenceLineSwitchID ) );
			Types.RegisterEntityEnum( FamilyType.LINE, typeof( ReferenceLineLineID ) );

			// Registers light gray as the default colour for the reference line's line enum.
			Types.RegisterDefaultColorStyle( FamilyType.LINE, ReferenceLineLineID.ReferenceLine, Color.LightGray, null );

			return true;
		}

		public override LormeNix.Settings.InputMode SupportedInputModes
		{
			get
			{
				return base.SupportedInputModes | LormeNix.Settings.StructureInputMode.PlateEditor;
			}
		}

		#endregion

		#region IModify Members

		public bool Delete()
		{
			return RemoveFromParentContainer();
		}

		#endregion

		#region ISelectable Members

		public HitTestConstraintType HitTestConstraint
		{
			get
			{
				return 0;
			}
		}

		public FPoint EndPoint( HitTestDetail detail )
		{
			FPoint ret = null;

			// End points are offered only in the FOUNDATION view; any other view gets null.
			if ( detail.ViewType == ViewType.FOUNDATION )
			{
				if ( detail.ClosestEnd == HitTestDetail.End.Beginning )
				{
					ret = ReferenceLineSeg.StartPoint;
				}
				else if ( detail.ClosestEnd == HitTestDetail.End.End )
				{
					ret = ReferenceLineSeg.EndPoint;
				}
				else // MIDDLE
				{
					ret = ReferenceLineSeg.MidPoint;
				}
			}

			return ret;
		}

		/// <summary>
		///	Returns the closest end to the point "pt" for the reference line.
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		private HitTestDetail.End ClosestReflineEndToPoint( FPoint pt )
		{
			// A tie in squared distance is reported as End.
			if ( ReferenceLineSeg[0].DistanceSq( pt ) < ReferenceLineSeg[1].DistanceSq( pt ) )
			{
				return HitTestDetail.End.Beginning;
			}
			return HitTestDetail.End.End;
		}

		public float HitTest( ref HitTestDetail detail )
		{
			// The distance to the equation is always returned. When it does not beat the current
			// closest distance, the detail is left unchanged.
			float dist = ReferenceLineEq.Distance( detail.RequestedSelectionPoint );
			// the detail passed in has the ClosestDistance set large
			if ( dist < detail.ClosestDistance )
			{
				// find the project point on the reference line
				FPoint projPt = ReferenceLineEq.Project( detail.RequestedSelectionPoint );
				// find out which end of the line is closest
				float distStart = ReferenceLineSeg[0].DistanceSq( projPt );
				float distEnd = ReferenceLineSeg[1].DistanceSq( projPt );
				// the distance to either end is greater than the length
				// the projected point can't be on the line.  If this projected point
				// is actually off the line then set the closest point to the projected point
				float lengthSq = ReferenceLineSeg[0].DistanceSq( ReferenceLineSeg[1] );
				// If either squared distance exceeds the squared length, the projection lies
				// beyond one end, and the nearer end is moved to it. For a segment from (0,0) to
				// (10,0) and a projection at (12,0), 144 > 100 and 144 > 4, so the end at (10,0)
				// becomes (12,0).
				if ( distStart > lengthSq || distEnd > lengthSq )
				{
					if ( distStart > distEnd )
					{
						ReferenceLineSeg[1] = projPt;
					}
					else
					{
						ReferenceLineSeg[0] = projPt;
					}
				}

				detail.CheckSeg( ReferenceLineSeg,
					Types.MaskDetail( FamilyType.SWITCH, ReferenceLineSwitchID.ReferenceLine ) );

				// The closest end is measured from the requested point, not from the projected
				// one.
				detail.ClosestEnd = ClosestReflineEndToPoint( detail.RequestedSelectionPoint );
			}

			return dist;
		}

		public LineSeg3D LineSegment( EntitySegment entitySegment )
		{
			return new LineSeg3D( new Point3D( ReferenceLineSeg.StartPoint, 0 ), new Point3D( ReferenceLineSeg.EndPoint, 0 ) );
		}

		public bool HitTestLine( ref HitTestDetail detail, LineSeg lineSegment )
		{
			bool ret = false;
			FPoint intPt;

			// The given segment is tested against the equation rather than the stored segment, so
			// a crossing beyond the stored end points still counts.
			if ( lineSegment.Intersect( ReferenceLineEq, out intPt ) )
			{
				detail.ClosestEntitySegment = new EntitySegment( this, ReferenceLineSwitchID.ReferenceLine );
				detail.ClosestEnd = ClosestReflineEndToPoint( intPt );
				ret = true;
			}

			return ret;
		}

		public bool HitTestRectangle( ref HitTestDetail detail, FRect rectangle, bool onlyInside )
		{
			// Rectangle selection never picks a reference line.
			return false;
		}

		#endregion

		#region IExtractableInfo Members

		public override void UpdateEntityInfo( EntityInfo entityInfo )
		{
			entityInfo.Name = EntityName;
			// The angle is treated as radians and converted to degrees; for example, π/4 becomes
			// 45 and is formatted as "45".
			double angle = ReferenceLineEq.FindAngleToHorizontal() * 180 / Math.PI;
			entityInfo.Properties = "Angle: " + angle.ToString( "####.####" );
			entityInfo.ShortInfo = " ";
		}

		#endregion

		#region ISimpleModify Members

		public bool Shift()
		{
			// Reports success without moving anything.
			return true;
		}

		public bool AssignToLevel( BribeLio level )
		{
			return false;
		}

		public bool Elevate( float distance )
		{
			return false;
		}

		#endregion

		#region IGeometricModifyBase Members

		public IModify Copy()
		{
			// Uses the typed copy constructor, so the temp and valid flags carry over.
			return new ReferenceLineEntity( this );
		}

		public bool GeometricTransform( ITransform transform )
		{
			ReferenceLineSeg = transform.TransformLineSeg( ReferenceLineSeg );
			// Rebuilds the equation from the transformed segment so the drawn and hit-tested line
			// follows the transform.
			ReferenceLineEq = new LineEq( ReferenceLineSeg );
			return true;
		}

		#endregion

		#region IAllowToShift Members

		public bool Cut()
		{
			return false;
		}

		#endregion

		#region IAllowAsHipInfillReferenceLine Members

		public Mask GetSelectableHipInfillTopExtentLines()
		{
			// Top and bottom extent selection both accept the reference line's line mask.
			return Types.MaskDetail( FamilyType.LINE, ReferenceLineLineID.ReferenceLine );
		}

		public Mask GetSelectableHipInfillBottomExtentLines()
		{
			return Types.MaskDetail( FamilyType.LINE, ReferenceLineLineID.ReferenceLine );
		}

		#endregion
	}
}
