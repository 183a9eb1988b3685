using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Materials.Common;
using Daldaren;
using Daldaren.Commonwall.Utilities;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Materials;
using Daldaren.Woodwall.Utilities;
using EntityWoodWall.Interfaces;
using EntityWoodWall.Enums;
using LormeNix.Settings;

namespace Daldaren.Entity
{
	using MemberClassifications = Daldaren.Shared.MemberClassifications;
	using DisplayProperties = Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// BeamPocket - component created to define a standlone wall pocket, or part of a portal
	/// </summary>
	[Serializable]
	public class BeamPocket : WoodWallComponentEntity, IShiftInWall, IBelongInWall,  IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge, ITriggerCriticalStudUpdates , IWallPlanCheckerEntity, IPlanCheckerEntity, IOptionModify
	{
		#region PocketRegion2D class
        [Serializable]
		public class PocketRegion2D : Region2D
		{
			#region PROPERTIES

			#region PREDEFINED SIDE LINES

			/// <summary>
			/// On a wall that starts at the right end, the region's end point is the left side.
			/// Each margin widens the pocket outward. Example: a right-start wall with TopEndPt.X
			/// 20 and MarginLeft 1 gives XLeft 21.
			/// </summary>
			public float XLeft { get { return this.wall.StartsAtRightEnd ? this.TopEndPt.X + MarginLeft : this.TopStartPt.X - MarginLeft; } }
			public float XRight { get { return this.wall.StartsAtRightEnd ? this.TopStartPt.X - MarginRight : this.TopEndPt.X + MarginRight; } }
			public FPoint TopLeftPt { get { return new FPoint( XLeft, this.wall.StartsAtRightEnd ? this.TopEndPt.Y : this.TopStartPt.Y ); } }
			public FPoint TopRightPt { get { return new FPoint( XRight, this.wall.StartsAtRightEnd ? this.TopStartPt.Y : this.TopEndPt.Y ); } }
			public FPoint BtmLeftPt { get { return new FPoint( XLeft, this.wall.StartsAtRightEnd ? this.BtmEndPt.Y : this.BtmStartPt.Y ); } }
			public FPoint BtmRightPt { get { return new FPoint( XRight, this.wall.StartsAtRightEnd ? this.BtmStartPt.Y : this.BtmEndPt.Y ); } }
			public LineSeg PocketLeftSeg { get { return new LineSeg( TopLeftPt, BtmLeftPt, Units.ToleranceDistance ); } }
			public LineSeg PocketRightSeg { get { return new LineSeg( TopRightPt, BtmRightPt, Units.ToleranceDistance ); } }

			#endregion PREDEFINED SIDE LINES

			public IWoodWall Wall { get { return this.wall; } }

			public float MarginLeft { get { return this.marginLeft; } set { this.marginLeft = value; } }
			public float MarginRight { get { return this.marginRight; } set { this.marginRight = value; } }

            #region INSTANCE VARIABLES

            private IWoodWall wall;
			private float marginLeft, marginRight;

			#endregion INSTANCE VARIABLES

			#endregion PROPERTIES

			#region CONSTRUCTORS

			protected PocketRegion2D( IWoodWall wall ) { this.wall = wall; }
			public PocketRegion2D( IWoodWall wall, Polygon4 poly1 ) : base( poly1 ) { this.wall = wall; }
			public PocketRegion2D( IWoodWall wall, float x1, float z1btm, float z1top, float x2, float z2btm, float z2top )
                                                : base( x1, z1btm, z1top, x2, z2btm, z2top ) { this.wall = wall; }
			public PocketRegion2D( BeamPocket.PocketRegion2D reg ) : base( reg ) { this.wall = reg.wall; }
			public PocketRegion2D( IWoodWall wall, Region2D reg ) : base( reg ) { this.wall = wall; }
			protected PocketRegion2D( SerializationInfo info, StreamingContext context ) : base( info, context ) { }

			#endregion CONSTRUCTORS

			#region MAIN METHODS

			/// <summary>
			/// On a wall whose left end is Right, X is mirrored about XLeft. Example: XStart 10,
			/// XLeft 50, regionX 14 gives 46.
			/// </summary>
			public float ComputeWallX( float regionX ) { float x = regionX; if ( this.wall.LeftEnd == WallInputEnd.Right ) x = this.XLeft - ( regionX - base.XStart ); return x; }

			public FPoint GetWallBtmPointAtX( float x ) { if ( this.wall.LeftEnd == WallInputEnd.Right ) x = this.XLeft - ( x - base.XStart ); return GetBtmPointAtX( x ); }
			public FPoint GetWallTopPointAtX( float x ) { if ( this.wall.LeftEnd == WallInputEnd.Right ) x = this.XLeft - ( x - base.XStart ); return GetTopPointAtX( x );	}

			#endregion MAIN METHODS
		}
		#endregion PocketRegion2D class

		#region INSTANCE VARIABLES
	
		private Region2D beamRegion;
		private BeamPocketTemplate template;

		[NonSerialized]
		private IMorphComponentsToCrippleComponents interferingOpening;

		// used to determine whether to rebuild the beam pocket's properties during autorebuild due to connection changes
		// if the user has edited this beam's properties in any way by clicking Edit->Properties or the Editing Panel,
		// then this is true; otherwise we want the properties to change with the connection
		public bool UserEditedProperties { get { return IsManuallyInputPocket || userEditedProperties; } private set { this.userEditedProperties = value; } }
		private bool userEditedProperties = false;

		private Region2DCollection actualPocketRegions = null;

		[NonSerialized]
		private Region2DCollection unavailableRegions;

		#region FOR ERROR HANDLING
		
		[NonSerialized]
		private string toleranceError = null;
		
		#endregion FOR ERROR HANDLING
		
		#endregion INSTANCE VARIABLES
		
		#region PROPERTIES
		
		public Region2D BeamRegion { get { return this.beamRegion; } }
		/// <summary>
		/// A new object is built on every call, so margins set on it are not stored.
		/// </summary>
		public PocketRegion2D BeamPocketRegion { get { return new PocketRegion2D( this.parentWall, this.beamRegion ) { MarginLeft = this.Properties.MarginLeft, MarginRight = this.Properties.MarginRight }; } }
		
		public bool IsLoadBearing { get { return parentWall != null && parentWall.IsLoadBearing; } }
	
		/// <summary>
		/// Never returns null. A missing template is created and kept.
		/// </summary>
		public BeamPocketTemplate Properties
		{
			get
			{
				BeamPocketTemplate ret = null;

				if (this.template != null)
				{
					ret = this.template;
				}
				else
				{
					this.template = new BeamPocketTemplate(); 
					ret = this.template; 
				}

				return ret;
			}
			set { this.template = value; }
		}
	
		public IMorphComponentsToCrippleComponents InterferingOpening { get { return this.interferingOpening; } set { this.interferingOpening = value; } }

		// no connections means the user just drew it right onto the wall
		public bool IsManuallyInputPocket { get { return this.ConnectionObjects.Count == 0; } }

		// load bearing walls do not use a bottom margin
		private float MarginBottom
		{
			get
			{
				float ret = 0f;
				if (!this.IsLoadBearing)
					ret = this.Properties.MarginBottom;
				return ret;
			}
		}

        private string _changedInOption;
        private OptionChangeType _changeTypeInOption;

        public Point3D[] MemberPoints { get { return memberPoints; } set { this.memberPoints = value; } }
        private Point3D[] memberPoints;
		#endregion PROPERTIES
	
		#region CONSTRUCTORS
		
		public BeamPocket()
            : base()
		{
            this.InitializeDefaultMemberPoints();
		}

        public BeamPocket( Region2DCollection regions, ConnectionObjectList beamPocketConnection, Region2D beamReg, BeamPocketTemplate props )
            : base(regions)
		{
			if ( beamPocketConnection != null ) ConnectionObjects.AddRange( beamPocketConnection );
			beamRegion = beamReg;
			this.Properties = new BeamPocketTemplate( props );
		    this.InitializeDefaultMemberPoints();
		}
	    	
        /// <summary>
        /// All eight corners start at the origin, so GetTopHeightOfMember returns 0 until Create
        /// runs.
        /// </summary>
        private void InitializeDefaultMemberPoints()
        {
            memberPoints = new Point3D[8];
            Point3D point3D = new Point3D();
            for (int i = 0; i < 8; i++)
                memberPoints[i] = point3D;
        }

		protected BeamPocket( BeamPocket beamPocketToCopy ) : base( beamPocketToCopy )
		{
			this.beamRegion = new Region2D( beamPocketToCopy.beamRegion );
			this.template = new BeamPocketTemplate( beamPocketToCopy.template );

			if ( beamPocketToCopy.ActualPocketRegions != null )
			{
				this.actualPocketRegions = new Region2DCollection( beamPocketToCopy.ActualPocketRegions );
			}

            if (beamPocketToCopy.memberPoints == null)
            {
                this.InitializeDefaultMemberPoints();
            }
            else
            {
                memberPoints = new Point3D[beamPocketToCopy.memberPoints.Length];
                for (int i = 0; i < beamPocketToCopy.memberPoints.Length; i++)
                    this.memberPoints[i] = beamPocketToCopy.memberPoints[i];
            }
        }

		#endregion CONSTRUCTORS
		
		#region MAIN METHODS

		/// <summary>
		/// Two regions match when their width, bottom, top and centre agree within the tolerance.
		/// Matching width and centre also pins both ends.
		/// </summary>
		public bool RegionEquals(Region2D pocketRegion)
		{
			float tol = Units.ToleranceDistance;

			bool widthEquals = pocketRegion.Width.IsEqual( beamRegion.Width, tol );
			bool btmEquals = pocketRegion.YBtm.IsEqual( beamRegion.YBtm, tol );
			bool topEquals = pocketRegion.YTop.IsEqual( beamRegion.YTop, tol );
			bool centerEquals = pocketRegion.CenterX.IsEqual( beamRegion.CenterX, tol );

			return (widthEquals && btmEquals && topEquals && centerEquals);
		}

		/// <summary>
		/// False if there are no connections, or if any supported entity is null or not linear.
		/// </summary>
		public bool BeamSpansEntireWoodWall()
		{
			if (this.ParentWall == null) return false;
			if (!(this.ParentWall is IWoodWall)) return false;

			foreach (IStructural structElement in this.SupportedEntities)
			{
				if (structElement == null) return false;
				if (!(structElement is ILinearStructural)) return false;
			}

			if (this.ConnectionObjects.Count < 1) return false;

			foreach (ConnectionObject connObj in this.ConnectionObjects)
			{
				if (InterferenceController.ConnectionSpansWall(connObj.Intersection(), this.ParentWall as ICommonWallStructural))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Plates are trimmed only when the pocket is not both the start and the end component, and
		/// it is not flush under a header. Top plates are trimmed first, then bottom plates.
		/// </summary>
		public void TrimAndBreakPlates()
		{
			float regionLeft, regionright;
			this.Extents( out regionLeft, out regionright );

			bool underHeader = this.InterferingOpening == null || this.BeamRegion.YTop >= this.InterferingOpening.GetHeaderTop( regionLeft, regionright );

			// if the beam pocket is flush underneath a header, there is no reason to trim/break plates
			bool shouldTrimAndBreakPlate = underHeader && (!this.StartComponent || !this.EndComponent);

			if ( shouldTrimAndBreakPlate )
			{
				float left, leftAngle, right, rightAngle;
				EntityWoodWall.Enums.PlateEditType editType;

				WoodWall wall = this.Parent as WoodWall;

				if (wall != null)
				{
					// above
					this.TrimPlateFramingAbove( out editType, out left, out leftAngle, out right, out rightAngle );
					wall.TrimPlates( editType, left, leftAngle, right, rightAngle, true );
					
					// below
					this.TrimPlateFramingBelow( out editType, out left, out leftAngle, out right, out rightAngle );
					wall.TrimPlates( editType, left, leftAngle, right, rightAngle, false );
                }
			}
		}

        /// <summary>
        /// Each margin becomes the distance from the pocket to the nearest stud on that side. With
        /// no stud, the wall start (0) or the wall length is used. On a right-start wall, the sides
        /// swap.
        /// </summary>
        public void AdjustLeftRightMargins()
        {
            float startMost, endMost;

            WoodWall wall = this.Parent as WoodWall;

            if (wall != null)
            {
                if (!wall.GetNearestStartStudLocation(this.BeamRegion.XStart + Units.ToleranceDistance, this, out startMost))
                    startMost = 0;

                float wallLength = wall.Length;

                if (!wall.GetNearestEndStudLocation(this.BeamRegion.XEnd - Units.ToleranceDistance, this, out endMost))
                    endMost = wallLength;

                if (wall.LeftEnd == WallInputEnd.Left)
                {
                    Properties.MarginLeft = this.BeamRegion.XStart - startMost;
                    Properties.MarginRight = endMost - this.BeamRegion.XEnd;
                }
                else
                {
                    Properties.MarginLeft = endMost - this.BeamRegion.XEnd;
                    Properties.MarginRight = this.BeamRegion.XStart - startMost;
                }
            }
        }

		/// <summary>
		/// Returns PlateEditType.None, with all outputs zero, when no top plate edit is needed.
		/// TrimStart or TrimEnd keeps a single cut point in left or right. Split uses both.
		/// </summary>
		public void TrimPlateFramingAbove(out EntityWoodWall.Enums.PlateEditType editType, out float left, out float leftAngle, out float right, out float rightAngle)
		{
			editType = EntityWoodWall.Enums.PlateEditType.None;
			left = right = leftAngle = rightAngle = 0;

			BeamPocketTemplate bpProps = this.Properties;

			Plates topPlates = this.parentWall.GetPlateComponent(true) as Plates;

			if ( this.actualPocketRegions != null && this.actualPocketRegions.Intersects(topPlates.Regions) )
			{
				// only trim plates if there are Igap regions that are available in the wall
				if (this.AvailableRegions.Count <= 0)
					return;

				// only trim plates if the user wants to trim top plates to beam pocket
				if (!this.Properties.TrimTopPlatesToBeamPocket)
					return;

				float actualPktLeft = this.actualPocketRegions.StartMostX;
				float actualPktRight = this.actualPocketRegions.EndMostX;

				float tempPktLeft = this.actualPocketRegions.StartMostX;
				float tempPktRight = this.actualPocketRegions.EndMostX;

				// when a top plate is interrupted by a LeftEndTTop or RightEndTTop,
				// checking whether or not to trim the plate to the min plate length should only check against
				// the available interval that is NOT interrupted by a LeftEndTTop or RightEndTTop.
				// if the left component of the beam pocket equals true, this is a LeftEndTTop condition.
				// if the right component of the beam pocket equals true, this is a RightEndTTop condition.
				bool startsAtRightEnd = !((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd;
				bool isLeftComponent = startsAtRightEnd ? LeftComponent : RightComponent;
				bool isRightComponent = startsAtRightEnd ? RightComponent : LeftComponent;

				// extend left end king stud through plate should be false here if RightEndTTop
				bool extendLeftEndKingStudThroughPlates = startsAtRightEnd ? bpProps.ExtendLeftEndKingStudThroughPlates : bpProps.ExtendRightEndKingStudThroughPlates;
				// extend right end king stud through plate should be false here if LeftEndTTop
				bool extendRightEndKingStudThroughPlates = startsAtRightEnd ? bpProps.ExtendRightEndKingStudThroughPlates : bpProps.ExtendLeftEndKingStudThroughPlates;

				// Only one side's king stud may extend through the plates. A start or end pocket
				// keeps the flag on its own side.
				if ( isLeftComponent )
					extendRightEndKingStudThroughPlates = false;
				else
					extendLeftEndKingStudThroughPlates = false;

				if ( isLeftComponent || isRightComponent )
				{
					// For a pocket at a wall end, only the available span toward that end is
					// tested against the minimum plate length.
					Region2DCollection tempAvailableBounds = isLeftComponent ? new Region2DCollection( AvailableRegions.GetEverythingTowardsStart( actualPocketRegions.StartMostX ) ) : new Region2DCollection( AvailableRegions.GetEverythingTowardsEnd( actualPocketRegions.EndMostX ) );
				
					tempPktLeft = tempAvailableBounds.StartMostX;
					tempPktRight = tempAvailableBounds.EndMostX;
				}
				float tempAvailableLeft = Math.Min( tempPktLeft, tempPktRight );
				float tempAvailableRight = Math.Max(tempPktLeft, tempPktRight);
				
				//trim the plate and split it if needed in the beam pocket region
				if (this.SupportedEntities.Count>0 && this.SupportedEntities[0] is ISupported)
				{
					bool wasTrimed = (this.parentWall as WoodWall).GetPlateTrimmingInfoFromSupportedEntities( this.SupportedEntities, out left, out leftAngle, out right, out rightAngle );
					if (wasTrimed)
					{
						editType = EntityWoodWall.Enums.PlateEditType.Split;
						// The supported entity's cut points are widened by the margins. The
						// margins swap on a right-start wall.
						left = left + (this.parentWall.StartsAtRightEnd? -Properties.MarginRight : -Properties.MarginLeft);
						right = right + (this.parentWall.StartsAtRightEnd? Properties.MarginLeft : Properties.MarginRight);

						// a user can have a beam pocket that does not extend from the wall end to the beam, 
						// but will clearly touch the top plate, 
						// so if the pocket touches the top plate by 3.5" or more, trim the top plate to pocket
						if ( this.AvailableRegions.StartMostX > tempAvailableLeft - DefaultConstants.Walls.MinimumTopPlateLength && extendLeftEndKingStudThroughPlates )
						{
							left = right;
							leftAngle = rightAngle;
							editType = EntityWoodWall.Enums.PlateEditType.TrimStart;
						}

						if ( this.AvailableRegions.EndMostX < tempAvailableRight + DefaultConstants.Walls.MinimumTopPlateLength && extendRightEndKingStudThroughPlates )
						{
							// If the start test did not fire, the end test removes the plate. If
							// it did fire, the plate is cut at one point.
							if (editType == EntityWoodWall.Enums.PlateEditType.None)
							{
								editType = EntityWoodWall.Enums.PlateEditType.Remove;
							}
							else
							{
								right = left;
								rightAngle = leftAngle;
								editType = EntityWoodWall.Enums.PlateEditType.TrimEnd;
							}
						}
					}
				}
				else
				{
					if ( this.AvailableRegions.StartMostX > tempAvailableLeft - DefaultConstants.Walls.MinimumTopPlateLength && extendLeftEndKingStudThroughPlates )
					{
						left = actualPktRight;
						editType = EntityWoodWall.Enums.PlateEditType.TrimStart;
					}

					if ( this.AvailableRegions.EndMostX < tempAvailableRight + DefaultConstants.Walls.MinimumTopPlateLength && extendRightEndKingStudThroughPlates )
					{
						if (editType == EntityWoodWall.Enums.PlateEditType.None)
						{
							editType = EntityWoodWall.Enums.PlateEditType.Remove;
						}
						else
						{
							right = actualPktLeft;
							editType = EntityWoodWall.Enums.PlateEditType.TrimEnd;
						}
					}

                    // sometimes the plate was left untrimmed and data was left null
                    // now we simply trim it to the whole width of the beam pocket
					if (editType == EntityWoodWall.Enums.PlateEditType.None)
					{
                        left = actualPktLeft;
                        right = actualPktRight;
						editType = EntityWoodWall.Enums.PlateEditType.Split;
					}
				}
                
			}
		}

		/// <summary>
		/// Below the pocket, any available space past the pocket edges triggers a trim, with no
		/// minimum length. Bottom plates are never trimmed beside an interfering opening.
		/// </summary>
		public void TrimPlateFramingBelow(out EntityWoodWall.Enums.PlateEditType editType, out float left, out float leftAngle, out float right, out float rightAngle)
		{
			editType = EntityWoodWall.Enums.PlateEditType.None;
			left = right = leftAngle = rightAngle = 0;

			// only trim plates if the user wants to run jacks through the bottom plates
			if (!this.Properties.RunJacksThroughBottomPlates)
				return;

			// if there is an interfering opening, the bottom plates don't exist
			if (this.InterferingOpening != null)
				return;

			// only trim plates if there are Igap regions that are available in the wall
			if (this.AvailableRegions.Count <= 0)
				return;

			float actualPktLeft = this.BeamPocketRegion.XLeft, actualPktRight = this.BeamPocketRegion.XRight;
			float actualLeft = Math.Min( actualPktLeft, actualPktRight ), actualRight = Math.Max( actualPktLeft, actualPktRight );

			float tempPktLeft = this.StartMostX;
			float tempPktRight = this.EndMostX;
			float tempAvailableLeft = Math.Min( tempPktLeft, tempPktRight );
			float tempAvailableRight = Math.Max( tempPktLeft, tempPktRight );

			//trim the plate and split it if needed in the beam pocket region
            if (this.SupportedEntities.Count > 0 && this.SupportedEntities[0] is ISupported)
            {
				bool wasTrimed = (this.parentWall as WoodWall).GetPlateTrimmingInfoFromSupportedEntities( this.SupportedEntities, out left, out leftAngle, out right, out rightAngle );
				if (wasTrimed)
				{
					editType = EntityWoodWall.Enums.PlateEditType.Split;

					// a user can have a beam pocket that does not extend from the wall end to the beam, but will clearly touch the top plate, so if the pocket touches the top plate by 3.5" or more, trim the top plate to pocket
					if ( this.AvailableRegions.GetItem( 0 ).XStart > tempAvailableLeft )
					{
						left = right;
						leftAngle = rightAngle;
						editType = EntityWoodWall.Enums.PlateEditType.TrimStart;
					}

					if ( this.AvailableRegions.GetItem( this.AvailableRegions.Count - 1 ).XEnd < tempAvailableRight )
					{
						if (editType == EntityWoodWall.Enums.PlateEditType.None)
						{
							editType = EntityWoodWall.Enums.PlateEditType.Remove;
						}
						else
						{
							right = left;
							rightAngle = leftAngle;
							editType = EntityWoodWall.Enums.PlateEditType.TrimEnd;
						}
					}
				}
            }
            else
            {
                if ( this.AvailableRegions.GetItem( 0 ).XStart > tempAvailableLeft )
				{
					left = actualRight;
					editType = EntityWoodWall.Enums.PlateEditType.TrimStart;
				}

				if ( this.AvailableRegions.GetItem( this.AvailableRegions.Count - 1 ).XEnd < tempAvailableRight )
				{
					if (editType == EntityWoodWall.Enums.PlateEditType.None)
					{
						editType = EntityWoodWall.Enums.PlateEditType.Remove;
					}
					else
					{
						right = actualLeft;
						editType = EntityWoodWall.Enums.PlateEditType.TrimEnd;
					}
				}

				if (editType == EntityWoodWall.Enums.PlateEditType.None)
				{
					left = actualLeft;
					right = actualRight;
					editType = EntityWoodWall.Enums.PlateEditType.Split;
				}
			}
		}
		
		internal Region2DCollection ActualPocketRegions { get { return this.actualPocketRegions; } }
		
		#region FOR ERROR HANDLING
		
		public bool ToleranceError { get { return this.toleranceError != null; } }
		
		public string GetAndClearToleranceErrorString()
		{
			string ret = this.toleranceError;
			this.toleranceError = null;
			return ret;
		}
		
		#endregion FOR ERROR HANDLING

        #region FABRICATION

        /// <summary>
        /// Rebuilds every member of the pocket from scratch. The steps run in a fixed order: clear
        /// the members, find the beam region, set the margins, reserve space around any interfering
        /// opening, build the king studs, then the jacks and cripples. Each step reads regions the
        /// step before it produced.
        /// </summary>
        public override void Fabricate()
        {
            BeamPocketTemplate bpProps = this.Properties;

            ClearMembers(true);
            _regions.Clear();
            
            if (this.unavailableRegions == null)
                this.unavailableRegions = new Region2DCollection();

            if (this.InterferingOpening != null)
                this.unavailableRegions.Add(this.InterferingOpening.UnavailableRegions);

            if (this.IsManuallyInputPocket)
                this.ComputeManualBeamRegion(bpProps);
            else
            {
                // necessary for when we are editing the beam pocket - set to default
                bpProps.MinimumPocketWidth = this.BeamRegion.XEnd - this.BeamRegion.XStart;
                
                   // When the pocket is extended to the beam, the template height is kept, because
                   // AdjustRegionForStudsExtendedToBeam needs it to size the moved region.
                   if (!bpProps.ExtendPocketToBeam)
                        bpProps.MinimumPocketHeight = this.BeamRegion.YTop - this.BeamRegion.YBtm;

                bpProps.PocketBottomHeight = this.BeamRegion.YBtm;
                bpProps.PocketOffset = this.BeamRegion.XStart;
            }

            // Must run before actualPocket is copied, because it can replace beamRegion with one
            // raised to the beam above.
            AdjustRegionForStudsExtendedToBeam(bpProps);

            bool standsUp = ( (IElevationViewCommonWall)this.parentWall ).StartsAtRightEnd == false;
			
            Region2D actualPocket = new Region2D(beamRegion);
            
            float bpTop = actualPocket.YTop + bpProps.MarginTop;

			// If false, the king studs on that side are not built
			bool correctLeftRegion = true;
			bool correctRightRegion = true;

            // With existing studs, the margins start at zero. They grow only when a side is so
            // near the pocket centre that no king stud can go there.
            if (bpProps.UseExistingStuds)
            {
                bpProps.MarginLeft = 0;     // No margin - avoids overlapping and double member building at beam pocket
                bpProps.MarginRight = 0;

                WoodWallProperties properties = this.parentWall.WallProperties as WoodWallProperties;

                if (properties != null)
                {
                    // used to make sure pocket is not edge framed
                    float regionLeft, regionRight;
                    this.GetAvailableExtents(out regionLeft, out regionRight, this.BeamRegion);

                    float regionWidth = this.BeamRegion.XEnd - this.BeamRegion.XStart;
                    float centerBeamPosition = this.BeamRegion.XStart + (regionWidth * 0.5f);
                    // Half the maximum continuously supported size is allowed on each side of the
                    // centre. Example: a maximum of 12 gives 6 per side. If the available edge is
                    // within 6 of the centre, the margin stretches to that edge and that side gets
                    // no king studs.
                    float maxWidthForContinuousSupport = properties.BeamPocketProps.GeneralProps.MaximumSizeForContinuouslySupportedPocket * 0.5f;

                    if (regionLeft.IsGreaterThanOrEqual(centerBeamPosition - maxWidthForContinuousSupport, Units.ToleranceDistance))
                    {
                        bpProps.MarginLeft = this.BeamRegion.XStart - regionLeft;
						correctLeftRegion = false;
                    }

                    if (regionRight.IsLessThanOrEqual(centerBeamPosition + maxWidthForContinuousSupport, Units.ToleranceDistance))
                    {
                        bpProps.MarginRight = regionRight - this.BeamRegion.XEnd;
						correctRightRegion = false;
                    }
                }
            }
            else
            {
                if (bpProps.AutoPocketTolerance)
                {
                    AdjustPocketTolerances(bpProps, actualPocket);
                }
            }
            
            // On a wall that starts at the right end, the left and right margins apply to the
            // opposite X sides. So MarginRight widens XStart and MarginLeft widens XEnd.
            Region2D interferingCompRegions = standsUp ? new Region2D(actualPocket.XStart - bpProps.MarginLeft, actualPocket.YBtm - this.MarginBottom, bpTop, actualPocket.XEnd + bpProps.MarginRight, actualPocket.YBtm - this.MarginBottom, bpTop)
                                                                  : new Region2D(actualPocket.XStart - bpProps.MarginRight, actualPocket.YBtm - this.MarginBottom, bpTop, actualPocket.XEnd + bpProps.MarginLeft, actualPocket.YBtm - this.MarginBottom, bpTop);
            // The pocket itself must never count as unavailable, or no jacks could be built inside
            // it.
            this.unavailableRegions.Remove(actualPocket);

            Region2DCollection tempUnavailableRegions = null;
            
            if (this.InterferingOpening != null)
            {
                // This is the pocket's width carried through the full height of the available
                // regions. The opening uses it to split its cripples around the pocket.
                Region2DCollection projectedInterferingComponentRegions = new Region2DCollection(new Region2D(interferingCompRegions.XStart, this.AvailableRegions.BottomMostY, this.AvailableRegions.TopMostY, interferingCompRegions.XEnd, this.AvailableRegions.BottomMostY, this.AvailableRegions.TopMostY));

                float leftKingStudWidth = 0, rightKingStudWidth = 0;
                if (!bpProps.UseExistingStuds)
                {
                    leftKingStudWidth = CommonWallUtilities.GetMaterialWidth(bpProps.LeftKingStudMaterialSelector.SelectedInstanceMaterial) * bpProps.LeftKingStudPly;
                    rightKingStudWidth = CommonWallUtilities.GetMaterialWidth(bpProps.RightKingStudMaterialSelector.SelectedInstanceMaterial) * bpProps.RightKingStudPly;
                }

                // An opening whose header the widened pocket does not cross is released. From here
                // on the pocket frames as if that opening were not there.
                if (!this.InterferingOpening.WillIntersectHeader(interferingCompRegions.XStart, interferingCompRegions.XEnd))
                {
                    this.unavailableRegions.Remove(this.InterferingOpening.UnavailableRegions);
                    this.InterferingOpening = null;
                }
                else
                {
                    // The header span includes the pocket's own king studs on each side, so the
                    // opening's cripples clear them.
                    float startHeader = interferingCompRegions.XStart - leftKingStudWidth;

                    float endHeader = interferingCompRegions.XEnd + rightKingStudWidth;

                    // set up to be below or above the interfering component
                    bool updatedInterferingComp = true;
                    // If the header top is at or below the beam top, the pocket sits above the
                    // opening and takes its top cripples. The opening keeps only its bottom
                    // cripples as unavailable.
                    if (InterferingOpening.GetHeaderTop(startHeader, endHeader) <= this.BeamRegion.YTop)			// above rough opening
                    {
                        this.InterferingOpening.SetUpForTopCrippleComponent(projectedInterferingComponentRegions, startHeader, endHeader);

                        this.unavailableRegions.Remove(this.InterferingOpening.TopCrippleRegions);
                        this.unavailableRegions.Add(this.InterferingOpening.BottomCrippleRegions);
                    }
                    else if (this.InterferingOpening.GetHeaderBottom(startHeader, endHeader) >= this.BeamRegion.YBtm)				// below rough opening
                    {
                        this.InterferingOpening.SetUpForBottomCrippleComponent(projectedInterferingComponentRegions, startHeader, endHeader);

                        this.unavailableRegions.Remove(this.InterferingOpening.BottomCrippleRegions);
                        this.unavailableRegions.Add(this.InterferingOpening.TopCrippleRegions);
                    }
                    else	// interfering component isn't even intersecting something above and somethings below
                    {
                        this.unavailableRegions.Remove(this.InterferingOpening.UnavailableRegions);
                        this.InterferingOpening = null;
                        updatedInterferingComp = false;
                    }

                    tempUnavailableRegions = new Region2DCollection(this.unavailableRegions);

                    float kingStudLeft, kingStudRight;
                    // The opening's own king stud strips are freed from the temporary unavailable
                    // set, so the pocket's jacks may run up against them.
                    if (updatedInterferingComp && this.interferingOpening.GetKingStudExtents(out kingStudLeft, out kingStudRight))
                    {
                        float leftKingStudEnd = kingStudLeft + this.interferingOpening.StartKingStudWidth;
                        float rightKingStudStart = kingStudRight - this.interferingOpening.EndKingStudWidth;

                        tempUnavailableRegions = tempUnavailableRegions.GetEverythingExcludingBetween(kingStudLeft, leftKingStudEnd);
                        tempUnavailableRegions = tempUnavailableRegions.GetEverythingExcludingBetween(rightKingStudStart, kingStudRight);
                    }
                }
            }

            Region2D tempActualPocket = new Region2D( interferingCompRegions.XStart, interferingCompRegions.YBtm, interferingCompRegions.YTop, interferingCompRegions.XEnd, interferingCompRegions.YBtm, interferingCompRegions.YTop );

            Region2DCollection tempRegionsToConsider = new Region2DCollection(this.AvailableRegions.GetEverythingBetween(tempActualPocket.XStart, tempActualPocket.XEnd));
            Region2DCollection actualPocketMemberRegions = new Region2DCollection(tempActualPocket);

            if (this.interferingOpening != null)
            {
                tempRegionsToConsider.Remove(tempUnavailableRegions);
                actualPocketMemberRegions.Add(tempRegionsToConsider);
                actualPocketMemberRegions.Remove(tempUnavailableRegions);
            }
            else
            {
                tempRegionsToConsider.Remove(this.unavailableRegions);
                actualPocketMemberRegions.Add(tempRegionsToConsider);
                actualPocketMemberRegions.Remove(this.unavailableRegions);
            }

            // this is used only in the case that there is a gap in between the pocket and something below it, the flags below will be flushed down to the top plate
            if (bpProps.RunJacksThroughBottomPlates && this.InterferingOpening == null)
            {
                BottomPlates bottomPlates = this.parentWall.GetPlateComponent(false) as BottomPlates;
                if (bottomPlates != null)
                {
                    Region2D bottomPlatesRegion = new Region2D(actualPocketMemberRegions.StartMostX, bottomPlates.Regions.BottomMostY, bottomPlates.Regions.TopMostY, actualPocketMemberRegions.EndMostX, bottomPlates.Regions.BottomMostY, bottomPlates.Regions.TopMostY);
                    actualPocketMemberRegions.Add(bottomPlatesRegion);
                }
            }

            // When the wall stands up (starts at the left), the left king studs are everything
            // toward the wall start. On a wall that starts at the right end, the sides swap.
            Region2DCollection leftKingStudTempRegions = standsUp ? new Region2DCollection( this.AvailableRegions.GetEverythingTowardsStart( tempActualPocket.XStart ) ) : new Region2DCollection( this.AvailableRegions.GetEverythingTowardsEnd( tempActualPocket.XEnd ) );
            leftKingStudTempRegions.Remove( this.unavailableRegions );
            Region2DCollection rightKingStudTempRegions = standsUp ? new Region2DCollection( this.AvailableRegions.GetEverythingTowardsEnd( tempActualPocket.XEnd ) ) : new Region2DCollection( this.AvailableRegions.GetEverythingTowardsStart( tempActualPocket.XStart ) );
            rightKingStudTempRegions.Remove( this.unavailableRegions );
            
            Region2DCollection leftKingStudRegions = this.GetKingStudsRegion(leftKingStudTempRegions, bpProps.ExtendLeftEndKingStudThroughPlates, this.LeftComponent);
            Region2DCollection rightKingStudRegions = this.GetKingStudsRegion(rightKingStudTempRegions, bpProps.ExtendRightEndKingStudThroughPlates, this.RightComponent);

            // extend the King studs to the beam only if the pocket is also being extended to the beam
            if (this.Properties.ExtendPocketToBeam && this.Properties.ExtendKingStudsToBeam)
            {
                float beamRegionTop = this.BeamRegion.YTop; 
                leftKingStudRegions = new Region2DCollection(new Region2D(leftKingStudRegions.StartMostX, leftKingStudRegions.BottomMostY, beamRegionTop, leftKingStudRegions.EndMostX, leftKingStudRegions.BottomMostY, beamRegionTop));
                rightKingStudRegions = new Region2DCollection(new Region2D(rightKingStudRegions.StartMostX, rightKingStudRegions.BottomMostY, beamRegionTop, rightKingStudRegions.EndMostX, rightKingStudRegions.BottomMostY, beamRegionTop));
            }

            if (this.InterferingOpening != null)
            {
                Region2DCollection botRegs = this.InterferingOpening.BottomCrippleRegions;
                Region2DCollection topRegs = this.InterferingOpening.TopCrippleRegions;
                float bottomCrippleRegsTop = botRegs.IsEmpty() ? 0 : botRegs.TopMostY;

                Region2DCollection removeRegions = new Region2DCollection();

                // Where the opening's cripples overlap a king stud region, the part of the king
                // stud that passes through them is removed.
                if (topRegs.Intersects(leftKingStudRegions))
                    removeRegions.Add(leftKingStudRegions.GetEverythingBelow(topRegs.BottomMostY));

                if (botRegs.Intersects(leftKingStudRegions))
                    removeRegions.Add(leftKingStudRegions.GetEverythingAbove(bottomCrippleRegsTop));

                leftKingStudRegions.Remove(removeRegions);

                Region2DCollection removeRegions2 = new Region2DCollection();

                if (topRegs.Intersects(rightKingStudRegions))
                    removeRegions2.Add(rightKingStudRegions.GetEverythingBelow(topRegs.BottomMostY));

                if (botRegs.Intersects(rightKingStudRegions))
                    removeRegions2.Add(rightKingStudRegions.GetEverythingAbove(bottomCrippleRegsTop));

                rightKingStudRegions.Remove(removeRegions2);

                float interfLeft, interfRight;
                // The gap between the king studs and the pocket is closed only if an overlap was
                // actually removed and the opening still reports king stud extents.
                if ((removeRegions.IsEmpty() == false || removeRegions2.IsEmpty() == false) && this.interferingOpening.GetKingStudExtents(out interfLeft, out interfRight))
                {
                    this.RemoveBeamPocketGap(standsUp, tempRegionsToConsider, leftKingStudRegions, rightKingStudRegions, tempActualPocket);
                }
            }
            else
            {
                this.RemoveBeamPocketGap(standsUp, tempRegionsToConsider, leftKingStudRegions, rightKingStudRegions, tempActualPocket);
            }
            
            Region2DCollection figuredRegions = new Region2DCollection(actualPocketMemberRegions);

            // remove jack or cripple by an existing opening in the way
            if (this.InterferingOpening != null)
            {
                if (!this.interferingOpening.TopCrippleRegions.IsEmpty() && this.interferingOpening.TopCrippleRegions.Intersects(figuredRegions))
                {
                    figuredRegions = figuredRegions.GetEverythingAbove(this.InterferingOpening.TopCrippleRegions.BottomMostY);
                }
                if (!this.interferingOpening.BottomCrippleRegions.IsEmpty() && this.interferingOpening.BottomCrippleRegions.Intersects(figuredRegions))
                {
                    figuredRegions = figuredRegions.GetEverythingBelow(this.InterferingOpening.BottomCrippleRegions.TopMostY);
                }
            }

            // adjust for the walls direction
            int xDir;
            float kingStudStart, kingStudEnd;
            // kingStudStart and kingStudEnd are the king stud edges that face the pocket. Studs
            // are laid from there outward, stepping by xDir on the left side and by -xDir on the
            // right side.
            if (standsUp)
            {
                xDir = 1;
                kingStudStart = leftKingStudRegions.EndMostX;
                kingStudEnd = rightKingStudRegions.StartMostX;
            }
            else
            {
                xDir = -1;
                kingStudStart = leftKingStudRegions.StartMostX;
                kingStudEnd = rightKingStudRegions.EndMostX;
            }

            // generate meshing front and back studs if there's anywhere to build them
                // left side first
            if (correctLeftRegion)
            {
                FabricateStuds(new Region2DCollection(leftKingStudRegions), tempRegionsToConsider, kingStudStart, xDir, bpProps.LeftKingStudPly, bpProps.LeftKingStudMaterialSelector);
            }
            else
            {
                tempRegionsToConsider.Remove(new Region2DCollection(leftKingStudRegions));
            }
            
            // right side
            if (correctRightRegion)
            {
                FabricateStuds(new Region2DCollection(rightKingStudRegions), tempRegionsToConsider, kingStudEnd, -xDir, bpProps.RightKingStudPly, bpProps.RightKingStudMaterialSelector);
            }
            else
            {
                tempRegionsToConsider.Remove(new Region2DCollection(rightKingStudRegions));
            }

            // generate all jacks
            FabricateJacks(figuredRegions, tempRegionsToConsider, bpProps);

            // Keeps the built pocket width, including margins. TrimPlateFramingAbove and
            // StartMostX/EndMostX read it later.
            this.actualPocketRegions = new Region2DCollection(tempActualPocket);
            
            // The component's regions become everything used by the members, caps and nailers that
            // were built.
            this._regions.Add(tempRegionsToConsider);
        }

		/// <summary>
		/// An end king stud whose through-plates flag is set is raised by the full top plate depth
		/// and collapsed to one bounding rectangle. Any other king stud keeps the regions it was
		/// given.
		/// </summary>
		private Region2DCollection GetKingStudsRegion(Region2DCollection kingStudTemp, bool extendStudThroughPlates, bool isEndKingStud)
		{
			Region2DCollection kingStudReg = null;
			
			if (extendStudThroughPlates && isEndKingStud && (Math.Abs(kingStudTemp.StartMostX - kingStudTemp.EndMostX) < DefaultConstants.Walls.MinimumTopPlateLength || isEndKingStud))
			{
                Plates tempTopPlates = this.parentWall.GetPlateComponent(true) as Plates;
				
				float temp = kingStudTemp.TopMostY;
				temp += tempTopPlates.TotalPlateWidth;

				kingStudReg = new Region2DCollection( new Region2D(kingStudTemp.StartMostX, kingStudTemp.BottomMostY, temp, kingStudTemp.EndMostX, kingStudTemp.BottomMostY, temp) );
			}
			else
			{
				kingStudReg = kingStudTemp;
			}
			return kingStudReg;
		}
		
		/// <summary>
		/// Sizes the jack count to cover the pocket and spreads the leftover width into the
		/// margins. Example: pocket 4.0, jack 1.5. (4.0 - tol) / 1.5 rounds up to 3 jacks, leaving
		/// 0.5 of slack. CenterJacks then gives 0.25 on each side, LeftJacks puts all 0.5 on the
		/// right, and RightJacks puts all 0.5 on the left.
		/// </summary>
		private void AdjustPocketTolerances(BeamPocketTemplate bpProps, Region2D minimumPocket)
		{
			// get the width of the std pocket and figure out the width of a jack stud
			float pocketWidth = Math.Abs(minimumPocket.XStart - minimumPocket.XEnd);
			float jackStudMaterialWidth = CommonWallUtilities.GetMaterialWidth(this.Properties.JackMaterialSelector.SelectedInstanceMaterial);

            // The tolerance is subtracted so that an exact fit does not round up to an extra jack.
            // Example: 3.0 / 1.5 gives 2 jacks, not 3.
            float tempNumberOfJacks = (pocketWidth - Units.ToleranceDistance) / jackStudMaterialWidth;
            // JackPly never drops below its current value. It only grows to cover the pocket.
            int numberOfJacks = (int)Math.Ceiling(tempNumberOfJacks) < bpProps.JackPly ? bpProps.JackPly : (int)Math.Ceiling(tempNumberOfJacks);
            bpProps.JackPly = numberOfJacks;

			float calcSize = Math.Abs(numberOfJacks * jackStudMaterialWidth - pocketWidth);
			float calcLeft = 0, calcRight = 0;
			switch (bpProps.PocketOrigin)
            {
                case BeamPocketOrigin.LeftJacks:      // start on left and up
                    calcLeft = 0;
                    calcRight = calcSize;
                    break;
                case BeamPocketOrigin.RightJacks:     // start on right and down
                    calcLeft = calcSize;
                    calcRight = 0;
                    break;
                case BeamPocketOrigin.CenterJacks:    // center on beam
                    calcLeft = calcSize / 2.0f;
                    calcRight = calcSize / 2.0f;
                    break;
            }

            // we need to switch this back depending upon wall direction
			
            if (bpProps.IsPartOfPortal)
            {
                // portals will only use margin left, so we have to add right margin onto left
                float portalWidth = calcLeft + calcRight;

                if (bpProps.SideOfPortal == PortalSide.Left)
                    bpProps.MarginLeft = portalWidth;
                else
                    bpProps.MarginRight = portalWidth;
            }
            else
            {
                // On a wall that starts at the right end, the computed left and right slack are
                // stored in each other's margins.
                bpProps.MarginLeft = this.parentWall.StartsAtRightEnd ? calcRight : calcLeft;
                bpProps.MarginRight = this.parentWall.StartsAtRightEnd ? calcLeft : calcRight;

                // the margins that were calcuated assumed the wall may not have been long enough--
                // this function will check whether there is an opening or pitch break in the way,
                // and possibly change the margins being used
                AdjustMarginsForConstraints(bpProps, minimumPocket);
            }
		}

        /// <summary>
        /// Keeps the total margin the same while moving any part that would cross a neighbour onto
        /// the other side. Example: margins left 1, right 2, with at most 0.5 room on the right.
        /// Right becomes 0.5 and left becomes 2.5.
        /// </summary>
        private void AdjustMarginsForConstraints(BeamPocketTemplate bpProps, Region2D minimumPocket)
        {
            // Adjust the margins to tests for shorter walls
            float availableLeft, availableRight;
            this.GetAvailableExtents(out availableLeft, out availableRight, minimumPocket);

            // actualLeft starts at the pocket XEnd and actualRight at XStart. Each is pushed out
            // by the king stud width only when the available extent leaves room for that king
            // stud.
            float actualLeft = minimumPocket.XEnd;
            float actualRight = minimumPocket.XStart;

            float rightWidth = this.RightStudMaterialWidth * this.Properties.RightKingStudPly;
            float leftWidth = this.LeftStudMaterialWidth * this.Properties.LeftKingStudPly;

            // swap the sizes if the user is beginning on the right end
            if (((IElevationViewCommonWall)this.ParentWall).StartsAtRightEnd)
                GenericUtilities.Swap(ref rightWidth, ref leftWidth);

            // Increase the beam pocket if there is room and there is a member in the way
            if (availableRight.IsGreaterThanOrEqual(actualLeft + rightWidth, Units.ToleranceDistance))
            {
                actualLeft = actualLeft + rightWidth;
            }
            if (availableLeft.IsLessThanOrEqual(actualRight - leftWidth, Units.ToleranceDistance))
            {
                actualRight = actualRight - leftWidth;
            }

            //Compute margins relitive to BP region
            float maxMarginRight = availableRight - actualLeft;
            float maxMarginLeft = actualRight - availableLeft;

            // The maximum margins are worked out in wall X and then swapped, so they match the
            // left/right meaning of the margins on a wall that starts at the right end.
            if (((IElevationViewCommonWall)this.ParentWall).StartsAtRightEnd)
                GenericUtilities.Swap(ref maxMarginLeft, ref maxMarginRight);

            //Adjust the margins if they fall outside bounds
            if (bpProps.MarginRight > maxMarginRight)
            {
                float diff = bpProps.MarginRight - maxMarginRight;

                bpProps.MarginRight = bpProps.MarginRight - diff;
                bpProps.MarginLeft = bpProps.MarginLeft + diff;
            }
            if (bpProps.MarginLeft > maxMarginLeft)
            {
                float diff = bpProps.MarginLeft - maxMarginLeft;

                bpProps.MarginRight = bpProps.MarginRight + diff;
                bpProps.MarginLeft = bpProps.MarginLeft - diff;
            }
        }

		/// <summary>
		/// Narrows the available extents to the nearest listed neighbour components on each side of
		/// the pocket. A neighbour that overlaps a pocket edge pins that side to the edge itself,
		/// leaving no margin there.
		/// </summary>
		private void GetAvailableExtents(out float availableStart, out float availableEnd, Region2D minimumPocket)
		{
			availableStart = this.AvailableRegions.StartMostX;
			availableEnd = this.AvailableRegions.EndMostX;
			float minStart = minimumPocket.XStart;
			float minEnd = minimumPocket.XEnd;

			float tol = Units.ToleranceDistance;

            foreach (IWoodWallComponent entity in EntityEnumerableUtilities.GetAllEntitiesOfType(this.ParentWall, typeof(IWoodWallComponent), true))
            {
                if (entity != this)
                {
                    WoodWallComponent entityType = entity.ComponentTypeName;
                    if (entityType == WoodWallComponent.BeamPocket ||
                        entityType == WoodWallComponent.CriticalStud ||
                        entityType == WoodWallComponent.StartStud ||
                        entityType == WoodWallComponent.EndStud ||
                        entityType == WoodWallComponent.Junction ||
                        entityType == WoodWallComponent.Opening ||
                        entityType == WoodWallComponent.PitchBreak ||
                        entityType == WoodWallComponent.Subassembly ||
                        entityType == WoodWallComponent.ShearPanel ||
                        entityType == WoodWallComponent.Portal)
                    {
                        float regionStart, regionEnd;
                        entity.Extents(out regionStart, out regionEnd);

                        // Components that fully contain the pocket are skipped.
                        if (!regionStart.IsLessThanOrEqual(minStart, tol) || !regionEnd.IsGreaterThanOrEqual(minEnd, tol))
                        {
                            // Components that lie fully inside the pocket are also skipped.
                            if (!minStart.IsLessThanOrEqual(regionStart, tol) || !minEnd.IsGreaterThan(regionEnd, tol))
                            {
                                if (regionStart.IsLessThanOrEqual(minStart, tol) && regionEnd.IsGreaterThanOrEqual(minStart, tol))
                                {
                                    availableStart = minStart;
                                }

                                if (regionStart.IsLessThanOrEqual(minEnd, tol) && regionEnd.IsGreaterThanOrEqual(minEnd, tol))
                                {
                                    availableEnd = minEnd;
                                }

                                if (regionEnd.IsLessThan(minStart, tol))
                                {
                                    availableStart = Math.Max(availableStart, regionEnd);
                                }
                                else if (regionStart.IsGreaterThan(minEnd, tol))
                                {
                                    availableEnd = Math.Min(availableEnd, regionStart);
                                }
                            }
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Closes any gap between a king stud group and the pocket edge. It adds a filler region to
		/// that group and to the used regions, so no stray jack lands in the gap. The gap is filled
		/// only when both the gap and the stud height are positive.
		/// </summary>
		private void RemoveBeamPocketGap( bool wallIsReversed, Region2DCollection usedRegions, Region2DCollection leftKingStuds, Region2DCollection rightKingStuds, Region2D actualPocket )
		{
			if ( wallIsReversed )
			{
				// Left King Studs
				if ( leftKingStuds.Count > 0 )
				{
					float diff = actualPocket.XStart - leftKingStuds.EndMostX;
					float newHeight = leftKingStuds.TopMostY - leftKingStuds.BottomMostY;
					if ( diff > 0 && newHeight > 0 )
					{
						Region2D tmpReg = new Region2D( leftKingStuds.EndMostX, leftKingStuds.BottomMostY, leftKingStuds.TopMostY, actualPocket.XStart, leftKingStuds.BottomMostY, leftKingStuds.TopMostY ); 
						leftKingStuds.Add( tmpReg );
						usedRegions.Add( tmpReg );
					}
				}

				// Right King Studs
				if ( rightKingStuds.Count > 0 )
				{
					float diff = rightKingStuds.StartMostX - actualPocket.XEnd;
					float newHeight = rightKingStuds.TopMostY - rightKingStuds.BottomMostY;
					if ( diff > 0 && newHeight > 0 )
					{
						Region2D tmpReg = new Region2D( actualPocket.XEnd, rightKingStuds.BottomMostY, rightKingStuds.TopMostY, rightKingStuds.StartMostX, rightKingStuds.BottomMostY, rightKingStuds.TopMostY ); 
						rightKingStuds.Add( tmpReg );
						usedRegions.Add( tmpReg );
					}
				}
			}
			else
			{
				// Left King Studs
				if ( leftKingStuds.Count > 0 )
				{
					float diff = leftKingStuds.StartMostX - actualPocket.XEnd;
					float newHeight = leftKingStuds.TopMostY - leftKingStuds.BottomMostY;
					if ( diff > 0 && newHeight > 0 )
					{
						Region2D tmpReg = new Region2D( actualPocket.XEnd, leftKingStuds.BottomMostY, leftKingStuds.TopMostY, leftKingStuds.StartMostX, leftKingStuds.BottomMostY, leftKingStuds.TopMostY ); 
						leftKingStuds.Add( tmpReg );
						usedRegions.Add( tmpReg );
					}
				}

				// Right King Studs
				if ( rightKingStuds.Count > 0 )
				{
					float diff = actualPocket.XStart - rightKingStuds.EndMostX;
					float newHeight = rightKingStuds.TopMostY - rightKingStuds.BottomMostY;
					if ( diff > 0 && newHeight > 0 )
					{
						Region2D tmpReg = new Region2D( rightKingStuds.EndMostX, rightKingStuds.BottomMostY, rightKingStuds.TopMostY, actualPocket.XStart, rightKingStuds.BottomMostY, rightKingStuds.TopMostY ); 
						rightKingStuds.Add( tmpReg );
						usedRegions.Add( tmpReg );
					}
				}
			}
		}

		/// <summary>
		/// builds a collection of members. fabricates members horizontally across the wall.
		/// </summary>
		/// <param name="usedRegions">area that has members built in it</param>
		/// <param name="start">xCenter of first member to build</param>
		/// <param name="direction">direction to move to the next xCenter</param>
		/// <param name="plies">number of studs to build</param>
		/// <param name="material">type of stud (double, single, header, etc)</param>
		private int FabricateStuds( Region2DCollection studRegions, Region2DCollection usedRegions, float start, float direction, int plies, NonDesignMaterialSelection material )
		{
			BeamPocketTemplate bpProps = this.Properties;

			int counter = 0;

			// STEP 1A: Validate that we have a valid region collection
			if ( studRegions.IsEmpty() )
				return counter;

			// STEP 1B: Generate a collection that includes all possible holes
			Region2DCollection invertedRegions = new Region2DCollection( new Region2D( studRegions.BoundingRegion ) );
			// invertedRegions holds the holes inside the studs' bounding box. A member that
			// touches a hole is refused.
			invertedRegions.Remove( studRegions );

			// STEP 2: Validate the theoretical build region
			counter = 0;											// reset the counter

			float maxThickness = CommonWallUtilities.GetMaterialWidth( material.SelectedInstanceMaterial ) * plies;
			// The build range runs from start back by plies times the material width, against
			// direction. Example: start 10, direction 1, two 1.5 plies gives a range of 7 to 10.
			float startOfRange = Math.Min( start, start - direction * maxThickness );
			float endOfRange =Math.Max( start, start - direction * maxThickness );

			Region2DCollection fittedRegion = studRegions.GetEverythingBetween(startOfRange, endOfRange);

			// INVALID: if our collection of regions don't cover evenly across the whole area or there are too many gaps
			if ( fittedRegion.IsHorizontallyContinuous() && Math.Abs(fittedRegion.StartMostX - startOfRange) <= Units.TolSixtyFourthInchToInternal && Math.Abs(fittedRegion.EndMostX - endOfRange) <= Units.TolSixtyFourthInchToInternal )
			{

				IPortalComponent portal = this.Parent as IPortalComponent;
				bool bInAPortal = false;
				bool standalone = false;

				float leftOpeningAdjustX = 0.0f;
				LineEq leftOpeningAdjustLinear = new LineEq();
				LineEq beamRegionTopLine = new LineEq(beamRegion.TopSeg);

				if (portal != null)
				{
					bInAPortal = true;
					// In a standalone portal, the member tops follow the top line of the portal's
					// single header.
					standalone =(bool)portal.Properties.Standalone;
                    EntityCollection leftOpening = EntityEnumerableUtilities.GetAllEntitiesOfType(portal, typeof(IHeader), false);
					// I hate to do this due to the lack of type safety in this, but I can't add a function to IHeader & IWallComponent & any couple of
					// interfaces to pull out the regions, unless I make this change
					if (leftOpening.Count == 1)
					{
                        IWoodWallSubComponent tmp = leftOpening[0] as IWoodWallSubComponent;
						if (tmp != null)
						{
							// figure out where the left (or right, depending on direction) of the opening is, on the outside, so we can put the corners on it
							leftOpeningAdjustX = (direction > 0 ? tmp.Regions.StartMostX : tmp.Regions.EndMostX);
							if (standalone)
							{
								FPoint topPoint1 = tmp.Regions.GetTopMostPoint(tmp.Regions.StartMostX);
								FPoint topPoint2 = tmp.Regions.GetTopMostPoint(tmp.Regions.EndMostX);
								leftOpeningAdjustLinear = new LineEq(topPoint1, topPoint2);
							}
						}
					}
				}

				foreach (Region2D reg in studRegions)
				{
					// STEP 3A: Check if there's anywhere to mesh a member, if not, move on
					counter = 0;

					// STEP 3B: Where these linear equations cross is the corner
					LineEq leftLine = new LineEq(reg.TopSeg);
					LineEq rightLine = new LineEq(reg.BtmSeg);

					// STEP 3C: Go through and create the stud or member
					float memberWidth = CommonWallUtilities.GetMaterialWidth(material.SelectedInstanceMaterial);
					float sideOfLastBuild = start;
					for (int x = 0; x < plies; x++)
					{
						// STEP 4: Move back & up half a thickness
						LineEq controlLine = new LineEq(1, 0, -sideOfLastBuild + (0.5f * memberWidth * direction));

						// STEP 5A: Create a shortened hole to generate a jack or cripple
						Region2D shortenedHole = new Region2D(GetMemberRegion(leftLine, rightLine, controlLine, memberWidth));

                        // headers and jacks were not overlapping for this beam pocket
                        // it was because the members were trimmed to the beam pocket control line (with lots of calculations due to a header-headed beam pocket),
                        // not the end of the leftmost opening.
                        if (bInAPortal)
                        {
                            if (standalone)
                                shortenedHole = new Region2D(GetMemberRegion(leftOpeningAdjustLinear, rightLine, controlLine, memberWidth));
                            else
                            {
                                // if the member passes the end of the left opening, the standard beam region limit of the beam pocket is used.
                                if ((direction > 0 && shortenedHole.XEnd > leftOpeningAdjustX + Units.ToleranceDistance) ||
                                    (direction < 0 && shortenedHole.XStart < leftOpeningAdjustX - Units.ToleranceDistance))
                                {
                                    shortenedHole = new Region2D(GetMemberRegion(beamRegionTopLine, rightLine, controlLine, memberWidth));
                                }
                            }
                        }

                        bool goesPastLeft = shortenedHole.XStart < studRegions.StartMostX - Units.ToleranceDistance;
						bool goesPastRight = shortenedHole.XEnd > studRegions.EndMostX + Units.ToleranceDistance;
						// A manually placed pocket skips every interference check and always tries
						// to build its plies.
						bool doNotFabricateMember = !this.IsManuallyInputPocket && ( invertedRegions.Intersects( shortenedHole ) || goesPastLeft || goesPastRight || usedRegions.Intersects( shortenedHole ) );

						// if we just tried to build a stud and failed, stop building plies in this region
						if (doNotFabricateMember) break;
						
						if (!doNotFabricateMember && reg.Intersects(shortenedHole))		// If you cant create a mesh member, quit and go back to keeping what we have
						{
							// STEP 5B: Fabricate an instance for the member
                            WallMemberProperties tempProps = WallMemberProperties.NewInstance(material,
                                                                                            MemberType.King,
                                                                                            MemberReduction.None,
                                                                                            BuildOnPrimary,
                                                                                            0f,
                                                                                            OrientationModification.FlipRight,
                                                                                            WallMemberProperties.CalculateThinning,
                                                                                            WallMemberProperties.CalculateThinning,
                                                                                            WallMemberProductionStyle.Component);

							IWoodWallMember mem = WoodWallMemberFactory.NewIMemberInstance(this, controlLine, rightLine, new LineEq(shortenedHole.TopSeg), tempProps);

							if (mem != null)
							{
								this.AddEntity(mem);

								++counter;
								usedRegions.Add(shortenedHole);
							}
							// Moves the next ply one width further away from the pocket. This
							// happens only after a build attempt.
							sideOfLastBuild -= memberWidth * direction;
						}
					}
				}
			}
			// STEP 6: Return the region that we now have taken up by adding in this collection of studs
			return counter;
		}
		
		/// <summary>
		/// fabricates a collection of members. fabricates members vertically across the wall.
		/// the difference between fabricateJackMembers and FabricateStuds is the orientation of the members being fabricated.
		/// </summary>
		/// <param name="usedRegions">regions that are not available for building more members</param>
		/// <param name="bpProps">dataset that was set by the user to determine how to build the jack members</param>
		private void FabricateJacks(Region2DCollection framingRegions, Region2DCollection usedRegions, BeamPocketTemplate bpProps)
        {
            // STEP 1: Prepare the regions by taking in everything above and below the beam pocket
            Region2DCollection largeCripples = null, largeJacks = null;
            Region2DCollection tempCripplesMaterialRegions = new Region2DCollection(), tempJacksMaterialRegions = new Region2DCollection();

            foreach (Region2D tempRegion in new Region2DCollection(framingRegions))
            {
                // If the trim leaves nothing but the whole region lies above the beam, the whole
                // region is kept as cripple material. The jack side does the same below.
                tempRegion.Trim( new LineEq( this.BeamRegion.TopSeg.ParallelDis( bpProps.MarginTop ) ), Region2D.TrimType.Top, ref largeCripples );
                if (largeCripples.Count <= 0 && tempRegion.YBtm > this.BeamRegion.YTop)
                    largeCripples.Add(tempRegion);

                tempCripplesMaterialRegions.Add(largeCripples);

                tempRegion.Trim(new LineEq( this.BeamRegion.BtmSeg.ParallelDis( -this.MarginBottom ) ), Region2D.TrimType.Bottom, ref largeJacks);
                if (largeJacks.Count <= 0 && tempRegion.YTop < this.BeamRegion.YBtm)
                    largeJacks.Add(tempRegion);

                tempJacksMaterialRegions.Add(largeJacks);
            }

            Region2DCollection topNailerReg = new Region2DCollection();		// this is so we have a reference to the nailer regions below, in case we need to do some tricks to align jacks and cripples

            // Add a single member that makes the true bottom of the beam pocket
            if (bpProps.CreateCap || !bpProps.ContinuouslySupported)
            {
                float capAdjust = CommonWallUtilities.GetMaterialWidth(bpProps.CapMaterialSelector.SelectedInstanceMaterial);

                float top = this.BeamRegion.YBtm - this.MarginBottom, bottom = top - capAdjust;

                Region2DCollection capReg = framingRegions.GetEverythingBelow(top).GetEverythingAbove(bottom);
                
                if (!capReg.IsEmpty())
                {
                    this.AddCapOrNailer(capReg, topNailerReg, MemberType.BeamPocketCap, bpProps.CapMaterialSelector);

                    // Remove this region from the jacks, this has already been built with the cap added.
                    tempJacksMaterialRegions = tempJacksMaterialRegions.GetEverythingBelow(bottom);
                }
            }

            // Adding a single member that anchors onto the underneath side of the beam pocket with a limited amount of nailers
            if (bpProps.CreateJackNailer)
            {
                float nailerDepth = CommonWallUtilities.GetMaterialWidth(bpProps.JackNailerMaterialSelector.SelectedInstanceMaterial);
                
                float bottom = framingRegions.BottomMostY, top = bottom + nailerDepth;
                
                Region2DCollection nailerReg = framingRegions.GetEverythingBelow(top).GetEverythingAbove(bottom);

                if (!nailerReg.IsEmpty())
                {
                    this.AddCapOrNailer(nailerReg, topNailerReg, MemberType.BeamPocketJackNailer, bpProps.JackNailerMaterialSelector);

                    // remove this region from the jacks - due to having the jack nailer
                    tempJacksMaterialRegions = tempJacksMaterialRegions.GetEverythingAbove(top);
                }
            }

            // Add a single member that makes the true top of the cripple framing
            if (bpProps.CreateCrippleTopNailer && bpProps.FrameAboveBeam && ((IMergeableWall)this.parentWall).TopRakeSegments.Count == 1)
            {
                float nailerAdjust = CommonWallUtilities.GetMaterialWidth(bpProps.CrippleTopNailerMaterialSelector.SelectedInstanceMaterial);

                float bottom = framingRegions.TopMostY, top = bottom - nailerAdjust;

                Region2DCollection nailerReg = framingRegions.GetEverythingBelow(bottom).GetEverythingAbove(top);

                if (!nailerReg.IsEmpty())
                {
                    this.AddCapOrNailer(nailerReg, topNailerReg, MemberType.BeamPocketCrippleNailer, bpProps.CrippleTopNailerMaterialSelector);

	                // Remove this region from the Cripples, this has already been built with the nailer added.
                    tempCripplesMaterialRegions = tempCripplesMaterialRegions.GetEverythingBelow(top);
                }
            }

            // Adding a single member above the beam pocket that holds the framing in place (only if we have opted to frame above the beam)
            if (bpProps.CreateCrippleBottomNailer && bpProps.FrameAboveBeam == true)
            {
                float crippleBottomNailerAdjust = CommonWallUtilities.GetMaterialWidth(bpProps.CrippleBottomNailerMaterialSelector.SelectedInstanceMaterial);

                float top = this.BeamRegion.YTop + bpProps.MarginTop, bottom = top + crippleBottomNailerAdjust;

                Region2DCollection bottomCrippleNailerReg = framingRegions.GetEverythingBelow(bottom).GetEverythingAbove(top);

                if (!bottomCrippleNailerReg.IsEmpty())
                {
                    this.AddCapOrNailer(bottomCrippleNailerReg, topNailerReg, MemberType.BeamPocketCrippleNailer, bpProps.CrippleBottomNailerMaterialSelector);

                    // Remove this region from the Cripples, this has already been built with the CrippleBottomNailer added.
                    tempCripplesMaterialRegions = tempCripplesMaterialRegions.GetEverythingAbove(bottom);
                }
            }

            // The first jack going into/out of the Beam Pocket.
            IEditablePlates tempTopPlates = null;
            if (this.ParentWall is IWoodWall)
            {
                tempTopPlates = ((IWoodWall) this.ParentWall).GetPlateComponent(true);
            }

            foreach (Region2D tempRegion in tempJacksMaterialRegions)
            {
                Region2D tmpReg = new Region2D(tempRegion);
                // Jack material that shares an edge with an active top plate is cut back to the
                // beam bottom, so it stops under the beam.
                if (this.RegionTouchesTopPlate(tmpReg, tempTopPlates))
                {
                    // Because we will be doing a test to determine if we need a strapping or backer behind the top plate, we need to break it apart and move the top closer.
                    tmpReg = new Region2D(tmpReg.BtmStartPt.X, tmpReg.BtmStartPt.Y, this.BeamRegion.YBtm, tmpReg.BtmEndPt.X, tmpReg.BtmEndPt.Y, this.BeamRegion.YBtm);
                }
                AddJackMembers(usedRegions, new PocketRegion2D( this.parentWall, tmpReg ), MemberType.Jack, bpProps);
            }

            // The beginning cripple going into the beam pocket, only run these if we want to frame above the beam pocket.
            if (bpProps.FrameAboveBeam)
            {
                foreach (Region2D tempRegion in tempCripplesMaterialRegions)
                {
                    // prevent building small corner framing against a roofline due to an interior corner being too close to a wall end
                    // the minimum length is a beam pocket property that the users may alter
                    // usually 2-1/4" is small, but EWP Joists get barely get in the way
                    if (tempRegion.StartSeg.Length() > bpProps.MinimimumCrippleLength)
                    {
                        this.AddJackMembers(usedRegions, new PocketRegion2D( this.parentWall, tempRegion ), MemberType.Cripple, bpProps );
                    }
                }
            }

            // The cap and nailer regions are marked as used only after the jacks and cripples are
            // built. This way they do not block the jacks' own checks.
            usedRegions.Add(topNailerReg);
        }

        /// <summary>
        /// True when any side of the region lies on an edge of an active top plate member.
        /// </summary>
        private bool RegionTouchesTopPlate( Region2D region, IEditablePlates topPlates )
        {
            if ( topPlates != null )
            {
                IEnumerable<IEntity> topPlatesColl = topPlates.GetPlateRow( PlateType.PlateC1U).Entities;
                IEnumerable<IWoodWallMember> activeTopPlates = EntityEnumerableUtilities.Filter<IWoodWallMember>( topPlatesColl, true );

                foreach ( IWoodWallMember member in activeTopPlates)
                {
                    PolygonN poly = new PolygonN( region.RegionPolygon );
                    foreach ( LineSeg side in poly.Sides )
                    {
                        // If this side of the region falls on a top plate, then it touches a top plate
                        if ( member.Poly.IsLineSegmentContainedOnPolygonEdge( side ) )
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

		/// <summary>
		/// this is used to add the cap/jacknailer/cripplenailer to the jack/cripple member regions
		/// </summary>
		/// <param name="regions">regions the member is built in</param>
		/// <param name="usedRegions">regions that receive the built member region</param>
		/// <param name="memberType">type of member to build</param>
		/// <param name="memberData">material of the member</param>
        private void AddCapOrNailer(Region2DCollection regions, Region2DCollection usedRegions, MemberType memberType, NonDesignMaterialSelection memberData)
        {
			float capMaterialWidth = CommonWallUtilities.GetMaterialWidth(memberData.SelectedInstanceMaterial);
			// The member fills the collection's bounding rectangle. Its horizontal reference line
			// sits half a material width below the top.
			PocketRegion2D reg = new PocketRegion2D( this.parentWall, regions.StartMostX, regions.BottomMostY, regions.TopMostY, regions.EndMostX, regions.BottomMostY, regions.TopMostY );
			
			// Collect our segments that we will use to make members
			LineEq capBottom = new LineEq( reg.StartSeg );
			LineEq capTop = new LineEq( reg.EndSeg );
            LineEq capReference = new LineEq( 0, 1, -( regions.TopMostY - .5f * capMaterialWidth ) );

			// Build the cap member
            WallMemberProperties vProps = WallMemberProperties.NewInstance( memberData, memberType, MemberReduction.None, this.BuildOnPrimary, OrientationModification.FlipRight, WallMemberProductionStyle.Component );
			IWoodWallMember entity = WoodWallMemberFactory.NewIMemberInstance( this, capReference, capBottom, capTop, vProps );
			if (entity != null)
            {
                this.AddEntity(entity);
                usedRegions.Add(new Region2D(reg));
            }
        }
        
        /// <summary>
        /// Builds one vertical member between the four corners. A jack with an end plane is added
        /// only if trimming to that plane succeeds. The member is returned even when it was not
        /// added.
        /// </summary>
        private IWoodWallMember CreateMember(Region2DCollection usedRegions, MemberType type, FPoint btmLeftPt, FPoint topLeftPt, FPoint topRightPt, FPoint btmRightPt, NonDesignMaterialSelection memberData, Plane3D memberEndPlane)
        {
            float bottomMostX = Math.Min(btmRightPt.X, btmLeftPt.X), topMostX = Math.Max(btmRightPt.X, btmLeftPt.X);
            LineEq topLineEq = new LineEq(topLeftPt, topRightPt), bottomLineEq = new LineEq(btmLeftPt, btmRightPt);

            float memberWidth = topMostX - bottomMostX;
            LineEq refLine = new LineEq(1, 0, -(bottomMostX + (.5f * memberWidth)));

			float reducedWidth;
			float reducedThickness;
			WallMemberProperties.CalculateThinnedDimensions(memberData, OrientationModification.FlipRight, out reducedWidth, out reducedThickness);

			// A sliver narrower than the thinned thickness is given that narrower thickness
			// instead.
			if (memberWidth < reducedThickness)
				reducedThickness = memberWidth;
           
			// Build the actual member
            WallMemberProperties vProps = WallMemberProperties.NewInstance( memberData, type, MemberReduction.None, this.BuildOnPrimary, 0, OrientationModification.FlipRight, reducedWidth, reducedThickness, WallMemberProductionStyle.Component );
            IWoodWallMember entity = WoodWallMemberFactory.NewIMemberInstance(this, refLine,bottomLineEq,topLineEq , vProps);
            
            if (entity != null)
            {
                if (type == MemberType.Jack && memberEndPlane != null)
                {
                    if (entity.TrimToPlane(memberEndPlane, false))
                    {
                        this.AddEntity(entity);
                        usedRegions.Add(this.GetMemberRegion(topLineEq, bottomLineEq, refLine, memberWidth));
                    }
                }
                else
                {
                    this.AddEntity(entity);
                    usedRegions.Add(this.GetMemberRegion(topLineEq, bottomLineEq, refLine, memberWidth));
                }
            }
            return entity;
        }

        private void AddJackMembers(Region2DCollection usedRegions, PocketRegion2D reg, MemberType type, BeamPocketTemplate bpProps)
        {
            FPoint topLeftPt = reg.TopLeftPt, btmLeftPt = reg.BtmLeftPt, topRightPt = reg.TopRightPt, btmRightPt = reg.BtmRightPt;
            float StartMostX = reg.XStart, endMostX = reg.XEnd;
            float material = type == MemberType.Cripple ? CommonWallUtilities.GetMaterialWidth(bpProps.CrippleMaterialSelector.SelectedInstanceMaterial) : CommonWallUtilities.GetMaterialWidth(bpProps.JackMaterialSelector.SelectedInstanceMaterial);

			Plane3D memberEndPlane = null;
			// Jack tops are cut to one horizontal plane at the highest point the supported plane
			// reaches over the beam's two ends, on both wall faces. This way no jack falls short
			// under a sloped bearing.
			if (type == MemberType.Jack && this.SupportedEntities.Count > 0 && this.SupportedEntities[0] is ISupported)
			{
				Plane3D supportedPlane = (this.SupportedEntities[0] as ISupported).SupportedPlane;
				if (supportedPlane != null)
				{
					// local to the wall
					memberEndPlane = (this.ParentWall as WoodWall).LocalizePlane((Plane3D)supportedPlane);

					float zHeight;
					float zHeightTemp = float.MinValue;
					float beamStart = this.beamRegion.XStart;
					float beamEnd = this.beamRegion.XEnd;
					float materialThickness = this.ParentWall.Thickness;

					zHeightTemp = memberEndPlane.ZatXYonPlane(beamStart, 0);
					zHeight = memberEndPlane.ZatXYonPlane(beamStart, materialThickness);
					if (zHeight > zHeightTemp) zHeightTemp = zHeight;

					zHeight = memberEndPlane.ZatXYonPlane(beamEnd, 0);
					if (zHeight > zHeightTemp) zHeightTemp = zHeight;
					zHeight = memberEndPlane.ZatXYonPlane(beamEnd, materialThickness);
					if (zHeight > zHeightTemp) zHeightTemp = zHeight;

					memberEndPlane = new Plane3D(0, 0, 1, -zHeightTemp);
				}
			}

            // This switch is a little more involved because there are properties
            // spread between BeamPocketTemplate and CommonWallMemberData for Cripples/Jacks
            NonDesignMaterialSelection memberData;
            bool continuouslySupported;
            int leftPly, rightPly;
            switch (type)
            {
                case MemberType.Cripple:
                    memberData = bpProps.CrippleMaterialSelector;
                    
                    // Unless the user specifies it's part of another portal, we should default to aligning the cripples with the way
                    // the trimmers are being built (continuously supported versus intermediate).
                    if (bpProps.IsPartOfPortal)
                    {
                        continuouslySupported = true;
                    }
                    else if (bpProps.FrameAboveBeam == false || bpProps.AlignCripplesWithJacks == true)
                    {
                        continuouslySupported = false;
                    }
                    else
                    {
                        continuouslySupported = bpProps.ContinuousCripples;
                    }

                    // Continuous members use one ply per side before the gap fill. Otherwise the
                    // flush plies come from the jack or cripple settings.
                    leftPly = continuouslySupported ? 1 : (bpProps.AlignCripplesWithJacks ? bpProps.LeftFlushJackPly : bpProps.LeftFlushCripplePly);
                    rightPly = continuouslySupported ? 1 : (bpProps.AlignCripplesWithJacks ? bpProps.RightFlushJackPly : bpProps.RightFlushCripplePly);
                    break;
                default:        // jack or header
                    memberData = bpProps.JackMaterialSelector;

                    continuouslySupported = bpProps.ContinuouslySupported;
                    
                    leftPly = continuouslySupported ? 1 : bpProps.LeftFlushJackPly;
                    rightPly = continuouslySupported ? 1 : bpProps.RightFlushJackPly;
                    break;
            }
            
            // used to determine the continuous section left or right
            bool buildLeftStud = true;
            
            // create the left as many studs as necessary
            bool maxed = false;
            // Builds the flush plies from the left edge and then from the right edge, moving
            // inward. In continuous mode the loop repeats until the two sides meet. Otherwise it
            // stops after one pass per side.
            while (!maxed)
            {
                // left side first, builds up until spacing is maxed out
                if (buildLeftStud)
                {
                    for (int i = 0; i < leftPly; i++)
                    {
                        // if we are finished, don't build beyond and get out
                        if ((StartMostX + material).IsGreaterThan(endMostX, Units.ToleranceDistance))
                        {
                            maxed = true;
                            break;
                        }
                        
                        // update to the new point to your right
                        StartMostX = StartMostX + material;
                        FPoint topRightPtNew = reg.GetWallTopPointAtX(StartMostX);
                        FPoint btmRightPtNew = reg.GetWallBtmPointAtX(StartMostX);
                        
                        CreateMember(usedRegions, type, btmLeftPt, topLeftPt, topRightPtNew, btmRightPtNew, memberData, memberEndPlane);
                        topLeftPt = topRightPtNew;
                        btmLeftPt = btmRightPtNew;
                    }
                    buildLeftStud = false;
                }
                else
                {
                    for (int i = 0; i < rightPly; i++)
                    {
                        // if we are finished, don't build beyond and get out
                        if ((endMostX - material).IsLessThan(StartMostX, Units.ToleranceDistance))
                        {
                            maxed = true;
                            break;
                        }
                    
                        // update to the new point to your left
                        endMostX = endMostX - material;
                        FPoint topLeftPtNew = reg.GetWallTopPointAtX(endMostX);
                        FPoint btmLeftPtNew = reg.GetWallBtmPointAtX(endMostX);
                        
                        CreateMember(usedRegions, type, btmLeftPtNew, topLeftPtNew, topRightPt, btmRightPt, memberData, memberEndPlane);
                        topRightPt = topLeftPtNew;
                        btmRightPt = btmLeftPtNew;
                    }
                    buildLeftStud = true;

                    // route out if you're not meant to build continuously supported members
                    if (!continuouslySupported)
                    {
                        break;
                    }
                }
            }
            // The gap left between the two sides is filled with the materials the void filler
            // picks. Any thinning goes only on the last member of each material.
            if (continuouslySupported)
            {
                float adjustedDistance = endMostX - StartMostX;
                if (adjustedDistance > Units.ToleranceDistance)
                {
                    VoidFiller filler = new VoidFiller(this.parentWall);

                    List<VoidFillMaterial> tempMembersDataList = filler.CalculateVoidFillMaterials(adjustedDistance, bpProps.JackMaterialSelector);
                    foreach (VoidFillMaterial options in tempMembersDataList)
                    {
                        ThinWidthFixedSideType thinWidthFixedSideType = ThinWidthFixedSideType.Left;
                        List<IWoodWallMember> tempMembers = new List<IWoodWallMember>();
                        for (int p = 1; p <= options.Ply; p++)
                        {
                            // shift members over if they go off the wall
                            endMostX = StartMostX + options.MaterialWidth;
                            float currentTopLeft, currentTopRight;
                            // A fill member that would start before the wall start is shifted to
                            // start at the wall start. One that would end past the wall end is
                            // shifted back inside. The thinning then keeps the side that touches
                            // the wall end.
                            if (StartMostX <= this.parentWall.StartMostX)
                            {
                                thinWidthFixedSideType = parentWall.StartsAtRightEnd ? ThinWidthFixedSideType.Right : ThinWidthFixedSideType.Left;
                                float shift = Math.Abs(StartMostX - this.parentWall.StartMostX);
                                StartMostX = StartMostX + shift;
                                endMostX = endMostX + shift;
                                currentTopLeft = StartMostX;
                                currentTopRight = endMostX;
                            }
                            else if (endMostX >= this.parentWall.EndMostX)
                            {
                                thinWidthFixedSideType = parentWall.StartsAtRightEnd? ThinWidthFixedSideType.Left : ThinWidthFixedSideType.Right ;
                                float shift = Math.Abs(endMostX - this.parentWall.EndMostX);
                                StartMostX = StartMostX - shift;
                                endMostX = endMostX - shift;
                                currentTopLeft = StartMostX;
                                currentTopRight = endMostX;
                            }
                            else
                            {
                                currentTopLeft = reg.ComputeWallX(StartMostX);
                                currentTopRight = reg.ComputeWallX(endMostX);
                            }

                            topLeftPt = new FPoint(currentTopLeft, reg.YTop);
                            btmLeftPt = new FPoint(currentTopLeft, reg.YBtm);
                            topRightPt = new FPoint(currentTopRight, reg.YTop);
                            btmRightPt = new FPoint(currentTopRight, reg.YBtm);
                            StartMostX = endMostX;
                            IWoodWallMember createdMember = CreateMember(usedRegions, type, btmLeftPt, topLeftPt, topRightPt, btmRightPt, options.Material, memberEndPlane);
                            if (createdMember != null)
                            {
                                tempMembers.Add(createdMember);
                            }
                        }
                        // if material was thinned, thin the last member
                        if (options.IsThinned && tempMembers.Count > 0)
                        {
                            IWoodWallMember lastCreatedMember = tempMembers[tempMembers.Count-1];
                            lastCreatedMember.Thin(false, lastCreatedMember.Properties.ThinDepth, options.ThinnedWidth, ThinDepthFixedSideType.Center, thinWidthFixedSideType , lastCreatedMember.Properties.MaterialPicker, OrientationModification.FlipRight);
                        }
                    }
                }
                else if (adjustedDistance > 0)
                {
                    // if you are short a continuous member, the adjustment was too much so we need to shift the members on the side without king studs
                    List<IWoodWallMember> lefts = new List<IWoodWallMember>();
                    List<IWoodWallMember> rights = new List<IWoodWallMember>();
                    foreach (IWoodWallMember mem in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember), false))
                    {
                        if (mem.Poly.Right().IsLessThanOrEqual(StartMostX, Units.ToleranceDistance))
                        {
                            lefts.Add(mem);
                        }
                        else
                        {
                            rights.Add(mem);
                        }
                    }

                    if (lefts.FindAll(delegate(IWoodWallMember member) { return (member.Type == MemberType.King); } ).Count == 0)
                    {
                        foreach (IWoodWallMember mem in lefts)
                        {
                            mem.ShiftHorizontally(adjustedDistance);
                        }
                    }
                    else if (rights.FindAll(delegate(IWoodWallMember member) { return (member.Type == MemberType.King); }).Count == 0)
                    {
                        foreach (IWoodWallMember mem in rights)
                        {
                            mem.ShiftHorizontally(-adjustedDistance);
                        }
                    }

                }
            }
            else
            {
                FabricateAllIntermediateJacks(usedRegions, reg, type, bpProps, StartMostX, endMostX, memberEndPlane);
            }
        }

        /// <summary>
        /// Builds the spaced members between the flush plies. When the members align with common
        /// studs, the span is instead freed from the used regions, so the wall's common studs fill
        /// it.
        /// </summary>
        private void FabricateAllIntermediateJacks(Region2DCollection usedRegions, PocketRegion2D region, MemberType type, BeamPocketTemplate bpProps, float xStart, float xEnd, Plane3D localMemberEndPlane)
        {
            // get all the delegate data from the correct family
            NonDesignMaterialSelection material;
            // there are only two possibilities here, this will always be what we need.
            int plies;
            if (type == MemberType.Cripple)
            {
                material = bpProps.CrippleMaterialSelector;
                
                if (!bpProps.WillAlignCripplesWithCommonStuds && (!bpProps.AlignCripplesWithJacks || !bpProps.AlignJacksWithCommonStuds))
                {
                    plies = bpProps.AlignCripplesWithJacks ? bpProps.IntermediateJackPly : bpProps.IntermediateCripplePly;

                    float entityXSpacing = bpProps.CrippleSpacing;
                    float materialWidth = CommonWallUtilities.GetMaterialWidth(material.SelectedInstanceMaterial) * plies;

                    if (bpProps.AlignCripplesWithJacks)
                    {
                        entityXSpacing = bpProps.JackSpacing;
                        materialWidth = CommonWallUtilities.GetMaterialWidth(bpProps.JackMaterialSelector.SelectedInstanceMaterial) * plies;
                    }

                    float[] additionalPositions = this.ComputeIntermediateJackPositions(region, entityXSpacing, materialWidth);
                    
                    this.FabricateIntermediateJacks(usedRegions, additionalPositions, region, xStart, xEnd, type, material, plies, localMemberEndPlane);
                }
                else
                {
                    float xLeft = region.ComputeWallX(xStart);
                    float xRight = region.ComputeWallX(xEnd);
                    
                    float minEnd =  Math.Min(xLeft, xRight);
                    float maxEnd = Math.Max(xLeft, xRight);
                    
                    usedRegions.Remove(usedRegions.GetEverythingBetween(minEnd, maxEnd).GetEverythingAbove(region.YBtm) );
                }
            }
            else // jack
            {
                material = bpProps.JackMaterialSelector;
                
                if (bpProps.AlignJacksWithCommonStuds)
                {
                    float xLeft = region.ComputeWallX(xStart);
                    float xRight = region.ComputeWallX(xEnd);
                    
                    float minEnd =  Math.Min(xLeft, xRight);
                    float maxEnd = Math.Max(xLeft, xRight);
                    
                    usedRegions.Remove(usedRegions.GetEverythingBetween(minEnd, maxEnd).GetEverythingBelow(region.YTop) );
                }
                else
                {
                    plies = bpProps.IntermediateJackPly;
                    float materialWidth = CommonWallUtilities.GetMaterialWidth(material.SelectedInstanceMaterial) * plies;
                    float[] additionalPositions = this.ComputeIntermediateJackPositions(region, bpProps.JackSpacing, materialWidth);
                    this.FabricateIntermediateJacks(usedRegions, additionalPositions, region, xStart, xEnd, type, material, plies, localMemberEndPlane);
                }
            }
        }
        
        /// <summary>
        /// Centres each group of plies on its position and lays the plies left to right. Plies that
        /// start before xStart are skipped. Work stops at the first ply that would pass xEnd.
        /// </summary>
        private void FabricateIntermediateJacks(Region2DCollection usedRegions, float[] jackPositions, PocketRegion2D region, float xStart, float xEnd, MemberType type, NonDesignMaterialSelection material, float plies, Plane3D localMemberEndPlane)
        {
            float materialWidth = CommonWallUtilities.GetMaterialWidth(material.SelectedInstanceMaterial);
            float halfMemberThickness = materialWidth * 0.5f;
			float totalMembersThickness = plies * halfMemberThickness;

            foreach (float pos in jackPositions)
            {
                // The group offset is plies times half a width. Example: 2 plies of 1.5 at
                // position 16 start at 14.5, then 16.
                float curLeft = pos - totalMembersThickness;
                
                for (int plyCount = 0; plyCount < plies; ++plyCount)
                {                
                    if (curLeft >= xStart)
                    {
                        // test that you can fit the next member
                        if (curLeft + materialWidth > xEnd)
                            break;

                        float curRight = curLeft + materialWidth;
                        FPoint topLeft = region.GetWallTopPointAtX(curLeft);
                        FPoint btmLeft = region.GetWallBtmPointAtX(curLeft);
                        FPoint topRight = region.GetWallTopPointAtX(curRight);
                        FPoint btmRight = region.GetWallBtmPointAtX(curRight);
                        CreateMember(usedRegions, type, btmLeft, topLeft, topRight, btmRight, material, localMemberEndPlane);
                    }
                    
                    curLeft += materialWidth;
                }
                
                // test that you can fit the next member
                if (curLeft + materialWidth > xEnd)
                    break;
            }
        }

        /// <summary>
        /// Centres start one spacing from XLeft and step toward XRight while a full member still
        /// fits. Example: XLeft 0, XRight 40, spacing 16, width 3 gives centres 16 and 32. At 48
        /// the member would pass 40.
        /// </summary>
        private float[] ComputeIntermediateJackPositions(PocketRegion2D region, float spacing, float memberWidth)
        {
            ArrayList  additionalJacks = new ArrayList();

            if (spacing > Units.ToleranceDistance)
            {
                bool leftSide = (region.XLeft > region.XRight);
                float spacingAdjust = leftSide ? -spacing : spacing;

                float halfWidth = memberWidth * 0.5f;

                float curCenter = region.XLeft + spacingAdjust;
                float endSideMost = region.XRight;

                while (true)
                {
                    float curLeftSide = curCenter - halfWidth;
                    if ((leftSide == false && curLeftSide + memberWidth > endSideMost)    ||
                        (leftSide == true && curLeftSide + memberWidth < endSideMost))
                    {
                        break;
                    }
                    
                    additionalJacks.Add(region.ComputeWallX(curCenter));

                    curCenter += spacingAdjust;
                }
            }

            return (float[]) additionalJacks.ToArray(typeof(float));
        }

        /// <summary>
        /// Returns the rectangle of the given width around refLine, clipped by the two lines. The
        /// corners are reordered so left is the smaller X and top is the higher Y, whatever order
        /// the lines came in.
        /// </summary>
        private Region2D GetMemberRegion(LineEq topLine, LineEq btmLine, LineEq refLine, float width)
        {
            float halfWidth = width * 0.5f;
            LineEq leftSide = refLine.ParallelDis(-halfWidth), rightSide = refLine.ParallelDis(halfWidth);
            
            FPoint topLeft, topRight, btmLeft, btmRight;
            leftSide.Intersect(topLine, out topLeft);
            rightSide.Intersect(topLine, out topRight);
            leftSide.Intersect(btmLine, out btmLeft);
            rightSide.Intersect(btmLine, out btmRight);
            
            if (btmLeft.X > btmRight.X)
            {
                // swap
                FPoint tmp = btmLeft;
                btmLeft = btmRight;
                btmRight = tmp;
                tmp = topLeft;
                topLeft = topRight;
                topRight = tmp;
            }

            if (btmLeft.Y > topLeft.Y)
            {
                // swap
                FPoint tmp = topLeft;
                topLeft = btmLeft;
                btmLeft = tmp;
                tmp = topRight;
                topRight = btmRight;
                btmRight = tmp;
            }
            
            return new Region2D(topLeft.X, btmLeft.Y, topLeft.Y, topRight.X, btmRight.Y, topRight.Y);
        }
		
		// returns true if a component is in the shape of a Top Roof Member 
		private bool IsSupportingRoofBeam
		{
			get
			{

                foreach (IStructural supportedEntity in this.SupportedEntities)
                {
                    if (supportedEntity.StructureType == StructuralType.TopRoofMember)
                    {
                        return true;
                    }
                }
                return false;
			}
		}
		
		/// <summary>
		/// For each connection, this gives the end that is not the parent wall. A null Supported or
		/// Supporter shows up as a null entry.
		/// </summary>
		public List<IStructural> SupportedEntities
		{
			get
			{
				List<IStructural> ret = new List<IStructural>();

				foreach (ConnectionObject connObj in this.ConnectionObjects)
				{
					if (connObj != null)
					{
						IStructural supported = connObj.Supported;
						IStructural supporter = connObj.Supporter;

						ret.Add( supported == this.Parent ? supporter : supported );
					}
				}

				return ret;
			}
		}
		
		/// <summary>
		/// Built material takes precedence. Next comes the last built pocket widened by one king
		/// stud group, and last the raw beam region.
		/// </summary>
		public float StartMostX
		{
			get
			{
				float ret = 0;

				// necessary to go in this order because there's going to be a bottom plate gap fabricated on either side
				// before and after the jacks are fabricated, for example
				if ( this.MaterialRegions != null && !this.MaterialRegions.IsEmpty() )
				{
					ret = this.MaterialRegions.StartMostX;
				}
				else if ( this.actualPocketRegions != null )
				{
					ret = this.actualPocketRegions.StartMostX;
					if ( this.parentWall.StartsAtRightEnd == false )
						ret -= this.LeftStudMaterialWidth * this.Properties.LeftKingStudPly;
					else
						ret -= this.RightStudMaterialWidth * this.Properties.RightKingStudPly;
				}
				else if ( this.BeamRegion != null )
				{
					ret = this.BeamRegion.XStart;
					if ( this.parentWall.StartsAtRightEnd)
						ret -= this.RightStudMaterialWidth * this.Properties.RightKingStudPly;
					else
						ret -= this.LeftStudMaterialWidth * this.Properties.LeftKingStudPly;
				}

				return ret;
			}
		}

		private float LeftStudMaterialWidth { get { return CommonWallUtilities.GetMaterialWidth( this.Properties.LeftKingStudMaterialSelector.SelectedInstanceMaterial ); } }

		public float EndMostX
		{
			get
			{
				float ret = 0;

				// necessary to go in this order because there's going to be a bottom plate gap fabricated on either side
				// before and after the jacks are fabricated, for example
				if ( this.MaterialRegions != null && !this.MaterialRegions.IsEmpty() )
				{
					ret = this.MaterialRegions.EndMostX;
				}
				else if ( this.actualPocketRegions != null )
				{
					ret = this.actualPocketRegions.EndMostX;
					if ( this.parentWall.StartsAtRightEnd == false )
						ret += this.RightStudMaterialWidth * this.Properties.RightKingStudPly;
					else
						ret += this.LeftStudMaterialWidth * this.Properties.LeftKingStudPly;
				}
				else if ( this.BeamRegion != null )
				{
					ret = this.BeamRegion.XEnd;
					if ( this.parentWall.StartsAtRightEnd)
						ret += this.LeftStudMaterialWidth * this.Properties.LeftKingStudPly;
					else
						ret += this.RightStudMaterialWidth * this.Properties.RightKingStudPly;
				}
				
				return ret;
			}
		}

		private float RightStudMaterialWidth { get { return CommonWallUtilities.GetMaterialWidth( this.Properties.RightKingStudMaterialSelector.SelectedInstanceMaterial ); } }
		
		public Polygon4 PlanPolygon()
		{
            Polygon4 ret = new Polygon4();

            CommonWall comWall = this.parentWall as CommonWall;
            if (comWall != null)
            {
                float left, right;
                this.Extents(out left, out right);

                FPoint lineLeft = (FPoint)comWall.PlanViewTransformer.Move(new FPoint(left, 0));
                FPoint lineRight = (FPoint)comWall.PlanViewTransformer.Move(new FPoint(right, 0));

                LineEq leftLineEq = comWall.RefLine.Perpendicular(lineLeft);
                LineEq rightLineEq = comWall.RefLine.Perpendicular(lineRight);

                ret = new Polygon4(comWall.LeftLine.Intersect(leftLineEq), comWall.RightLine.Intersect(leftLineEq), comWall.RightLine.Intersect(rightLineEq), comWall.LeftLine.Intersect(rightLineEq));
            }
            return ret;
		}
		
		public Region2DCollection SetUpForTopCrippleComponent(Region2DCollection currentInterferingCompRegions)
		{
			Region2DCollection projectedInterferingComponentRegions = new Region2DCollection(currentInterferingCompRegions);

			if (projectedInterferingComponentRegions.Count > 0)
				projectedInterferingComponentRegions = projectedInterferingComponentRegions.GetEverythingAbove(this.beamRegion.YTop);
			else
				projectedInterferingComponentRegions.Clear();

			return projectedInterferingComponentRegions;
		}

		/// <summary>
		/// A manual pocket always fabricates. A connected pocket fabricates when a supported plane
		/// slopes or a supported entity is null. Otherwise it fabricates only if the beam does not
		/// span the whole wall.
		/// </summary>
		public bool ShouldFabricate()
		{
			if (this.ParentWall == null) return false;
			if (this.IsManuallyInputPocket == true) return true;

            foreach (IStructural structElement in this.SupportedEntities)
            {
                if (structElement == null) return true;

                ISupported supportedElement = structElement as ISupported;
                if (supportedElement != null && supportedElement.SupportedPlane != null && supportedElement.SupportedPlane.IsHorizontal(Units.ToleranceSlope) == false)
                    return true;
            }

            return !this.BeamSpansEntireWoodWall();
		}

		#endregion FABRICATION

		#endregion MAIN METHODS

        #region DATA

        public override string EntityName { get { return Strings.Text(Strings.ID.BeamFraming_BeamPocket); } }
        public override string EntityTypeName { get { return Strings.Text(Strings.ID.BeamFraming_BeamPocket); } }

        public override SelectionPreferences GetSelectionPreferences(ViewType viewType)
        {
            if (this.Properties.IsPartOfPortal)
            {
                return new SelectionPreferences() { SelectParent = true, ContextSelectParent = true };
            }
            else
            {
                return base.GetSelectionPreferences(viewType);
            }
        }

        #endregion DATA

        #region Serialization
        private BeamPocket(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region OPTIONS

        public override bool Optionable { get { return true; } }

        public IOptionModifyState GetEntityState()
        {
            BeamPocketOptionState retState = new BeamPocketOptionState(this);

            retState.Add(new OptionModifyPropertyData(0, new BeamPocketTemplate(this.Properties)));
            return retState;
        }

        public void ApplyStateModifications(IOptionModifyState newState)
        {
            // not supported in option set area
            // options can not currently edit BeamPocket
        }

        public string ChangedInOption
        {
            get { return _changedInOption; }
            set { _changedInOption = value; }
        }

        public OptionChangeType ChangeTypeInOption
        {
            get { return _changeTypeInOption; }
            set { _changeTypeInOption = value; }
        }

        /// <summary>
        /// The left/right properties are mirrored before the geometry is transformed. The mirror
        /// also marks the properties as user edited.
        /// </summary>
        public override bool GeometricTransform(ITransform transform)
        {
            if (this.Properties != null)
            {
                if (transform.IsMirrored())
                {
                    this.MirrorProps();
                }
                return base.GeometricTransform(transform);
            }
            
            return false;
        }

        #endregion OPTIONS

		#region COMPONENT SPECIFIC METHODS
		
		#region OVERRIDDEN PROPERTIES

		/// <summary>
		/// The unavailable regions are the bounding box minus the available regions. The set is
		/// empty when nothing is available.
		/// </summary>
		public override Region2DCollection AvailableRegions
		{
			get { return base.AvailableRegions; }

			set
            {
                base.AvailableRegions = value;

                if (value.Count > 0)
				{
					Region2D bounds = value.BoundingRegion;
					this.unavailableRegions = new Region2DCollection(bounds);
					this.unavailableRegions.Remove(value);
				}
				else
				{
					this.unavailableRegions = new Region2DCollection();
				}

                // if the user has not manually adjusted the beam pocket or the beam pocket is part of a portal,
                // null out the actualPocketRegions.
                // This way when we delete an adjacent beam pocket, or the available regions change.
                // This is used to make only recalculate the side of a beam pocket, but keep the side that hasn't
                // moved so anchored stuff can still be anchored.
                if (!this.UserModified)
                {
                    this.actualPocketRegions = null;
                }
			}
		}

		#region COMPUTE REGIONS

		/// <summary>
		/// PocketOffset is the pocket start for LeftJacks, its end for RightJacks, and its centre
		/// for any other origin. The sign follows the wall direction. Example: offset 10, width 4,
		/// LeftJacks on a left-start wall gives a centre of 12 and a span of 10 to 14.
		/// </summary>
		private void ComputeManualBeamRegion( BeamPocketTemplate bpProps )
		{
            float xCenter = bpProps.MinimumPocketWidth * .5f;

            int xDir = ((IElevationViewCommonWall)this.parentWall).StartsAtRightEnd ? -1 : 1;

            float beamXCenter = bpProps.PocketOffset;
            switch (bpProps.PocketOrigin)
            {
                case BeamPocketOrigin.LeftJacks:
                    beamXCenter += xCenter * xDir;
                    break;
                case BeamPocketOrigin.RightJacks:
                    beamXCenter -= xCenter * xDir;
                    break;
            }
            
			// based on the template information, we have to compute this beam's position
            float beamXStart = beamXCenter - xCenter,
                    beamXEnd = beamXCenter + xCenter,
                    beamYBtm = bpProps.PocketBottomHeight;

            this.beamRegion = new Region2D(beamXStart, beamYBtm, beamYBtm + bpProps.MinimumPocketHeight,
                                            beamXEnd, beamYBtm, beamYBtm + bpProps.MinimumPocketHeight);
		}
		
		private void AdjustRegionForStudsExtendedToBeam(BeamPocketTemplate bpProps)
		{
			// only extend the pocket when it is not directly supporting a floor beam
            if (ConnectionObjects.FirstOrDefault(connObject => connObject.Supported.StructureType == StructuralType.Beam) == null && bpProps.ExtendPocketToBeam)
            {
                var planViewTransformer = ((IElevationViewCommonWall)ParentWall).PlanViewTransformer;
                PointF beamPocketTopLeft = GetPlanViewPt(beamRegion.XStart, ParentWall, true);
                PointF beamPocketTopRight = GetPlanViewPt(beamRegion.XEnd, ParentWall, true);
                PointF beamPocketBottomLeft = GetPlanViewPt(beamRegion.XStart, ParentWall, false);
                PointF beamPocketBottomRight = GetPlanViewPt(beamRegion.XEnd, ParentWall, false);
                var beamPocketPlanPoly = new PolygonN(beamPocketTopLeft, beamPocketTopRight, beamPocketBottomRight, beamPocketBottomLeft);
                
                float middleOfWallX = (beamRegion.XStart + beamRegion.XEnd) * 0.5f;
                // The wall top is turned into an absolute elevation for comparison with beam
                // heights. HeightOfBeamAbove returns a height relative to the level.
                float aboveThisHeight = ParentWall.TopHeightLocal(middleOfWallX, true) + ((IEntity)((IEntity)ParentWall).ContainingLevel).EntityBottomElevation;
                float beamBottom;
                if (HeightOfBeamAbove(beamPocketPlanPoly, aboveThisHeight, out beamBottom))
                {
                    //adjust beamRegion
                    float height = (float)bpProps.MinimumPocketHeight;
                    beamRegion = new Region2D(beamRegion.XStart, beamBottom, beamBottom + height, beamRegion.XEnd, beamBottom, beamBottom + height);
                }
		  }
		}

        /// <summary>
        /// NaN means no beam was found. Of the matching beams, the lowest bottom wins.
        /// </summary>
        private bool HeightOfBeamAbove(PolygonN beamPocketPlanPoly, float aboveThisHeight, out float beamBottom)
        {
            var levelOfThisBeamPocket = this.ContainingLevel;
            var beamPocketPoly = beamPocketPlanPoly;

            beamBottom = float.NaN;
            var beams = EntityEnumerableUtilities.Filter(levelOfThisBeamPocket.Entities, false, typeof(IBeamMemberTypes)).Where(beamMemberType => beamMemberType is IStructural && ((IBeamMemberTypes)beamMemberType).GetBeamMemberType != MemberClassifications.BeamMemberTypes.CappingPlate);
            float containerBottomElev = levelOfThisBeamPocket.EntityBottomElevation;
            foreach (IStructural beam in beams)
            {
                if (IsBeamAboveAndOverlappingBeamPocket(beam, aboveThisHeight, beamPocketPoly))
                {
                    float bottom = beam.BottomHeight - containerBottomElev;
                    beamBottom = beamBottom.IsSensibleValue() ? Math.Min(beamBottom, bottom) : bottom;
                }
            }

            return beamBottom.IsSensibleValue();
        }

        /// <summary>
        /// Only floor beams count. The beam top must be above the wall top, and the beam's plan
        /// must overlap the pocket's plan.
        /// </summary>
        private bool IsBeamAboveAndOverlappingBeamPocket(IStructural beam, float aboveThisHeight, PolygonN beamPocketPlanPoly)
        {
            if (beam.StructureType == StructuralType.Beam)
            {
                float topOffsetDist = beam.TopHeight - aboveThisHeight;
                if (topOffsetDist.IsLessThanOrEqual(0, Units.ToleranceDistance))
                    return false;

                var bottomOffsetDist = beam.BottomHeight - aboveThisHeight;
                bool isBeamTopAbovePocket = bottomOffsetDist.IsGreaterThanOrEqual(0, Units.ToleranceDistance);

                isBeamTopAbovePocket = isBeamTopAbovePocket || topOffsetDist.IsGreaterThan(0, Units.ToleranceDistance);    // incase it is still inside beam

                if (isBeamTopAbovePocket && beam.PlanPolygon.Intersect(beamPocketPlanPoly))
                    return true;
            }

            return false;
        }

        private FPoint GetPlanViewPt(float elevationX, IWall woodWall, bool primarySide)
        {
            var beamPlanPoint = ((IElevationViewCommonWall)woodWall).PlanViewTransformer.Move(new PointF(elevationX, 0));
            LineEq refLine = new LineEq(primarySide ? woodWall.PrimaryLineSegment : woodWall.SecondaryLineSegment);
            return refLine.Project(new FPoint(beamPlanPoint.X, beamPlanPoint.Y));
        }

		private void ComputeAutoBeamRegion( BeamPocketTemplate bpProps )
		{
			bpProps.MinimumPocketWidth = this.BeamRegion.XEnd - this.BeamRegion.XStart;
			bpProps.MinimumPocketHeight = this.BeamRegion.YTop - this.BeamRegion.YBtm;

			bpProps.PocketBottomHeight = this.BeamRegion.YBtm;
			bpProps.PocketOffset = this.BeamRegion.XStart;
		}

		#endregion COMPUTE REGIONS

		#region MOVING

		/// <summary>
		/// The regions move first. base.Shift and the redraw then see the new beam region.
		/// </summary>
		public override void Shift( float distance )
		{
			ShiftRegions(distance, false);

			base.Shift( distance );

			// just update the graphics of the beam pocket
			if (this.Parent != null)
			{
				this.Parent.EntityChanged(this, EntityChangeType.Geometry);
			}
		}

		/// <summary>
		/// When reversed, the location is mirrored before the distance is applied. A manual pocket
		/// negates its offset, and a connected pocket calls ReverseLocation.
		/// </summary>
		private void ShiftRegions(float distance, bool reversed)
		{
			if (this.IsManuallyInputPocket)
			{
                if (reversed)
                    this.Properties.PocketOffset *= -1;
				this.Properties.PocketOffset += distance;

				this.ComputeManualBeamRegion( this.Properties );
			}
			else
			{
                if (reversed)
                    this.beamRegion.ReverseLocation(distance);
                else
                    this.beamRegion.Move(distance);

				this.ComputeAutoBeamRegion( this.Properties );
			}

			this.AdjustRegionForStudsExtendedToBeam(this.Properties);

            // next, shift the actual pocket regions if userModified is true.
            // if user modified is false, we want to keep the sides that havent moved

            if (!this.UserModified)
            {
                this.actualPocketRegions = null;
            }
            else if (this.actualPocketRegions != null)
			{
				// shift the regions
				foreach (Region2D region in this.actualPocketRegions)
                    if (reversed)
                        region.ReverseLocation(distance);
                    else
					    region.Move(distance);

				this.actualPocketRegions = new Region2DCollection(this.actualPocketRegions);
			}			
		}

		/// <summary>
		/// A user modified pocket with members uses the extents of those members. Otherwise it uses
		/// StartMostX and EndMostX.
		/// </summary>
		public override void Extents( out float start, out float end )
		{
			if ( this.UserModified == true && this.InternalEntities.Count > 0 )
			{
				base.Extents( out start, out end );
			}
			else
			{
				start = this.StartMostX;
				end = this.EndMostX;
			}
		}

		#endregion MOVING

		#region EDITING

		public override WoodWallComponent ComponentTypeName
		{
			get { return WoodWallComponent.BeamPocket; }
		}

		public override LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
		{
			get
			{
				DisplayBeamPocketTemplate dispProps = new DisplayBeamPocketTemplate(this.Properties, this.IsManuallyInputPocket, this.IsLoadBearing);
				dispProps.Transformer = ( (IWall)this.parentWall ).GetWallElevViewTransformer();
				dispProps.IsStartComponent = this.LeftComponent;
				dispProps.IsEndComponent = this.RightComponent;
				dispProps.ConcealProperties = this.parentWall.Properties.ConcealProperties;
				dispProps.ParentWoodWallProperties = this.parentWall.Properties;
				dispProps.IsEditingBeamPocket = true;
			    dispProps.AllowExtendPocketToBeam = !ConnectionObjects.Any(connObject => connObject.Supported.StructureType == StructuralType.Beam);
				return dispProps;
			}
			set
			{
				if ( value is DisplayBeamPocketTemplate )
				{
					BeamPocketTemplate newProps = ( value as DisplayBeamPocketTemplate ).Properties;

                    // This forces the pocket to stop using computed regions (left-center-right jacks)
					this.Properties = newProps;
                    this.UserEditedProperties = true;
				}
			}
		}
		
		public bool LeftComponent
		{
			get { return this.parentWall.StartsAtRightEnd ? this.EndComponent : this.StartComponent; }
		}
		
		public bool RightComponent
		{
			get { return this.parentWall.StartsAtRightEnd ? this.StartComponent : this.EndComponent; }
		}
		
		#endregion EDITING
		
		#region WALL STARTS & REVERSE

                public override void UpdateForWallStartChange(float extendLength)
                {
                    this.Shift(extendLength);
                }
        #endregion WALL STARTS & REVERSE

		#endregion OVERRIDDEN PROPERTIES

		#region GRAPHICS AND LAYOUT

		public override int SortValue
		{
			get { return 625; }
		}
		
		public override bool CanBeBroken
		{
			get { return true; }
		}		
		
		public override bool CanBeAutoBroken
		{
			get { return false; }
		}

		#endregion GRAPHICS AND LAYOUT

		#region CLASS SPECIFIC
		
		protected override void MirrorProps()
		{
			this.Properties.MirrorLRProps();
			this.userEditedProperties = true;
		}

        public override void ReplaceMaterial(MemberType memberType, Materials.MaterialSelectionBase replacementMaterial)
        {
            switch (memberType)
            {
                case MemberType.Cripple:
                    this.Properties.CrippleMaterialSelector = NonDesignMaterialSelection.NewInstance(Properties.CrippleMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                    break;
                case MemberType.BeamPocketCrippleNailer:
                    this.Properties.CrippleTopNailerMaterialSelector = NonDesignMaterialSelection.NewInstance(Properties.CrippleTopNailerMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                    this.Properties.CrippleBottomNailerMaterialSelector = NonDesignMaterialSelection.NewInstance(Properties.CrippleBottomNailerMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                    break;
                case MemberType.Jack:
                    this.Properties.JackMaterialSelector = NonDesignMaterialSelection.NewInstance(Properties.JackMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                    break;
                case MemberType.King:
                    this.Properties.LeftKingStudMaterialSelector = NonDesignMaterialSelection.NewInstance(Properties.LeftKingStudMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                    this.Properties.RightKingStudMaterialSelector = NonDesignMaterialSelection.NewInstance(Properties.RightKingStudMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                    break;
                case MemberType.BeamPocketCap:
                    this.Properties.CapMaterialSelector = NonDesignMaterialSelection.NewInstance(Properties.CapMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
                    break;
            }
        }

        protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            return DrawingMaskCache.BeamPockets(loadBearing, fieldFramed);
        }

		#endregion CLASS SPECIFIC

		#endregion COMPONENT SPECIFIC METHODS

        /// <summary>
        /// A pocket within the tolerance of the wall's bounding start counts as the start
        /// component. The same applies to the end.
        /// </summary>
        public bool StartComponent { get { return this.StartMostX <= this.parentWall.WallRegions.BoundingRegion.XStart + DefaultConstants.Walls.TolStartOrEndComponent; } }
        public bool EndComponent { get { return this.EndMostX >= this.parentWall.WallRegions.BoundingRegion.XEnd - DefaultConstants.Walls.TolStartOrEndComponent; } }
        public override IEntity CreateCopy() { return new BeamPocket(this); }

        public void CleanUpAfterJobLoad()
        {
        }

        #region IShiftInWall Implementation
        /// <summary>
        /// A connected pocket moves by using up its margins rather than moving the beam. If one
        /// margin goes negative, the deficit comes out of the other margin and a tolerance message
        /// is stored. Example: left 2, right 1, move 3 gives left -1. Right becomes 1 + 3 - 1 = 3,
        /// left becomes 0, and the pocket shifts by 1 - 3 = -2. With both margins zero, a warning
        /// is shown and false is returned.
        /// </summary>
        public override bool Shift(float distance, float wallStart, float wallEnd)
        {
            // After all adjustments, control should be returned to the calling process to verify
            // that the new regions are valid.
            bool ret = true;   // true if return to calling code is THE FINAL STEP in the movement process

            float adjustedDistance = this.parentWall.StartsAtRightEnd ? -distance : distance;
            if (this.IsManuallyInputPocket == false)
            {
                foreach (IStructural supportedEntity in this.SupportedEntities)
                {
                    // Only need to delete data if there is a limited amount of space
                    if (this.Properties.MarginLeft > 0 || this.Properties.MarginRight > 0)
                    {
                        float marginLeftNew  = this.Properties.MarginLeft  - adjustedDistance;
                        float marginRightNew = this.Properties.MarginRight + adjustedDistance;

                        if (marginLeftNew < 0)
                        {
                            IEntityLabel label = supportedEntity as IEntityLabel;
                            string distanceDisplay = UnitsFactory.DefaultInstance.InternalToDisplayString(Properties.MarginLeft, Units.Type.Distance, true);
                            toleranceError = string.Format(Strings.Text(Strings.ID.SnappingTolerance_BeamPocket), distanceDisplay, label.Label.Text);

                            // Takes MarginRight and consumes the back patch of it
                            marginRightNew += marginLeftNew;
                            marginLeftNew  = 0;
                        }

                        if (marginRightNew < 0)
                        {
                            IEntityLabel label = supportedEntity as IEntityLabel;
                            string distanceDisplay = UnitsFactory.DefaultInstance.InternalToDisplayString(Properties.MarginRight, Units.Type.Distance, true);
                            toleranceError = string.Format(Strings.Text(Strings.ID.SnappingTolerance_BeamPocket), distanceDisplay, label.Label.Text);

                            // Takes MarginLeft and consumes the front patch of it
                            marginLeftNew  += marginRightNew;
                            marginRightNew = 0;
                        }

                        base.Shift(this.Properties.MarginRight - marginRightNew);
                        this.Properties.MarginLeft  = marginLeftNew;
                        this.Properties.MarginRight = marginRightNew;
                    }
                    else
                    {
                        IEntityLabel label = supportedEntity as IEntityLabel;
                        string distanceDisplay = UnitsFactory.DefaultInstance.InternalToDisplayString(0, Units.Type.Distance, true);
                        toleranceError = string.Format(Strings.Text(Strings.ID.SnappingTolerance_BeamPocket), distanceDisplay, label.Label.Text);
                        DisplayProperties.DisplayPropertiesBaseMessaging.ShowMessage(DisplayProperties.WarningProperties.PriorityLevel.High, toleranceError, Strings.Text(Strings.ID.GeneralText_NotImplemented), Shared.CommandStep.MessageSettings.MessageButtons.OK, Strings.ID.SnappingTolerance_BeamPocket.ToString());
                        toleranceError = null;
                        ret = false;
                    }
                }
            }
            else
            {
                float start, end;
                Extents(out start, out end);

                // Adjusted distance is for lock left, distance is for lock right, so it is inconsistent
                float finalAdjustedDistE = start + distance;
                float finalAdjustedDistS = end + distance;

                // Within a sixteenth of an inch of a wall end, or past it, the pocket snaps to
                // that end instead of shifting.
                if ((finalAdjustedDistS < wallStart) || ( (Math.Abs(finalAdjustedDistS - wallStart) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance))) ||
                    (finalAdjustedDistE > wallEnd) || ((Math.Abs(finalAdjustedDistE - wallEnd) < (Units.TolSixteenthInchToInternal - Units.ToleranceDistance))) )
                {
                    WallInputEnd endSideType = (finalAdjustedDistE < wallStart) ? WallInputEnd.Left : WallInputEnd.Right;
                    this.UpdateLocationToEndOfWall(endSideType, wallStart, wallEnd);
                }
                else
                {
                    this.Shift(distance);
                }
            }
			
            return ret;
		}
		
		public override bool CanBePartiallyMovedOutsideWall() { return true; }

        /// <summary>
        /// Only a manually placed pocket can be deleted directly.
        /// </summary>
        public bool Delete() { return IsManuallyInputPocket == true && this.RemoveFromParentContainer() == true; }

        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            if (WoodWall.WoodWallBreakDistributor.DistributeComponentOnBreak(this, source, destination, breakData) == true 
                && source != destination)   // only re-create automatic connections if new wall was created
            {
                this.DistributeAutomaticConnections(source, destination);
            }

            return true;
        }

        /// <summary>
        /// Create new Automatic connections (from source) for new element location into new Wall (destination)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        private void DistributeAutomaticConnections(IWoodWall source, IWoodWall destination)
        {
            IJob currJob = source.ContainingJob;
            int currCnt = this.ConnectionObjects.Count;
            // Count could change in loop because of the function
            for (int i = currCnt - 1; i >= 0; i--)
            {   // Backwards because the connection indexes will change dynamically
                ConnectionObject newConnObj = CommonWallUtilities.CreateConnection(this.ConnectionObjects[i].Supported, destination, currJob, false);
                if (newConnObj != null)     // really want automatic, no null need
                {
                    // remove/replace the connections object
                    this.ConnectionObjects.RemoveAt(i);
                    this.ConnectionObjects.Add(newConnObj);
                }
            }
        }

        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            // only do this translation if the pocket was placed locked, never if it has attached connections
            if (this.IsManuallyInputPocket)
            {
                this.ShiftRegions( distance, reversed );
                base.TranslatePositionIntoNewWall(distance, reversed);
            }
        }

        public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            // A manual or user modified pocket moves with the merge. An automatic pocket is copied
            // into the new wall with fresh connections.
            if (this.IsManuallyInputPocket || this.UserModified)
            {
                CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this, destination, source, mergeData, reversed);
            }
            else if (source != destination && mergeData.isReplacing != true)  // independent pocket in a new wall, just reset the data in the new wall, don't move as usual
            {
                BeamPocket copiedPocket = this.CreateCopy() as BeamPocket;
                destination.AddEntity(copiedPocket);
                copiedPocket.TranslatePositionIntoNewWall(mergeData.offsetAdjustment, reversed);
                copiedPocket.DistributeAutomaticConnections(source, destination);
            }
            return true;
        }
        #endregion MERGE & SPLIT

		#region IWallElement Implementation
		
		/// <summary>
		/// Used when a WoodWallBreakCommandStep is cancelled. The element was then removed and replaced, if required. 
		/// Instead of translating the component position to the new wall position (originator of the breakdata)
		/// we want to simply reset the data that was created to the element that is being removed then replaced.
		/// With this option, the component (or more specifically, the regions) will obey being reset
		/// and rebuilt within WallBreakSupport.ResetForRebuild().
		/// </summary>
		public override void ResetForRebuild()
		{
			// Clears the edited flag so the next rebuild takes its properties from the connection
			// again.
			this.UserEditedProperties = false;    // This will cause the element to use the newly established REGION data within a manual placed opening
		}

		#endregion IWallElement Implementation

		#region ITriggerCriticalStudUpdates Members

		public bool UpdateCSBelowMe { get { return this.IsManuallyInputPocket; } }

		#endregion

        #region Extend/Trim Structural ExternalSupport

        public override bool Cut() { return true; }

        #endregion Extend/Trim Structural ExternalSupport

        public override IModify Copy()  { return new BeamPocket( this ); }

        #region IPlanCheckerEntity Members

        public LormeNix.DisplayProperties.DisplayPropertiesBase PlanCheckerProperties { get { return new DisplayBeamPocketTemplate(); } }

        public override Daldaren.Shared.Mask UseEntityMask
        {
            get
            {
                return Types.MaskDetail(FamilyType.WoodWall, WoodWallLineID.WoodWallMemberPlan);
            }
        }

        public override LineSeg RefSegForPlanCheckerHighlight
        {
            get
            {
                IWall wall = this.ParentWall;
                if (wall != null) return wall.RefSegment; // caveat: beam pocket regions are not valid in plan view after change.
                return new LineSeg();
            }
        }

        public override bool NeedsValidation 
        { get { return this.IsManuallyInputPocket || base.NeedsValidation; } }
        #endregion

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            // correct for Beam Pockets built with header jacks - rebuild them as regular jacks.
            foreach (WoodWallMember member in EntityEnumerableUtilities.Filter(this.Entities, false, typeof(IWoodWallMember)))
            {
				if (member.Properties.MaterialMemberType == MemberType.HeaderJack)
                {
					member.Properties = WallMemberProperties.NewInstance(member.Properties, MemberType.Jack);
                }
            }
            //Jack ply property for beam pocket shouldn't be smaller than the result from this expression : minimum pocket width/size of material
            if (this.Properties.AutoPocketTolerance)
            {
                // This is the same minimum as in AdjustPocketTolerances: enough jacks to cover the
                // pocket width, less the tolerance.
                int numberOfJacks = (int)Math.Ceiling((this.Properties.MinimumPocketWidth - Units.ToleranceDistance) / this.Properties.JackMaterialSelector.MaterialSelection.SelectedMaterial.ActualWidth);
                this.Properties.JackPly = this.Properties.JackPly >= numberOfJacks ? this.Properties.JackPly : numberOfJacks;
            }
        }

        public void UpdateWoodWallMaterialProperties(WoodWallMaterialProperties updatedMaterialProps)
        {
            // only do this if the user hasn't manually altered anything about this yet - BP should inherit its materials from the job at creation,
            // but remain different if the user chooses to use a different set of material
            if (!UserModified && !UserEditedProperties)         // UserModified is true only when the properties dialog of a user modified pocket has been opened - nothing has been changed (Head First example in Manual)
            {
                this.Properties.RightKingStudMaterialSelector = updatedMaterialProps.KingStudMaterialPicker;
                this.Properties.LeftKingStudMaterialSelector = updatedMaterialProps.KingStudMaterialPicker;
                this.Properties.JackMaterialSelector = updatedMaterialProps.TrimmerMaterialPicker;
                this.Properties.CrippleMaterialSelector = updatedMaterialProps.CrippleMaterialPicker;
            }
        }

        #region for the planView beam
        /// <summary>
        /// Corners 0 to 3 form the bottom rectangle at Z 0. Corners 4 to 7 are the same points at Z
        /// equal to height.
        /// </summary>
        public virtual bool Create(float width, float thickness, float height)
        {
            bool ret = true;

            memberPoints[0] = new Point3D(0, 0, 0);
            memberPoints[1] = new Point3D(memberPoints[0].X + width, 0, 0);
            memberPoints[2] = new Point3D(memberPoints[1].X, thickness, 0);
            memberPoints[3] = new Point3D(memberPoints[0].X, thickness, 0);
            memberPoints[4] = new Point3D(memberPoints[0].X, memberPoints[0].Y, height);
            memberPoints[5] = new Point3D(memberPoints[1].X, memberPoints[1].Y, height);
            memberPoints[6] = new Point3D(memberPoints[2].X, memberPoints[2].Y, height);
            memberPoints[7] = new Point3D(memberPoints[3].X, memberPoints[3].Y, height);

            this.Parent.EntityChanged((IEntity)this, EntityChangeType.MoveResize);
                      
            return ret;
        }
        #endregion

        #region Trim Plates Above of the Beam Pocket

        // Deleting a beam pocket below a taller object must not build a taller top plate
        /// <summary>
        /// Gets the top height of the member
        /// </summary>
        public float GetTopHeightOfMember()
        {
            // Starting at 0 means a member that lies wholly below zero still reports 0.
            float topOfMemberHeight = 0f;
            //get the top height of the members
            for (int i = 0; i < memberPoints.Length; i++)
                topOfMemberHeight = Math.Max(topOfMemberHeight, memberPoints[i].Z);
            return topOfMemberHeight;
        }

        /// <summary>
        /// Trims the top of the member
        /// </summary>
        public void TrimTopOfMember(float trimDistance)
        {
            //trim the top of the member
            float topHeightMember = GetTopHeightOfMember();
            for (int i = 0; i < memberPoints.Length; i++)
            {
                Point3D point3DToTrim = memberPoints[i];
                //Trim the points ofthe top member alone.
                if (point3DToTrim.Z == topHeightMember)
                    memberPoints[i] = point3DToTrim.Translation(0, 0, trimDistance);
            }
        }
        #endregion
    }
}
