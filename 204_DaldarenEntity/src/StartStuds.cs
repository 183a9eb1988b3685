using System;
using System.Runtime.Serialization;

using Daldaren.Member;
using Daldaren.Materials;
using Daldaren.Faces;
using Daldaren.FramingModelBaseCommon;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Defaults;
using Daldaren.BuildingCode;
using Daldaren.Phase;
using Daldaren.LocalizedStrings;
using Daldaren.Framing;
using Daldaren.Woodwall.Utilities;
using Daldaren.Commonwall.Utilities;
using Daldaren.Utilities.Geometry;
using Daldaren.Entity;

using WoodWallUtilities = Daldaren.Woodwall.Utilities.WoodWallUtilities;
namespace Daldaren.Entity
{
	/// <summary>
	/// 800, "Start stud"
	/// </summary>
	/// <remarks>
	/// This entity Type was derived from IAssemblyEntityType interface 
	/// because it owns its children and aggregate their connectionpoints 
	/// from the component entities.  The whole assembly will act as if it 
	/// is one entitytype not following a format of a composite
	/// </remarks>
	[Serializable ]
	public class StartStuds : OuterStudAssembly
	{
		
		#region Constructors

		public StartStuds ()
		{
		}

		public StartStuds(OuterStudProperties osp )
			:base( osp )
		{}

		protected StartStuds(StartStuds studsToCopy) : base(studsToCopy) {}

		#endregion

		#region Public_Properties

		public override WoodWallComponent ComponentTypeName
		{
			get { return WoodWallComponent.StartStud; }
		}

		public override  int SortValue
		{
			get{ return 800; }
		}

		#endregion


		#region public methods

		///<summary>
		///Extends the studs along the XAxix 
		///</summary>
		public override void UpdateForWallStartChange( float extendLength )
		{
			// A change at the wall start moves the whole assembly by extendLength.
			Shift( extendLength ); 
		}

		public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial) 
		{
			base.ReplaceMaterial(memberType, replacementMaterial);
		}

		/// <summary>
		/// Creates a copy of the member and returns an IEntity reference to the new member so that
		/// clients will be able to add it to entity containers.
		/// </summary>
		public override IEntity CreateCopy()
		{
			return new StartStuds(this);
		}
		#endregion

		#region Protected and Private

		#region Protected_Methods

		///<summary>
		///In newer wall building the studs may be sorted in order by component 
		///type and the start stud component position comes first so no left - right adjustment 
		///is necessary.
		///</summary>
		///<note >
		///<remarks name="FA147506">
		///<para type="revise">
		///Stud positions were backwards for start and end studs.
		///Start stud was being pushed inward.  Stud created at the 
		///position passed in and then fill preceding stud positions.
		/// 
		/// References to tall left and right variables changed to use 
		/// only leftTall or right because right and tall were always set to 
		/// equal each other. 
		/// </para>
		///</remarks>
		///<remarks name="FA147532">
		///<para type="revise">
		///StartStud moved additional studs positionin for studs right of it.
		///It now pulls back only the required studs that will place to
		///the left of it.
		///</para>
		///</remarks>
		///</note>
		///
		protected override void GetFabricationPosition(out float position, out Region2D region)
		{
			// Only the first free region is used. The position is moved inward by the butting
			// setback, and the region is changed by the negated setback so it matches the moved
			// position.
			region = AvailableRegions.GetItem( 0 );
			position = (float)region.XStart;
			float sideAdjustment = parentWall.Properties.StartButtingJunctionSetback;
			position += sideAdjustment;
			region.Extend( -sideAdjustment, false, Region2D.TrimType.Start);

		}
		
		/// <summary>
		/// Gets the end in the wall that stud assembly belongs to.
		/// </summary>
		/// <value>WallLine</value>
		public override WallInputEnd WallEnd
		{
			get { return WallInputEnd.Start; }
		}
		
		protected override JunctionType CornerJunctionType
		{
			get { return JunctionType.StartCorner; }
		}

		protected override void CreateCornerPostAssembly(Region2D region, WallPrimarySide wallSide, LineSeg wallSeg, Guid facilityId) 
		{
			PlanViewTransformer trans = ((IElevationViewCommonWall)parentWall).PlanViewTransformer;

			// The fabricated faces are taken back into local wall coordinates, where X runs along
			// the wall, so their start points can be compared directly.
			LineSeg localLeftFab = trans.Reverse(parentWall.LeftFabricatedSegment);
			LineSeg localRightFab = trans.Reverse(parentWall.RightFabricatedSegment);
			// The post spans from below the nearer fabricated start to cornerPostLongSide past it.
			// For example, with wallMinXValue 0, cornerPostShortSide plus threeSixteenths
			// totalling 4 and cornerPostLongSide 6, position is -4 and end is 6.
			float wallMinXValue = Math.Min(localLeftFab[0].X, localRightFab[0].X);
			float position = (float)(wallMinXValue - cornerPostShortSide-threeSixteenths); 
			float end = wallMinXValue + cornerPostLongSide;
			
			// With those numbers this gives |6 - (-4)| * 0.5 + (-4) = 1, the midpoint of the post.
			float centerPosition = (Math.Abs(end - position)* 0.5f)+ position;

			// A vertical line x = centerPosition, used as the member's centerline.
			LineEq jackStudCenter = new LineEq( 1, 0, -centerPosition);
			NonDesignMaterialSelection materialSelector = NonDesignMaterialSelection.NewInstance(Props.CornerPostMaterialSelection(facilityId));
			// The post counts as primary-side when the requested side and BuildOnPrimary agree:
			// both primary, or both not.
			bool memberIsOnPrimarySide = 
				parentWall.PrimarySide == wallSide && BuildOnPrimary ||
				parentWall.PrimarySide != wallSide && BuildOnPrimary == false;
			
			WallMemberProperties cornerPostProps = WallMemberProperties.NewInstance(
				materialSelector, MemberType.HeaderCornerPostMember, MemberReduction.None, memberIsOnPrimarySide,
				OrientationModification.NoChange, WallMemberProductionStyle.Default);

			// The wall segment's vertical plane is the only back the corner post connects to.
			FPoint p0 = (FPoint)trans.Reverse(wallSeg[0]);
			FPoint p1 = (FPoint)trans.Reverse(wallSeg[1]);
			Plane3D baseBack = new LineSeg(p0, p1).VerticalPlane();

			Plane3DArray connectBacks = new Plane3DArray();
			LineEqArray btmSegArr = new LineEqArray();
			LineEqArray topSegArr = new LineEqArray();
			connectBacks.Add(baseBack);
			btmSegArr.Add(new LineEq(region.BtmSeg));
			topSegArr.Add(new LineEq(region.TopSeg));

			IWoodWallMember mem = WoodWallMemberFactory.NewIMemberInstance(this, jackStudCenter, btmSegArr, topSegArr, 
				connectBacks, new Plane3DArray(), cornerPostProps);

			if (mem != null)
			{
				float member= (float)((WoodWallMember)mem).EstimatedLength;
				
				AddEntity(mem);
				// The claimed span starts at the region's own start, not at position, so the part
				// before the wall minimum is also taken.
				AddRegion(region.XStart, end, region);
			}
			
			// With a mitered-around end, one studWidth-wide outer stud goes directly after the
			// post. Its region is claimed only when the stud is created.
			if ( Props.MiteredEnd == OuterStudProperties.MiteredEndStud.Around )
			{
				position = end;
				end += studWidth;
				
				if( CreateOuterStudMember( region, position, end, false ) )
				{
					AddRegion( position, end, region );
				}
			}
		}

		/// <summary>
		/// StartStud&lt;JunctionType.StartCorner&gt; will create the start corner filler assembly. It is a three-ply
		/// angled plane assembly. Two telescoping studs and a direct frame filler stud. The studs will be
		/// sit directly in line with the start cord.
		/// </summary>
		///<note >
		///<remarks name="FA147764">
		///<para type="add">
		///This assembly was added to present a clean start corner when steped start 
		///edge is used in openings.
		///</para>
		///</remarks>
		///</note>
		///
		protected override void Create45DegreeFillerAssembly(Region2D region, bool rotated, bool addMember)
		{
			PlanViewTransformer transform = ((IElevationViewCommonWall)parentWall).PlanViewTransformer;
			LineSeg touchPoint = transform.Reverse(parentWall.StartFabricatedSegment);
			// When both ends share the same Y, the start face runs parallel to the wall axis and
			// leaves no angled gap, so no filler is built.
			if( touchPoint[0].Y == touchPoint[1].Y )
			{
				return;
			}
			FPoint wallStart = (FPoint)transform.Reverse(parentWall.LeftSegment[0]);
			// The wall side is Secondary when the right face starts left of the left face in local
			// X.
			WallPrimarySide wallSide = ((FPoint)transform.Reverse(parentWall.RightSegment[0])).X < wallStart.X ?
				WallPrimarySide.Secondary : WallPrimarySide.Primary;

			Create45DegreeFillerAssembly( touchPoint, wallSide, region, rotated, addMember );
		}

		protected override void CreateAngledStudAssembly(Region2D region)
		{
			PlanViewTransformer transform = ((IElevationViewCommonWall)parentWall).PlanViewTransformer;

			LineSeg touchPoint = transform.Reverse(parentWall.StartFabricatedSegment);
			if( touchPoint[0].Y == touchPoint[1].Y )
			{
				return;
			}
			WallPrimarySide side = parentWall.PrimarySide;
			// The horizontal lines Y = farPoint and Y = topline bound the angled stud. Which
			// endpoint supplies each depends on the primary side.
			float farPoint = side == WallPrimarySide.Secondary ? touchPoint[0].Y : touchPoint[1].Y;
			LineEq outSidebtmSeg = new LineEq( 0, -1, farPoint );
			float topline = side == WallPrimarySide.Secondary ? touchPoint[1].Y : touchPoint[0].Y;
			LineEq outSidetopSeg = new LineEq( 0, -1, topline );
			

			// The angle line is always built from the lower endpoint to the higher, so its
			// direction does not depend on input order.
			if(touchPoint[0].Y > touchPoint[1].Y ) touchPoint.SwapEnds();
			LineEq angleline = new LineEq(touchPoint);
			NonDesignMaterialSelection materialSelector = NonDesignMaterialSelection.NewInstance(Props.AngledStudMaterialSelector);
			float width = CommonWallUtilities.GetMaterialWidth(materialSelector.SelectedInstanceMaterial);
			// The stud's cross-section lies between the angle line and a parallel line one
			// material width away, cut by the two horizontal lines.
			LineEq centerline = angleline.ParallelVectorDis(width);
			PolygonN poly = new PolygonN(angleline.Intersect(outSidebtmSeg),
				angleline.Intersect(outSidetopSeg),centerline.Intersect(outSidetopSeg),
				new FPoint[]{centerline.Intersect(outSidebtmSeg)});
			
			float planeMax = float.MaxValue;
			float planemin = float.MinValue;
			// Each corner is projected onto the direction (-B, A) of the angle line. planeMax ends
			// as the smallest projection and planemin as the largest.
			for(int i = 0; i < poly.NumPoints; i++) 
			{
				FPoint tempPoint = poly[i];
				float dist = -angleline.B * tempPoint.X + angleline.A * tempPoint.Y;
				if(dist < planeMax) planeMax = dist;
				if(dist > planemin ) planemin = dist;
			}
			float depth = CommonWallUtilities.GetMaterialDepth(materialSelector.SelectedInstanceMaterial);
			// When the section is longer along the angle line than the material depth, it is
			// clipped to depth from the end picked by the farPoint and topline comparison.
			if(planemin - planeMax >depth)
			{
				LineEq depthlineEq;
				if(farPoint * angleline.A < topline * angleline.A)
				{
					depthlineEq = new LineEq(angleline.B,-angleline.A,planeMax + depth);
				}
				else
				{
					depthlineEq = new LineEq(-angleline.B, angleline.A, -( planemin - depth));
				}
				poly = poly.ClipTo(depthlineEq);
			}
			float rightlocation = poly.Right();
			float leftlocation = poly.Left();
			// The member is centred in X on the clipped polygon, and its size is the polygon's
			// bounding height and width.
			LineEq middle = new LineEq(1, 0, -0.5f * (leftlocation + rightlocation));
			WallMemberProperties mprops = WallMemberProperties.NewInstance(materialSelector,
				MemberType.EndFillerStud, MemberReduction.None, true, 0.0f, OrientationModification.NoChange,
				poly.Top() - poly.Bottom(), rightlocation - leftlocation, WallMemberProductionStyle.Default);
			
			//create the member; 
			IWoodWallMember studMember = WoodWallMemberFactory.NewIMemberInstance(this, middle, 
				new LineEq(region.BtmSeg), new LineEq(region.TopSeg), poly, mprops);
			
			//all is well so continue
			if(studMember != null)
			{
				AddEntity(studMember);
				AddRegion(leftlocation, rightlocation, region);
			}
		}

		protected override void CreateRippedStudAssembly(Region2D region)
		{
			PlanViewTransformer transform = ((IElevationViewCommonWall)parentWall).PlanViewTransformer;

			LineSeg touchPoint = transform.Reverse(parentWall.StartFabricatedSegment);
			// A start face parallel to the wall axis needs no ripped filler.
			if( touchPoint[0].Y == touchPoint[1].Y )
			{
				return;
			}
			WallPrimarySide wallSide;
			FPoint wallStart = (FPoint)transform.Reverse(parentWall.LeftSegment[0]);
			if(((FPoint)transform.Reverse(parentWall.RightSegment[0])).X < wallStart.X)
			{
				wallSide = WallPrimarySide.Secondary;
			}
			else
				wallSide = WallPrimarySide.Primary;

			bool isPrimary = parentWall.PrimarySide == wallSide;
			

			// The point at yIndice fixes the Y edge and the point at xIndice fixes the right X
			// edge. The two are always different endpoints.
			int yIndice = wallSide == WallPrimarySide.Primary ? 1 : 0;
			int xIndice = 1 - yIndice;
			NonDesignMaterialSelection materialSelector = NonDesignMaterialSelection.NewInstance(Props.RippedStudMaterialSelector);
			// The rip is capped at the face's horizontal run and at the wall thickness. For
			// example, material width 3.5 over a run of 2 gives xDim 2.
			float xDim = Math.Min(CommonWallUtilities.GetMaterialWidth(materialSelector.SelectedInstanceMaterial), touchPoint[xIndice].X - touchPoint[yIndice].X);
			float yDim = Math.Min(CommonWallUtilities.GetMaterialDepth(materialSelector.SelectedInstanceMaterial), parentWall.Thickness );
			float xEnd = touchPoint[xIndice].X;
			float xStart = xEnd - xDim;
			float yStart, yEnd;
			LineEq locaLine;
			// The rectangle grows down from the higher endpoint or up from the lower one, and the
			// clipping line follows the same endpoint order.
			if(touchPoint[yIndice].Y > touchPoint[xIndice].Y)
			{
				yEnd = touchPoint[yIndice].Y;
				yStart = yEnd - yDim;
				locaLine = new LineEq(touchPoint[xIndice], touchPoint[yIndice]);
			}
			else
			{
				yStart = touchPoint[yIndice].Y;
				yEnd = yStart + yDim;
				locaLine = new LineEq(touchPoint[yIndice], touchPoint[xIndice]);
			}
			PolygonN poly = new PolygonN(new FPoint(xStart, yStart), new FPoint(xStart,yEnd),new FPoint(xEnd,yEnd),
				new FPoint[]{new FPoint(xEnd,yStart)}).ClipTo(locaLine);
			// When clipping leaves nothing, no stud or region is added.
			if(poly == null) return;
			LineEq middle = new LineEq(1, 0, -0.5f * (xStart + xEnd));
			WallMemberProperties mprops = WallMemberProperties.NewInstance(materialSelector,
				MemberType.DirectEndFillerStud, MemberReduction.None, isPrimary, 0.0f, OrientationModification.NoChange,
				yDim, xDim, WallMemberProductionStyle.Default);
			
			//create the member; 
			IWoodWallMember studMember = WoodWallMemberFactory.NewIMemberInstance(this, middle, 
				new LineEq(region.BtmSeg), new LineEq(region.TopSeg), poly, mprops);

			//all is well so continue
			if(studMember != null)
			{
				AddEntity(studMember);
				AddRegion(xStart, xEnd, region);
			}
		}

		///<summary>
		///Creates the End stud assembly, which by design is either one or two member in width. When the width is one, the
		///end stud will flush to the wall end.
		///<note >
		/// <remarks name="FA147506">
		/// <para type="revise">
		/// Changed positioning of additional studAssembly studs.
		/// Right face shoud be set equal to position, because that 
		/// will start at the end seg location.  This will make sure
		/// to fill the region based on the full wall length.
		/// 
		/// Otherwise position didn't account for the stud width placed
		/// and left face being moved backwards because jack studs were 
		/// injected along with the end stud.
		/// </para>
		/// </remarks>
		///</note>
		///</summary>
		///
		protected override void CreateEndStudAssembly(Region2D region, float position, int ply)
		{
			// The block runs only when all ply studs fit before the region's end.
			if(position + ply * studWidth <= (float)region.XEnd)
			{
				StudAssembly assembly = new StudAssembly();

				position += ((WoodWall)parentWall).PadOffsetAtEnd(WallInputEnd.Start);

				assembly.RightFace = position;
				
			
				// Studs are laid left to right, each starting at the previous right face. For
				// example, position 10, studWidth 1.5 and ply 2 give 10–11.5 and 11.5–13. Faces
				// advance even when a stud fails, so later plies keep their places.
				for(int i = 1; i <= ply; i++)
				{
					assembly.LeftFace = assembly.RightFace;
					assembly.RightFace = assembly.LeftFace + studWidth;

					if( CreateOuterStudMember( region, assembly.LeftFace, assembly.RightFace, false ) )
						AddRegion( assembly.LeftFace, assembly.RightFace, region );
				}
			}
		}

		
		///<summary>
		///Creates the the 2 D outer studs to compile the assembly or the one outer stud, which holds. 
		///the shared stud so that the framing plan displays it on the plan.
		///</summary>
		///
		///<param name="holdsSharedStud">Boolean flag determining response type</param>
		///<param name="region">the current region</param>
		///<param name="position">Float : xposition</param>
		///
		protected override void CreateSharedStud(bool holdsSharedStud, Region2D region, float position)
		{
			if( holdsSharedStud )
			{
				// The shared stud is centred on position, half a studWidth each side. It is kept
				// only when its right face stays within the region.
				float outerbaseline = (float) (position - ( 0.5 * studWidth ));
				float outerTopLine = (float) (position + ( 0.5 * studWidth ));
				if( outerTopLine <= region.XEnd && 
					CreateOuterStudMember( region, outerbaseline, outerTopLine, true ) )
				{
					_regions.Add( new Region2D(
						outerbaseline, region.BtmStartPt.Y,region.TopStartPt.Y, 
						outerTopLine, region.GetBtmPointAtX(outerTopLine).Y , region.GetTopPointAtX( outerTopLine ).Y ) 
						);
				}
			}
			else
			{
				float moreRemaiingRegionStart = position + 0.5f * studWidth;
				bool clearTopAndBottom = true;
				// Passing true clears the top and bottom members along with the rest.
				ClearMembers( clearTopAndBottom );
				_regions.Add( new Region2D( 
					position, region.BtmStartPt.Y,region.TopStartPt.Y, 
					moreRemaiingRegionStart, region.GetBtmPointAtX( moreRemaiingRegionStart).Y, region.GetTopPointAtX( moreRemaiingRegionStart ).Y ) );
			}
		}

		#endregion

		/// <summary>
		/// Deserialization constructor. All state is restored by the base class.
		/// </summary>
		private StartStuds(SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{		
		}

		/// <summary>
		/// public property for the enum UseEntityMask
		/// </summary>
		/// <returns>enum UseEntityMask</returns>
		public override Mask UseEntityMask
		{
			get { return Types.MaskDetail(FamilyType.WoodWall, WoodWallLineID.WoodWallMemberPlan) ; }
		}

		public override LineSeg RefSegForPlanCheckerHighlight
		{
			get
			{
				// With no parent wall, an empty segment is returned rather than null.
				if (ParentWall != null)
				{
					return this.ParentWall.RefSegment;
				}
				return new LineSeg();
			}
		}

		
		public override string EntityTypeName
		{
			get { return Strings.Text( Strings.ID.StartStudEntityType); }
		}
	
		#endregion
	}
}
