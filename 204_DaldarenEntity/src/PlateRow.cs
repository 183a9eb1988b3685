/*
 * Models one row of plates under a Plates component. It keeps a PlateType and a sorted
 * PlateSplitCollection, and reads its start and end holdbacks from the parent Plates. In plan view
 * under plate editor mode, drawing gathers every wood-wall member's buffer into one masked group.
 * Otherwise drawing falls back to the base class. Cut, FabricateHoldback and the SplitPlate
 * overloads turn x positions and angles into cutting planes or splits and trim members with them.
 * PlateSplitCollection re-sorts after each add and removes splits by their flags, and
 * PlateRowsInsideOutSort orders rows by descending PlateType value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using Daldaren;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

using LormeNix.Settings;

namespace Daldaren.Entity
{
	/// <summary>
	/// This row spans from end to end not counting the holdbacks.  Plate Splits are what trim it.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{EntityName}")]
	public class PlateRow : WoodWallSubComponent, IPersist, ISerializable
	{
		/// <summary>
		/// Set only by the constructors; no setter is exposed.
		/// </summary>
		private PlateType type;
		/// <summary>
		/// Stays null until the PlateSplits getter creates it, except in the copy constructor,
		/// which creates it up front.
		/// </summary>
		private PlateSplitCollection splits;
		#region Constructor

		protected PlateRow() : base()
		{
		}

		public PlateRow(PlateType plateType) : base()
		{
			this.type = plateType;
		}

		/// <summary>
		/// Builds a new collection holding a new PlateSplit made from each source split, so the two
		/// rows never share one collection object. Reading row.PlateSplits can create the source's
		/// empty collection and notify the source's parent.
		/// </summary>
		public PlateRow(PlateRow row) : base(row)
		{
			this.type = row.PlateType;
			this.splits = new PlateSplitCollection();

			foreach( Plates.PlateSplit split in row.PlateSplits )
			{
				this.splits.Add( new Plates.PlateSplit( split ) );
			}
		}
		#endregion Constructor
		#region Properties

		public PlateType PlateType{ get{ return this.type; } }

		/// <summary>
		/// On first read with no collection, creates an empty one and reports ChildModified to
		/// Parent, so Parent must be set by then.
		/// </summary>
		public PlateSplitCollection PlateSplits
		{
			get
			{
				if ( this.splits == null )
				{
					this.splits = new PlateSplitCollection();
					Parent.EntityChanged( this, EntityChangeType.ChildModified );
				}
				return this.splits; 
			}

			// Replaces the collection as given, without sorting it or notifying the parent.
			set { this.splits = value; }
		}

		protected Plates ParentPlateComp
		{
			get { return Parent as Plates; }
		}

		/// <summary>
		/// Under a Plates wall component, the name comes from the plate type plus whether the
		/// parent is a top plate; otherwise the base name is used.
		/// </summary>
		public override string EntityName
		{
			get
			{
				Plates plates = this.ParentWallComponent as Plates;
				if ( plates != null )
					return PlateTypeUtilites.Nametag( this.PlateType, plates.IsTopPlate() );

				return base.EntityName;
			}
		}

		public override string EntityTypeName
		{
			get
			{
				return "Plate";
			}
		}

		public override InputMode SupportedInputModes
		{
			get
			{
				return base.SupportedInputModes | StructureInputMode.PlateEditor;
			}
		}

		/// <summary>
		/// Builds "wall - Plate - name", dropping a part when it is empty or redundant. For
		/// example, with no parent wall and EntityName "X", the result is "Plate - X"; if
		/// EntityName is also "Plate", it is just "Plate".
		/// </summary>
		public override void UpdateEntityInfo( EntityInfo entityInfo )
		{
			string type = this.EntityName;
			string families = this.EntityTypeName;

			string name = ( families != type ) ? " - " + type : string.Empty;
			string wall = ( ParentWall != null ) ? ParentWall.ToString() + " - " : string.Empty;

			entityInfo.Name = wall + families + name;
		}

		public override IEntity CreateCopy()
		{
			return new PlateRow( this );
		}

		#endregion Properties
		#region Item Drawing

		/// <summary>
		/// Reads the application-wide mode setting, not any state of this row.
		/// </summary>
		protected bool InPlateEditorMode
		{
			get { return ApplicationModeSettings.IsInputModeValid( StructureInputMode.PlateEditor ); }
		}

		/// <summary>
		/// Only plan view in plate editor mode gets the custom single-group buffer; every other
		/// view and mode uses the base drawing.
		/// </summary>
		public override DrawingBuffer GetDrawingBuffer( ViewType viewType,
			DrawingBufferArgs args )
		{
			DrawingBuffer buffer;

			if ( InPlateEditorMode && viewType == ViewType.Plan )
			{
				buffer = new DrawingBuffer();

				GroupPrimitive group = AddPlateEditorPrimitives(
					EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof( IWoodWallMember ), false),	viewType, args );

				buffer.Add( group );
			}
			else
			{
				// when in plan mode or loose member mode don't un-color things
				buffer = base.GetDrawingBuffer( viewType, args );
			}

			return buffer;
		}

		/// <summary>
		/// Stores each member's buffer in its LastDrawnPrimitives for this view, even when empty,
		/// but only adds non-empty buffers to the group. The mask is set after all primitives are
		/// added so it covers them all. Every member must derive from EntityBase for the cast.
		/// Outer rows get the Top draw-order hint; all other types get Middle.
		/// </summary>
		protected GroupPrimitive AddPlateEditorPrimitives( EntityCollection members, ViewType viewType, DrawingBufferArgs args )
		{
			GroupPrimitive groupPrimitives = new GroupPrimitive( this.ID, Primitive.VisibilityCheckType.Mask );

			groupPrimitives.DrawOrderHint = ( PlateType == PlateType.Outer ) ? Primitive.DrawingOrderHint.Top :
				Primitive.DrawingOrderHint.Middle;

			foreach ( IDraw member in members )
			{
				DrawingBuffer drawingBuffer = member.GetDrawingBuffer(viewType, args);

				((EntityBase)member).LastDrawnPrimitives.SetBuffer(viewType, drawingBuffer);

				if ( drawingBuffer.Count > 0 )
					groupPrimitives.Primitives.AddRange( drawingBuffer );

			}

			groupPrimitives.SetMaskFromPrimitives();

			return groupPrimitives;
		}
		/// <summary>
		/// Returns a loose-member mask only when the parent Plates is not user modified, the member
		/// is loose, and the view is elevation or perspective. Every other case returns Mask.Zero
		/// and false.
		/// </summary>
		public override bool GetMemberSpecificColorMask( ViewType viewType, IWoodWallMember member, out Mask mask )
		{
			// Color All Plates
			if ( !((Plates)ParentPlateComp).UserModified )
			{
				// There are preset Loose members, show them colored
				if ( member != null && member.IsLooseMember )
				{
					if ( viewType == ViewType.Elevation )
					{
						mask = DrawingMaskCache.WoodWallMemberLooseElevation;

						return true;
					}

					if ( viewType == ViewType.Perspective )
					{
						mask = DrawingMaskCache.WoodWallMemberLoose3D;

						return true;
					}
				}
			}

			mask = Mask.Zero;

			return false;
		}
		/// <summary>
		/// Unlike the color mask, this ignores the parent's UserModified flag: any loose member in
		/// elevation gets WoodWallLooseMembers.
		/// </summary>
		public override bool GetMemberSpecificSwitchMask( ViewType viewType, IWoodWallMember member, out Mask mask )
		{
			if ( viewType == ViewType.Elevation && member != null )
			{
				// this is to define a unique mask for "Top Plates", to show in elevation mode, when "Loose" members are visible
				if ( member.IsLooseMember )
				{
					mask = DrawingMaskCache.WoodWallLooseMembers;
					return true;
				}
			}

			mask = Mask.Zero;

			return false;
		}
		#endregion Item Drawing
		#region Holdbacks

		/// <summary>
		/// Both holdbacks are read from the parent Plates, so every row under it shares them unless
		/// a subclass overrides these.
		/// </summary>
		public virtual Plates.HoldBack StartHoldback { get { return ParentPlateComp.PlateStartHoldback; } set{} }
		public virtual Plates.HoldBack EndHoldback { get { return ParentPlateComp.PlateEndHoldback; } set{} }

		#endregion Holdbacks
		#region HoldBack

		/// <summary>
		/// The cut sits holdback inside the wall start; for example, StartMostX 0 and Holdback 1.5
		/// give a cutting line at x 1.5 with the holdback angle.
		/// </summary>
		protected LineEq StartHoldbackLine
		{
			get
			{
				float available = this.ParentWall.StartMostX + StartHoldback.Holdback;
				return Plates.GetCuttingLine( StartHoldback.AngleHoldback, available, true );
			}
		}

		/// <summary>
		/// Mirrors the start line from the far end; for example, EndMostX 120 and Holdback 1.5 give
		/// x 118.5.
		/// </summary>
		protected LineEq EndHoldbackLine
		{
			get
			{
				float available = this.ParentWall.EndMostX - EndHoldback.Holdback;
				return Plates.GetCuttingLine( EndHoldback.AngleHoldback, available, false );
			}
		}

		/// <summary>
		/// Moves both cut lines into plan coordinates through the wall's transformer, which
		/// requires the wall to be an IElevationViewCommonWall. It then intersects them with the
		/// wall's left and right lines. Corners run left-start, left-end, right-end, right-start.
		/// </summary>
		protected Polygon4 PlanPoly
		{
			get
			{
				Polygon4 holdbackPoly = new Polygon4();

				PlanViewTransformer xformer = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer;
				LineEq startCutLine = xformer.Move( this.StartHoldbackLine );
				LineEq endCutLine = xformer.Move( this.EndHoldbackLine );

				LineEq leftLine = this.ParentWall.LeftLine;
				LineEq rightLine = this.ParentWall.RightLine;

				holdbackPoly[0] = leftLine.Intersect( startCutLine );
				holdbackPoly[1] = leftLine.Intersect( endCutLine );
				holdbackPoly[2] = rightLine.Intersect( endCutLine );
				holdbackPoly[3] = rightLine.Intersect( startCutLine );

				return holdbackPoly;
			}
		}

		protected float WallStart
		{
			get { return this.ParentWall.StartMostX; }
		}

		protected float WallEnd
		{
			get { return this.ParentWall.EndMostX; }
		}
		#endregion HoldBack
		#region Connection Attributes

		/// <summary>
		/// Checks the start holdback, then the end holdback, then each split, stopping at the first
		/// match; the found holdback object is not used.
		/// </summary>
		public bool HasPlateAttribute( ConnectionObject connObj )
		{
			bool hasAttribute = false;

			// first check holdbacks
			ConnectionObject foundObject;
			if ( this.StartHoldback.IsDefinedBy( connObj, out foundObject ) )
				hasAttribute = true;
			else if ( this.EndHoldback.IsDefinedBy( connObj, out foundObject ) )
				hasAttribute = true;
			else
			{
				// check cuts
				foreach (Plates.PlateSplit split in this.PlateSplits)
				{
					if ( split.IsDefinedBy( connObj ) )
					{
						hasAttribute = true;
						break;
					}
				}
			}

			return hasAttribute;
		}
		#endregion ModelEvents
		#region Continguous Regions

		/// <summary>
		/// Returns an array of regions that match current plate location
		/// </summary>
        public Region2DCollection CurrentRegions
        {
            get
            {
                // Rebuilt on every read from the regions of the wood-wall members among Entities,
                // then sorted and cleaned as one set.
                Region2DCollection regionCollection = new Daldaren.Woodwall.Utilities.Region2DCollection();

                foreach (IWoodWallMember member in EntityEnumerableUtilities.Filter(this.Entities, false, new Type[] { typeof(IWoodWallMember) }))
                {
                    regionCollection.Add(member.Regions);
                }

                regionCollection.SortAndClean();

                return regionCollection;
            }
        }

		#endregion

		#region Plate Splits

		/// <summary>
		/// These wrappers go through the PlateSplits getter, so they may create the collection and
		/// notify the parent first.
		/// </summary>
		public void  ClearNonUserDefinedSplits()
		{
			this.PlateSplits.ClearNonUserDefinedSplits();
		}

		public void ClearTemporarySplits()
		{
			this.PlateSplits.ClearTemporarySplits();
		}

		public void ClearUserDefinedSplits()
		{
			this.PlateSplits.ClearUserDefinedSplits();
		}
		internal void ClearInvalidUserDefinedSplits( LineSeg validLineSeg )
		{
			this.PlateSplits.ClearInvalidUserDefinedSplits( validLineSeg );
		}
		#endregion Plate Splits
		#region Miscellaneous

		/// <summary>
		/// One plane is built from x, angle and side, and only members that cross it are trimmed.
		/// The result is always true.
		/// </summary>
		public virtual bool Cut( bool bStart, float x, float angle )
		{
			Plane3D cuttingPlane = Plates.GetCuttingPlane( x, angle, bStart );

			foreach( IWoodWallMember member in EntityEnumerableUtilities.Filter( this.Entities, false, new Type[] { typeof(IWoodWallMember) }) )
			{
				if ( member.IntersectsPlane( cuttingPlane ) )
					member.TrimToPlane( cuttingPlane, bStart );
			}

			return true;
		}

		/// <summary>
		/// The split is marked Temporary so ClearTemporarySplits can drop it later. It is added,
		/// and so sorted, before being fabricated, and the parent is notified last. The result is
		/// always true.
		/// </summary>
		public bool SplitPlate( float x1, float angle1, float x2, float angle2 )
		{
			Plates.PlateSplit split = new Plates.PlateSplit( x1, angle1, x2, angle2, false );
			// Temp splits will get cleared and regrened if not user modified
			// but we have to define it with angles
			split.Temporary = true;

			// we're doing it here so it'll keep it's angles
			this.PlateSplits.Add( split );
			this.FabricatePlateSplit( split );

			this.Parent.EntityChanged( this, EntityChangeType.ChildModified );

			return true;
		}

		/// <summary>
		/// A square split: both ends at x with zero angles.
		/// </summary>
		public bool SplitPlate( float x )
		{
			return SplitPlate( x, 0, x, 0 );
		}

		/// <summary>
		/// Clamps the header's extent to this row's regions; for example, a header spanning 10 to
		/// 50 over regions from 12 to 48 splits from 12 to 48.
		/// </summary>
		public bool SplitPlate( PolygonN hdrPoly )
		{
			// if hdr is bigger than plate, then use plate len
			float x1 = Math.Max( hdrPoly.Left(), this.Regions.StartMostX );
			float x2 = Math.Min( hdrPoly.Right(), this.Regions.EndMostX );

			return SplitPlate( x1, x2 );
		}

		public bool SplitPlate( float x1, float x2 )
		{
			return SplitPlate( x1, 0, x2, 0 );
		}
		#endregion Miscellaneous
		//-- Plate Editor Methods -------------
		#region Plate Editor Methods

		/// <summary>
		/// Applies the given plate edit to this row.
		/// </summary>
		internal bool TrimPlates( EntityWoodWall.Enums.PlateEditType editType, float left, float leftAngle, float right, float rightAngle )
		{
			// Remove clears the row, TrimStart uses only left and its angle, TrimEnd uses only
			// right and its angle, and Split uses both. Any other edit type does nothing, and the
			// result is always true.
			switch ( editType )
			{
				case EntityWoodWall.Enums.PlateEditType.Remove:
					this.Clear();
					break;
				case EntityWoodWall.Enums.PlateEditType.TrimStart:
					this.Cut( true, left, leftAngle );
					break;
				case EntityWoodWall.Enums.PlateEditType.TrimEnd:
					this.Cut( false, right, rightAngle );
					break;
				case EntityWoodWall.Enums.PlateEditType.Split:
					this.SplitPlate( left, leftAngle, right, rightAngle );
					break;
			}

			return true;
		}

		/// <summary>
		/// Only adds and re-sorts; unlike SplitPlate, it neither fabricates the split nor notifies
		/// the parent.
		/// </summary>
		public void AddSplit( Daldaren.Entity.Plates.PlateSplit split )
		{
			this.PlateSplits.Add( split );
		}

		public void FabricateHoldback( bool isStart, float startX, float endX )
		{
			Plates.HoldBack holdBack;
			float startOrEndX;

			// The cast must succeed: the start and end branches read the wall's pad offsets and
			// length.
			WoodWall wall = this.ParentWall as WoodWall;

			if ( isStart )
			{
				holdBack = this.StartHoldback;
				startOrEndX = startX + holdBack.Holdback;

				// A start position within tolerance of zero is shifted by the start pad offset;
				// for example, startX 0 with Holdback 0 moves to the pad offset.
				if ( startOrEndX < Units.ToleranceDistance )
					startOrEndX += wall.PadOffsetAtEnd( WallInputEnd.Start );
			}
			else
			{
				holdBack = this.EndHoldback;
				startOrEndX = endX - holdBack.Holdback;

				// An end position within tolerance of the wall length is pulled back by the end
				// pad offset.
				if ( Math.Abs( startOrEndX - wall.Length ) < Units.ToleranceDistance )
					startOrEndX -= wall.PadOffsetAtEnd( WallInputEnd.End );
			}

			// Nothing is trimmed unless the holdback is user-defined or either of its values
			// exceeds the fixed threshold.
			if ( holdBack.UserDefined || Math.Abs( holdBack.Holdback ) > 1.4e-43f || Math.Abs( holdBack.AngleHoldback ) > 1.4e-43f )
			{
				Plane3D cutPlane = Plates.GetCuttingPlane( startOrEndX, holdBack.AngleHoldback, isStart );

				// check to see if the holdback position is put at the end of the wall, if so, then delete the piece
				EntityCollection members = EntityEnumerableUtilities.GetAllEntitiesOfType( this.Entities, typeof( IWoodWallMember ), false );
				if ( members.Count > 0 )
				{
					// Only one member is handled: the first for the start, the last for the end.
					IWoodWallMember member = isStart ? (IWoodWallMember)members[ 0 ] : (IWoodWallMember)members[ members.Count - 1 ];
					if ( this.PlateType == PlateType.Outer )
					{
						// test to see if start or end holdbacks remove a member
						if( ( isStart && startOrEndX >= member.End.X ) ||
							( !isStart && startOrEndX <= member.Start.X ) )
						{
							// remove the member, since it's pulled out of the area
							this.RemoveEntity( member );

							return;	// no other pieces to remove
						}
					}

					member.TrimToPlane( cutPlane, isStart );
				}
			}
		}

		public void FabricatePlateSplits()
		{
			// these are fabricated according to the rule set... can't check .Valid
			// because the plates won't be trimmed to the second of a double X
			foreach ( Plates.PlateSplit split in this.PlateSplits )
				this.FabricatePlateSplit( split );
		}

		/// <summary>
		/// Passes the parent's intersection job properties, this row and the parent's top-plate
		/// flag to the split.
		/// </summary>
		private void FabricatePlateSplit( Plates.PlateSplit plateSplit )
		{
			plateSplit.Fabricate( this.ParentPlateComp.IntersectionJobProperties, this, this.ParentPlateComp.IsTopPlate() );
		}

		#endregion Plate Editor Methods

		#region ISerializable Members

		/// <summary>
		/// Fills fields through SerializeHelper; no base constructor argument is used.
		/// </summary>
		private PlateRow( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataIn( this, info, context );
		}

		#endregion
	}

	internal class PlateRowsInsideOutSort : IComparer
	{
		public PlateRowsInsideOutSort()
		{
		}

		/// <summary>
		/// Orders rows by descending PlateType value; for example, types 1 and 3 give 3 - 1 = 2, so
		/// a sorts after b. A non-PlateRow argument compares as equal.
		/// </summary>
		public int Compare( object a, object b )
		{
			PlateRow aRow = a as PlateRow;
			PlateRow bRow = b as PlateRow;

			if ( aRow == null || bRow == null )
				return 0;

			return (int)bRow.PlateType - (int)aRow.PlateType;
		}
	}

	/// <summary>
	/// An untyped list of PlateSplit items; Add and AddRange re-sort using the splits' own
	/// ordering, but the indexer setter does not.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Count = {Count}")]
	public class PlateSplitCollection : CollectionBase, IPersist, ISerializable, ISpecializedMMDLSimpleCollection
	{
		#region Constructor

		public PlateSplitCollection() : base()
		{
		}

		public PlateSplitCollection( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataIn( this, info, context );
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#endregion Constructor

		public Plates.PlateSplit this[int index]
		{
			get	{ return this.InnerList[ index ] as Plates.PlateSplit; }
			set	{ this.InnerList[ index ] = value; }
		}

		/// <summary>
		/// Returns the position after sorting, as found by IndexOf.
		/// </summary>
		public int Add( Plates.PlateSplit split )
		{
			this.InnerList.Add( split );
			this.Sort();

			return this.InnerList.IndexOf( split );
		}

		public void AddRange( PlateSplitCollection splits )
		{
			this.InnerList.AddRange( splits );
			this.Sort();
		}
		
		public void Sort()
		{
			this.InnerList.Sort();
		}

		/// <summary>
		/// Loops backwards so each RemoveAt never shifts an index still to be visited; the other
		/// Clear methods do the same.
		/// </summary>
		public void ClearTemporarySplits()
		{
			for (int i = this.Count - 1; i >= 0; i-- )
			{
				if ( this[i].Temporary )
					RemoveAt( i );
			}
		}

		public void ClearUserDefinedSplits()
		{
			for (int i = this.Count - 1; i >= 0; i-- )
			{
				if ( this[i].UserDefined )
					RemoveAt( i );
			}
		}

		/// <summary>
		/// A user-defined split is kept if a perpendicular to the valid segment's line, through
		/// (XStart, 0) or through (XEnd, 0), meets the segment. It is removed only when both miss,
		/// and splits that are not user-defined are untouched.
		/// </summary>
		internal void ClearInvalidUserDefinedSplits( LineSeg validLineSeg )
		{
			for (int i = Count - 1; i >= 0; --i)
			{
				Plates.PlateSplit plateSplit = this[i];
				if ( plateSplit.UserDefined )
				{
					LineEq testEq = new LineEq( validLineSeg ).Perpendicular( new FPoint( plateSplit.XEnd, 0 ) );

					// make sure this line cuts the valid segment
					FPoint pt;
					if ( new LineEq( validLineSeg ).Perpendicular( new FPoint( plateSplit.XStart, 0 ) ).Intersect( validLineSeg, out pt ) )
						continue;
					// keep doing it
					if ( testEq.Intersect( validLineSeg, out pt ) )
						continue;

					RemoveAt( i );
				}
			}
		}

		/// <summary>
		/// Removes every split without UserDefined set, temporary ones included.
		/// </summary>
		public void ClearNonUserDefinedSplits()
		{
			for (int i = this.Count - 1; i >= 0; i-- )
			{
				if ( !this[i].UserDefined )
					RemoveAt( i );
			}
		}
	}
}
