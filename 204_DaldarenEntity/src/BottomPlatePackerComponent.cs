/*
 * Generates and manages bottom plate packer members placed under a wood wall's vertical members.
 * CreateBottomPlatePackers collects qualifying studs in order from the wall's start end. For each
 * stud it builds one or two packers, with orientation and count chosen by comparing the wall
 * thickness with the packer material's dimensions. Fabricate removes the child members and drops
 * the cached modeled wrappers, so a later rebuild starts empty. The component also reports its
 * regions built from the child packers. It can raise the bottom edge of an elevation polygon by
 * the packer thickness.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.ModeledWall;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Framing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Options;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.Utilities.OptionApplicability;
using Woodwall.Enums;
using Utility = Daldaren.Shared.Utility;
using Daldaren.Materials;

namespace Daldaren.Entity
{
	[Serializable]
	class BottomPlatePackerComponent : WoodWallComponentEntity
	{
		#region Fields
		/// <summary>
		/// Lazily built wrappers around the child packer members. Marked NonSerialized, so the
		/// cache starts null after deserialization. It is also reset by Fabricate and whenever no
		/// packers exist.
		/// </summary>
		[NonSerialized]
		List<IModeledWallMember> modeledBottomPlatePackers;
		#endregion

		#region Properties
		/// <summary>
		/// Read fresh on every access by negating the wall's BottomPlatePackersOff flag.
		/// </summary>
		public bool WallHasBottomPlatePackers { get { return WallHasBottomPlatePackersEnabled(parentWall); } }

		public Attachment Attachment
		{
			get
			{
				// Any outer plate type other than Loose attaches packers to the bottom plates; a
				// loose outer plate attaches them to studs and sheathing.
				if (parentWall.Properties.BottomPlateProps.OuterPlateProps.Type != OuterPlateProperties.OPType.Loose)
				{
					return Attachment.BottomPlates;
				}
				else
				{
					return Attachment.StudsAndSheathing;
				}
			}
		}

		public float LooseVeryBottomPlateHeight
		{
			get
			{
				// Stays zero unless the wall has a loose outer plate. In that case it takes the
				// selected very bottom plate material's ActualWidth.
				float height = 0F;
				var wwall = ParentWall as IWoodWall;
				if (wwall.Properties.BottomPlateProps.HasLooseOuterPlate)
				{
					height = wwall.Materials.VeryBottomPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth;
				}

				return height;
			}
		}

		public IBottomPlatePackerMaterial Material
		{
			// The as-cast yields null when the selected material is not an
			// IBottomPlatePackerMaterial.
			get { return ((IWoodWall)ParentWall).Properties.BottomPlateProps.BottomPlatePackerMaterialSelector.SelectedInstanceMaterial as IBottomPlatePackerMaterial; }
		}
		public IEnumerable<IModeledWallMember> ModeledBottomPlatePackers
		{
			get
			{
				// Once built, the cached list is returned unchanged until Fabricate clears it or
				// no packer children remain. An empty child set yields an empty sequence and
				// discards the cache.
				var packers = InternalEntities.Filter<BottomPlatePackerMember>(true);
				if (packers.Any())
				{
					if (modeledBottomPlatePackers == null)
					{
						modeledBottomPlatePackers = new List<IModeledWallMember>();
						foreach( var packer in packers )
						{
							modeledBottomPlatePackers.Add(new WoodWallMember(packer));
						}

					}
					return modeledBottomPlatePackers;
				}
				else
				{
					modeledBottomPlatePackers = null;
					return Enumerable.Empty<IModeledWallMember>();
				}
			}
		}
		#endregion

		#region Public Static Methods
		/// <summary>
		/// ParallelToWall uses the material's Length as the width along the wall; any other
		/// orientation uses its Width. DepthForOrientation is the mirror image. For a 1.5 x 3.5
		/// material, parallel gives width 3.5 and depth 1.5, and perpendicular gives width 1.5 and
		/// depth 3.5.
		/// </summary>
		public static float WidthForOrientation(BottomPlatePackerOrientation orientation, IBottomPlatePackerMaterial material)
		{
			switch (orientation)
			{
				case BottomPlatePackerOrientation.ParallelToWall:
					return material.Length;
				
				case BottomPlatePackerOrientation.PerpendicularToWall:
				default:
					return material.Width;
			}
		}

		public float WidthForOrientation(BottomPlatePackerOrientation orientation)
		{
			return WidthForOrientation(orientation, Material);
		}
		
		/// <summary>
		/// Depth is the extent across the wall thickness. GetOrientationAndQuantity and
		/// GetBPPackersForMember compare it against ISimpleWall.Thickness.
		/// </summary>
		public static float DepthForOrientation(BottomPlatePackerOrientation orientation, IBottomPlatePackerMaterial material)
		{
			switch (orientation)
			{
				case BottomPlatePackerOrientation.ParallelToWall:
					return material.Width;

				case BottomPlatePackerOrientation.PerpendicularToWall:
				default:
					return material.Length;
			}
		}
		
		public float DepthForOrientation(BottomPlatePackerOrientation orientation)
		{
			return DepthForOrientation(orientation, Material);
		}
		#endregion Public Static Methods

		#region Public Methods
		public BottomPlatePackerComponent()
		{
		}
		
		protected BottomPlatePackerComponent(BottomPlatePackerComponent source) :
			base(source)
		{
		}

		/// <summary>
		/// Empty when packers are disabled. Wall regions whose bottom segment is not horizontal are
		/// skipped.
		/// </summary>
		public Region2DCollection RegionsToFabricateIn
		{
			get
			{
				Region2DCollection regions = new Region2DCollection();
				Region2D remainder = null;

				if (WallHasBottomPlatePackers)
				{
					foreach (var region in ((WoodWall)this.ParentWall).WallRegions)
					{
						if (region.BtmSeg.IsHorizontal(Units.ToleranceDistance))
						{
							Region2D newRegion = new Region2D(region);
							// A line parallel to the region's bottom, offset by the packer
							// thickness. Each copied region is trimmed against it with
							// TrimType.Top, and the trim remainder is discarded.
							LineSeg line = region.BtmSeg.ParallelDis(this.Material.Thickness);
							newRegion.Trim(line, Region2D.TrimType.Top, out remainder);
							regions.Add(newRegion);
						}
					}
				}
				
				return regions;
			}
		}
		
		/// <summary>
		/// Works on a copy turned counterclockwise. It walks the points from the bottom of the left
		/// end side to the bottom of the right end side, lifting horizontal bottom sides by the
		/// packer thickness. Points are inserted where such a side meets a sloped side. The input
		/// is left unchanged if packers are off or no end sides are found.
		/// </summary>
		public void AdjustElevPolygonForBPPackers(ref PolygonN polygon)
		{
			if (!WallHasBottomPlatePackers)
			{
				return;
			}
			
			PolygonN elevPoly = new PolygonN(polygon);
			
			bool wasClockwise = false;
			if ( elevPoly.IsClockwise() )
			{
				elevPoly.Reverse();
				wasClockwise = true;
			}
			
			float tol = Units.ToleranceDistance;
			float bpPackerThickness = this.Material.Thickness;
			float polyLeft = elevPoly.Left();
			float polyRight = elevPoly.Right();
			
			// End sides are vertical sides whose start X lies on the polygon's leftmost or
			// rightmost X within tolerance. A missing one aborts the adjustment.
			LineSeg leftWallEnd = elevPoly.Sides.FirstOrDefault(s => s.IsVertical(tol) && s.StartPoint.X.IsEqual(polyLeft, tol));
			LineSeg rightWallEnd = elevPoly.Sides.FirstOrDefault(s => s.IsVertical(tol) && s.StartPoint.X.IsEqual(polyRight, tol));
			
			if(leftWallEnd == null || rightWallEnd == null)
			{
				return;
			}
			
			// The lower endpoint of each end side is where the bottom run of the outline begins
			// and ends.
			FPoint wallMiddleBottomPoint1 = leftWallEnd.StartPoint.Y < leftWallEnd.EndPoint.Y ? leftWallEnd.StartPoint : leftWallEnd.EndPoint;
			FPoint wallMiddleBottomPoint2 = rightWallEnd.StartPoint.Y < rightWallEnd.EndPoint.Y ? rightWallEnd.StartPoint : rightWallEnd.EndPoint;
			int wallMiddleBottomPoint1Index = elevPoly.IndexOfClosestPoint(wallMiddleBottomPoint1);
			int wallMiddleBottomPoint2Index = elevPoly.IndexOfClosestPoint(wallMiddleBottomPoint2);

			// The walk only runs forward through the point list. If the left end's bottom comes
			// after the right end's, nothing is changed.
			if(wallMiddleBottomPoint1Index > wallMiddleBottomPoint2Index)
			{
				return;
			}
			
			// A mutable list is needed because points are inserted during the walk.
			System.Collections.Generic.List<FPoint> discreteElevPoints = new System.Collections.Generic.List<FPoint>(elevPoly.Points);
			LineSeg previousSide = null;

			//change the polygon by adding pack on 
			//****assumes that the polygon has internal corners and does not have any extraneous arc type points***
			for (int pointIndex = wallMiddleBottomPoint1Index + 1; pointIndex <= wallMiddleBottomPoint2Index; pointIndex++)
			{	
				//a horizontal point can be construction line or a sim plate line
				LineSeg currentSide = new LineSeg(discreteElevPoints[pointIndex - 1], discreteElevPoints[pointIndex]);
				// Only horizontal sides are lifted; vertical and sloped sides are handled only at
				// their junctions with horizontal ones.
				if(currentSide.IsHorizontal(tol))
				{
					//adds the first construction line point
					if(previousSide == null || previousSide.IsHorizontal(tol) || previousSide.IsVertical(tol))
					{
						// At the first side, or after a horizontal or vertical side, the start
						// point is moved up in place; an adjoining vertical side simply gets
						// shorter.
						discreteElevPoints[pointIndex - 1] = new FPoint(discreteElevPoints[pointIndex - 1].X, discreteElevPoints[pointIndex - 1].Y + bpPackerThickness);
					}
					else
					{
						// After a sloped side, the corner is kept so the slope keeps its end, and
						// a raised copy is inserted after it. From (0,0),(10,0) with thickness 1.5
						// the list becomes (0,0),(0,1.5),(10,0). Both indices advance so they
						// still refer to the same original points.
						FPoint constructionLinePoint = new FPoint(discreteElevPoints[pointIndex - 1].X, discreteElevPoints[pointIndex - 1].Y + bpPackerThickness);
						discreteElevPoints.Insert(pointIndex, constructionLinePoint); //insert bottom corner of construction line
						pointIndex++;
						wallMiddleBottomPoint2Index ++;
					}
					
					// Wraps to the first point when the current point is last in the list.
					int nextPointIndex = pointIndex + 1 < discreteElevPoints.Count() ? pointIndex + 1 : 0;

					//adds the second construction line point
					LineSeg nextSide = new LineSeg(discreteElevPoints[pointIndex], discreteElevPoints[nextPointIndex]);
					if(!nextSide.IsHorizontal(tol))
					{
						if(nextSide.IsVertical(tol))
						{
							// A vertical next side is shortened by moving the end point up in
							// place.
							discreteElevPoints[pointIndex] = new FPoint(discreteElevPoints[pointIndex].X, discreteElevPoints[pointIndex].Y + bpPackerThickness);
						}
						else
						{
							// Before a sloped next side, a raised copy goes in ahead of the
							// corner, leaving a short vertical drop to the unchanged corner where
							// the slope starts. Continuing the example: (0,1.5),(10,1.5),(10,0).
							FPoint constructionLinePoint = new FPoint(discreteElevPoints[pointIndex].X, discreteElevPoints[pointIndex].Y + bpPackerThickness);
							discreteElevPoints.Insert(pointIndex, constructionLinePoint); //add bottom corner of construction line
							pointIndex++;
							wallMiddleBottomPoint2Index++;
						}
					}
				}
				// The previous side is the segment as it stood before any lift or insertion on
				// this step.
				previousSide = currentSide;
			}
		
			polygon = new PolygonN(discreteElevPoints.ToArray());

			// Restores the caller's winding, since the walk assumed counterclockwise order.
			if (wasClockwise)
			{
				polygon.Reverse();
			}
		}
		#endregion Public Methods

		#region Public Static Methods
		/// <summary>
		/// Static so the check works from the wall alone; the instance property
		/// WallHasBottomPlatePackers delegates here.
		/// </summary>
		public static bool WallHasBottomPlatePackersEnabled(IWoodWall parentWall)
		{
			return !parentWall.Properties.BottomPlateProps.BottomPlatePackersOff;
		}
		#endregion

		#region Private Methods
		private static bool CanMemberHaveBottomPlatePackers(IWoodWallMember member)
		{
			// Null, non-vertical and top plate members are rejected. The rest qualify only if
			// VerticalMemberTouchesPlate(false, ...) is true; the plate it reports is ignored
			// here.
			bool isValid = false;

			if (member != null && member.IsVertical && member.Type != MemberType.TopPlate)
			{
				IWoodWallMember bottomPlateMember = null;
				isValid = member.VerticalMemberTouchesPlate(false, ref bottomPlateMember);
			}

			return isValid;
		}
		
		private EntityCollection GetStuds()
		{
			EntityCollection studs = new EntityCollection();
			List<Tuple<IWoodWallMember, float>> studsWithDistanceFromEdge = new List<Tuple<IWoodWallMember, float>>();

			foreach (IWoodWallMember member in ParentWall.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
			{
				if (CanMemberHaveBottomPlatePackers(member))
				{
					// Every stud's distance is measured from the left end, whatever end the wall
					// starts at.
					float dist = member.GetOffsetFromEnd(WallInputEnd.Left);
					studsWithDistanceFromEdge.Add(new Tuple<IWoodWallMember, float>(member, dist));
				}
			}

			//Order Studs based on distance from the relevant wall start
			if (((IElevationViewCommonWall)parentWall).StartsAtRightEnd)
			{
				// Sorted descending when the wall starts at its right end and ascending otherwise,
				// so the studs run from the wall's start end.
				studsWithDistanceFromEdge = studsWithDistanceFromEdge.OrderByDescending(item => item.Item2).ToList<Tuple<IWoodWallMember, float>>();
			}
			else
			{
				studsWithDistanceFromEdge = studsWithDistanceFromEdge.OrderBy(item => item.Item2).ToList<Tuple<IWoodWallMember, float>>();
			}
			
			foreach (Tuple<IWoodWallMember, float> item in studsWithDistanceFromEdge)
			{
				studs.Add((IEntity)item.Item1);
			}
			
			return studs;
		}

		private void AddBPPackersToMember(IWoodWallMember member)
		{
			if (member != null)
			{
				// Each generated packer becomes a child entity of this component; a null member
				// adds nothing.
				foreach (IBottomPlatePackerMember bottomPlatePacker in GetBPPackersForMember(member))
				{
					this.AddEntity(bottomPlatePacker);
				}
			}
		}

		private List<IBottomPlatePackerMember> GetBPPackersForMember(IWoodWallMember member)
		{
			var bppackers = new List<IBottomPlatePackerMember>();

			// Member should be vertical and touch the bottom plate, and wall should have bp packers
			if( member != null )
			{
				IWoodWallMember bottomPlate = null;
				// Packers are made only when the member touches a plate that is reported and has a
				// horizontal center segment; otherwise the list stays empty.
				if( member.VerticalMemberTouchesPlate(false, ref bottomPlate) && bottomPlate != null &&
					( bottomPlate.CenterSegment.IsHorizontal( Units.ToleranceDistance ) ) )
				{
					var bpProps = ((IWoodWall)this.ParentWall).Properties.BottomPlateProps;
					BottomPlatePackerOrientation orientation;
					int quantity;

					GetOrientationAndQuantity(out orientation, out quantity);

					float newMaterialDepth = this.DepthForOrientation(orientation);
					// Gaps are equal on both faces and between packers: gap = (thickness -
					// quantity * depth) / (quantity + 1). For thickness 5.5, depth 1.5 and
					// quantity 2, the gap is (5.5 - 3) / 3 = 0.833.
					float newOffsetIntoWall = (((ISimpleWall)this.ParentWall).Thickness - (quantity * newMaterialDepth)) / (quantity + 1);
					// Packers are centered on the member's X span.
					float newPosition = 0.5f * (member.SmallestX + member.GreatestX);
					// The vertical bottom plate packer z dim should be the bottom of the bottom plate == top of the very bottom plat
					float topOfNewMaterial = bottomPlate.BottomHeight - this.LooseVeryBottomPlateHeight;

					var newBppacker = BottomPlatePackerFactory.NewMember(
						newPosition, topOfNewMaterial, bpProps.BottomPlatePackerMaterialSelector, orientation, newOffsetIntoWall);
					bppackers.Add(newBppacker);
					if(quantity == 2)
					{
						// The second packer sits one depth plus one gap past the first. In the
						// example, 0.833 + 1.5 + 0.833 = 3.167, leaving a 0.833 gap to the far
						// face.
						newOffsetIntoWall += newMaterialDepth + newOffsetIntoWall;
						newBppacker = BottomPlatePackerFactory.NewMember(
							newPosition, topOfNewMaterial, bpProps.BottomPlatePackerMaterialSelector, orientation, newOffsetIntoWall);
						bppackers.Add(newBppacker);
					}
				
				}
			}

			return bppackers;
		}

		/// <summary>
		/// The first matching threshold wins. With a 1.5 x 3.5 material, depth is 3.5 perpendicular
		/// and 1.5 parallel. A thickness of 3.0 is below 3.5, giving one parallel packer. A
		/// thickness of 5.5 passes the first two tests but is below 7, giving two parallel packers.
		/// A thickness of 7 or more gives two perpendicular packers.
		/// </summary>
		private void GetOrientationAndQuantity(out BottomPlatePackerOrientation orientation, out int quantity)
		{
			if (((ISimpleWall)ParentWall).Thickness < this.DepthForOrientation(BottomPlatePackerOrientation.PerpendicularToWall))
			{ 
				orientation = BottomPlatePackerOrientation.ParallelToWall;
				quantity = 1;
			}  
			else if (((ISimpleWall)ParentWall).Thickness < 2f * this.DepthForOrientation(BottomPlatePackerOrientation.ParallelToWall))
			{ 
				orientation = BottomPlatePackerOrientation.PerpendicularToWall;
				quantity = 1;
			}
			else if (((ISimpleWall)ParentWall).Thickness < 2f * this.DepthForOrientation(BottomPlatePackerOrientation.PerpendicularToWall)) 
			{ 
				orientation = BottomPlatePackerOrientation.ParallelToWall;
				quantity = 2;
			}
			else
			{
				orientation = BottomPlatePackerOrientation.PerpendicularToWall;
				quantity = 2;
			}
		}

		private void AddBPPackersForStuds(EntityCollection studs)
		{
			// Packers are added in the stud order from GetStuds.
			foreach (IWoodWallMember stud in studs)
			{
				AddBPPackersToMember(stud);
			}
		}
		#endregion Private Methods

		#region ModifiedOverrides
		public override void Fabricate()
		{
			// Only removes members and the cache; packers are regenerated separately through
			// CreateBottomPlatePackers.
			this.ClearMembers(true);
			modeledBottomPlatePackers = null;
		}

		#endregion

		#region Internal Methods
		internal void CreateBottomPlatePackers()
		{
			// Nothing is added when the wall has packers switched off.
			if (this.WallHasBottomPlatePackers)
			{
				EntityCollection studs = GetStuds();
				AddBPPackersForStuds(studs);
			}
		}
		#endregion

		#region IComponent Members
		/// <summary>Get the Mask for SwitchGraphics (a Panel wall).</summary>
		/// <param name="viewType">The ViewType requested.</param>
		/// <returns>The Mask for this switch - used for SwitchGraphics.GraphicsMask.</returns>
		public override Mask GetSwitchMask(ViewType viewType)
		{
			// The same mask is returned for every view type.
			return DrawingMaskCache.BottomPlatePackerSwitch;
		}
		#endregion
		
		#region Method - Deserialization Constructor
			/// <summary>Deserialization constructor.</summary>
			private BottomPlatePackerComponent(SerializationInfo info, StreamingContext context)
			{
				// The packer cache is not serialized, so it starts null and is rebuilt on first
				// access.
				SerializeHelper.DataIn( this, info, context );
			}
		#endregion

		#region IEntity Members
		/// <summary>Typename with I18N.</summary>
		public override string EntityName { get { return EntityTypeName; } }

		/// <summary>Typename.</summary>
		public override string EntityTypeName
		{
			get
			{
				// Resolved through the localized string table on every call.
				return Strings.Text(Strings.ID.EID_WoodWall_BPPacker);
			}
		}
		#endregion

		#region IWoodWallComponent Members
		/// <summary>Get the component type.</summary>
		public override WoodWallComponent ComponentTypeName
		{
			get { return WoodWallComponent.BottomPlatePacker; }
		}
		#endregion

		#region IModify Members
		/// <summary>Member modification sort order.</summary>
		public override int SortValue
		{
			get { return 3200; }
		}

		/// <summary>Is this <c>IModify</c> breakable?</summary>
		public override bool CanBeBroken
		{
			get { return true; }
		}

		/// <summary>Is this <c>IModify</c> automatically breakable? It can still be auto-broken if this property is <c>false</c>, it just won't auto-break automatically.</summary>
		public override bool CanBeAutoBroken
		{
			get { return true; }
		}

		public override void Mirror()
		{
			// Store old center X
			float minX, maxX;
			// The wall's X extents give the center line the mirror is taken about.
			this.Extents(out minX, out maxX);

			UserModified = true;	// Irreversible process
				 
			// Mirror across the vertical center of the wall
			FPoint ptOffset = (FPoint)((IElevationViewCommonWall)parentWall).PlanViewTransformer.Move(new PointF((minX + maxX) / 2, 0));
			ApplyManualTransform(ptOffset);
		}

		/// <summary>
		/// Material replacement has no effect on this component.
		/// </summary>
		public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
		{
		}
		#endregion

		#region IEntity Members
		/// <summary>Copy this entity.</summary>
		/// <returns>A copy of this entity.</returns>
		public override IEntity CreateCopy()
		{
			// The copy goes through the base copy constructor; the packer cache is not carried
			// over, so the copy builds its own.
			return new BottomPlatePackerComponent(this);
		}

		#endregion

		#region ICollectNotification Members
		/// <summary>Tell the parent to remove this entity.</summary>
		/// <returns>True if successful.</returns>
		public bool Delete()
		{
			return RemoveFromParentContainer();
		}

		#endregion

		#region IModify Members
		public override bool GeometricTransform(ITransform transform)
		{
			// Only children created in plan view are transformed. IModify children transform
			// themselves, other children are transformed only if they are labels, and the method
			// returns true in every case.
			foreach( IEntity entity in InternalEntities )
			{
				if( entity.ViewTypeCreatedIn == ViewType.Plan )
				{
					IModify subEntity = entity as IModify;
					if( subEntity != null )
					{
						subEntity.GeometricTransform( transform );
					}
					else
					{
						IEntityLabel label = entity as IEntityLabel;
						if( label != null )
						{
							label.Label.GeometricTransform( transform );
						}
					}
				}
			}
			return true;
		}
		#endregion

		#region ISimpleModify Members
		public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
		{
			// Packers are not distributed when walls merge.
			return false;
		}
		#endregion

		#region - IWoodWallComponent Members - Public Properties
		/// <summary>This object's InterferenceDetectionRegions collection.</summary>
		/// <remarks>This refers to regions where interferences will be caused or located, not necessarily where this entity draws itself. Sub Entities caused interferences are detected differently from WoodWallEntity's Regions interferences. By default creates a new member, but is overridden if need be.</remarks>
		/// <value>A Region2DCollection.</value>
		public override Region2DCollection InterferenceDetectionRegions
		{
			get
			{
				// Created empty on first access; nothing in this class adds to it.
				if (interferenceDetectionRegions == null)
				{
					interferenceDetectionRegions = new Region2DCollection();
				}
		
				return interferenceDetectionRegions;
			}
		}

		/// <summary>This object's MaterialRegions collection.</summary>
		/// <remarks><see cref="IWoodWallComponent"/> for more details.</remarks>
		/// <value>A <c>Region2DCollection</c> of the <c>MaterialRegions</c>.</value>
		public override Region2DCollection MaterialRegions
		{
			get
			{
				// Built fresh on every call from the child packer members' regions. Regions and
				// UserModifiedRegions return the same result.
				Region2DCollection regions = new Region2DCollection();
				foreach (IBottomPlatePackerMember bottomPlatePackerMember in this.GetAllEntitiesOfType(typeof(IBottomPlatePackerMember), false))
				{
					regions.Add(bottomPlatePackerMember.Regions);
				}
				
				return regions;
			}
		}
		
		/// <summary>This object's UserModifiedRegion2Ds collection.</summary>
		/// <remarks><see cref="IWoodWallComponent"/> for more details.</remarks>
		/// <value>A <c>Region2DCollection</c> of the <c>UserModifiedRegions</c>.</value>
		public override Region2DCollection UserModifiedRegions
		{
			get { return MaterialRegions; }
		}
		
		/// <summary>The <c>Region2DCollection</c> for this object, equal to its <c>MaterialRegions</c>.</summary>
		/// <value>A <c>Region2DCollection</c> containing all of this object's drawable <c>Region2D</c>s.</value>
		public override Region2DCollection Regions
		{
			get
			{
				return this.MaterialRegions;
			}
		}
		#endregion - Public Properties
	}
}
