/*
 * Builds a sloped pitch break in a wood wall: a group of Ply studs of equal width, centered on
 * pitchLocation. Properties is created on first read, from the parent wall's slope settings when
 * there is a parent wall. SetStudDimensions copies the stud material and its sizes into
 * non-serialized fields, and Extents and Fabricate call it right before they use the width.
 * Fabricate clears earlier members and regions and may stop early for zero ply or an opening.
 * Otherwise it pairs regions on each side of pitchLocation and adds studs, an optional dual-cut
 * center member and two remnant regions per pair.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;

using Daldaren.Serialization;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Interfaces;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Commonwall.Utilities;

namespace Daldaren.Entity
{
	[Serializable]
	public class SlopedPitchBreak : PitchBreak
	{
		#region Member Variables
		/// <summary>
		/// Built lazily by the Properties getter when null; the copy constructor assigns the
		/// source's reference directly.
		/// </summary>
		private SlopedPitchBreakProperties _properties;

		[NonSerialized]
		private IMaterial _material = null;

		/// <summary>
		/// Set only by SetStudDimensions and not serialized, so it stays 0 on a new or deserialized
		/// object until that runs.
		/// </summary>
		[NonSerialized]
		private float studWidth = 0;
		[NonSerialized]
		private float studDepth = 0;
		#endregion

		#region Properties

		public SlopedPitchBreakProperties Properties
		{
			get
			{
				// With no parent wall the defaults are used; otherwise it starts from the wall's
				// pitch break slope settings.
				if (this._properties == null)
				{
					if (this.parentWall == null)
					{
						this._properties = SlopedPitchBreakProperties.NewInstance();
					}
					else
					{
						this._properties = SlopedPitchBreakProperties.NewInstance(this.parentWall.Properties.PitchBreakProps.SlopeProps);
					}
				}
				return this._properties;
			}
			set { _properties = value; }
		}

		private IMaterial material
		{
			get { return _material; }
			set { _material = value; }
		}

		#endregion

		#region Construction
		public SlopedPitchBreak()
		{}

		public SlopedPitchBreak(float pitchLoc, PitchBreakLocation locType)
		{
			this.locationType = locType;
			this.pitchLocation = pitchLoc;
		}

		#region Copy Constructor
		/// <summary>
		/// Copy constructor
		/// </summary>
		protected SlopedPitchBreak(SlopedPitchBreak pitchBreakToCopy)
			: base(pitchBreakToCopy)
		{
			this._properties = pitchBreakToCopy._properties;
		}
        #endregion
        
        #endregion

        #region Business Methods

        /// <summary>
        /// Adds one member at the midpoint of the two face positions, bounded by the bottom and top
        /// segments of both regions. It returns false and adds nothing when the faces lie beyond
        /// the left region's start or the right region's end by more than the wall region
        /// tolerance, or when the factory returns null. For faces 99.25 and 100.75 the member sits
        /// at 100.
        /// </summary>
        private bool CreateDualCutStudMember(Region2D leftRegion, Region2D rightRegion, float leftFacePosition, float rightFacePosition)
        {
            bool toReturn = false;
            if (leftFacePosition >= leftRegion.XStart - DefaultConstants.Walls.TolWallRegion && rightFacePosition <= rightRegion.XEnd + DefaultConstants.Walls.TolWallRegion)
			{
                float loc = Math.Abs(rightFacePosition - leftFacePosition) * 0.5f + leftFacePosition;
				LineEq memLoc = new LineEq(1.0f, 0, -loc);
				NonDesignMaterialSelection materials = NonDesignMaterialSelection.NewInstance(
                    NonDesignMaterialSelection.NewInstance(
                    (MaterialApplicationCategory)DefaultConstants.Materials.MaterialApplicationCategory.DualCutStuds,
                    base.FacilityAccessor.FacilityID),
                    this.material);
                
                MemberType type = this.DetermineMemberType(loc, leftRegion);
				WallMemberProperties memberProps = WallMemberProperties.NewInstance(
					materials,
					type,
					(MemberReduction)DefaultConstants.MemberReduction.None,
					this.BuildOnPrimary,
					(OrientationModification)DefaultConstants.OrientationModification.None,
					(WallMemberProductionStyle)DefaultConstants.WallMemberProductionStyle.Default);
				IWoodWallMember pitchBlock = WoodWallMemberFactory.NewIMemberInstance(this,
					memLoc,
					new LineEq(leftRegion.BtmSeg),
					new LineEq(rightRegion.BtmSeg),
					new LineEq(leftRegion.TopSeg),
					new LineEq(rightRegion.TopSeg),
					memberProps);
				if (pitchBlock != null)
				{
					this.AddEntity(pitchBlock);
                    toReturn = true;
				}
            }
            return toReturn;
        }

		/// <summary>
		/// Without a parent wall nothing is read, so the width keeps its last value, and Extents
		/// gives a zero-length span on a new object.
		/// </summary>
		private void SetStudDimensions()
		{
			if (this.parentWall != null)
			{
				this.material = this.Properties.StudMaterialSelector.MaterialSelection.SelectedMaterial;
				this.studDepth = this.material.ActualDepth;
				this.studWidth = CommonWallUtilities.GetMaterialWidth(this.material);
			}
		}
        #endregion
        #region IPersist Implementation

        public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get
            {
                // Slope settings are paired with a default stepped set; the trailing flag is true
                // here and false in the stepped break.
                DisplayPitchBreakProperties toReturn = new DisplayPitchBreakProperties(PitchBreakProperties.NewInstance(this.Properties, SteppedPitchBreakProperties.NewInstance()), true);
                return toReturn;
            }
            set
            {
                if (value is DisplayPitchBreakProperties)
                {
                    this.Properties = ((DisplayPitchBreakProperties)value).ContainedProps.SlopeProps;
                }
            }
        }
		#endregion

		#region Geometry Functions
		public override void Extents(out float start, out float end)
		{
			if (this.UserModified == true)
			{
				base.Extents(out start, out end);
			}
			else
			{
				this.SetStudDimensions();
				// Centered on pitchLocation: for Ply 3 and width 1.5 at 100, halfLength is 2.25,
				// giving 97.75 to 102.25, the same xStart and xEnd that Fabricate uses.
				float halfLength = this.Properties.Ply * 0.5f * this.studWidth;
				start = this.pitchLocation - halfLength;
				end = this.pitchLocation + halfLength;
			}
		}
		#endregion

		#region Fabrication Functions
		public override void Fabricate()
		{
			bool keepRemnants = true;
			// Clearing comes before the early returns, so a break with zero ply or one over an
			// opening is left with no members and no remnants.
			this.ClearMembers(keepRemnants);
			this._regions.Clear();

			this.SetStudDimensions();
			int ply = this.Properties.Ply;
			if (ply == 0)
			{
				return;
			}
			bool createPitchbreak = true;
			// When studs above openings are not wanted, the break is skipped if pitchLocation lies
			// within any opening's extents, inclusive within the distance tolerance.
			if (this.Properties.CreatePitchBreakStudAboveOpening == false)
			{
				foreach (OpeningAssembly opening in EntityEnumerableUtilities.Filter((parentWall as IEntityParent).Entities,false, typeof(OpeningAssembly)))
				{
					float startLoc, endLoc;
					opening.Extents(out startLoc, out endLoc);
					if (this.pitchLocation - startLoc > -Units.ToleranceDistance && this.pitchLocation - endLoc < Units.ToleranceDistance)
					{
						createPitchbreak = false;
						break;
					}
				}
			}
			if (createPitchbreak == false)
			{
				return;
			}

			Region2DCollection regions = this.AvailableRegions.GetRegionsWithXValue(this.pitchLocation);
			Region2DCollection towardStartRegions = regions.GetEverythingTowardsStart(this.pitchLocation);
			Region2DCollection towardEndRegions = regions.GetEverythingTowardsEnd(this.pitchLocation);

			if (towardStartRegions != null &&
				towardEndRegions != null &&
				towardStartRegions.Count > 0 &&
				towardStartRegions.Count == towardEndRegions.Count)
			{
				Region2D topStartRegion = towardStartRegions.GetTopMostRegion();
				Region2D btmStartRegion = towardStartRegions.GetBottomMostRegion();
				Region2D topEndRegion = towardEndRegions.GetTopMostRegion();
				Region2D btmEndRegion = towardEndRegions.GetBottomMostRegion();
				// The collections are reused. They end up holding one pair for Top or Bottom and
				// two pairs for Both, and any other location type leaves them empty, so nothing is
				// built.
				towardStartRegions.Clear();
				towardEndRegions.Clear();

				switch (this.locationType)
				{
					case PitchBreakLocation.Top:
						towardStartRegions.Add(topStartRegion);
						towardEndRegions.Add(topEndRegion);
						break;
					case PitchBreakLocation.Bottom:
						towardStartRegions.Add(btmStartRegion);
						towardEndRegions.Add(btmEndRegion);
						break;
					case PitchBreakLocation.Both:
						towardStartRegions.Add(topStartRegion);
						towardEndRegions.Add(topEndRegion);

						towardStartRegions.Add(btmStartRegion);
						towardEndRegions.Add(btmEndRegion);
						break;
				}

				float xStart = this.pitchLocation - (float)ply * this.studWidth * 0.5f;
				float xEnd = this.pitchLocation + (float)ply * this.studWidth * 0.5f;

				
				// Create pitchbreak studs
				for ( int i = 0; i < towardStartRegions.Count; i++)
				{
					Region2D startRegion = (Region2D)towardStartRegions.GetItem(i);
					Region2D endRegion = (Region2D)towardEndRegions.GetItem(i);

					// With an odd ply the middle slot gets one dual-cut member straddling
					// pitchLocation, and that index is skipped below whether or not the member was
					// added.
					bool isOdd = (ply % 2 == 1);
					if (isOdd == true)
					{
						CreateDualCutStudMember(startRegion, endRegion,
                            this.pitchLocation - 0.5f * this.studWidth,
                            this.pitchLocation + 0.5f * this.studWidth);
					}
					// Create the studs
					for (int j = 0; j < ply; ++j)
					{
						// Indexes below ply/2 go to the start region and the rest to the end
						// region. For ply 3 at 100 with width 1.5, j=0 spans 97.75 to 99.25 and
						// j=2 spans 100.75 to 102.25. For ply 2, the spans are 98.5 to 100 and 100
						// to 101.5.
						if (isOdd == false || 
							j != (ply / 2))
						{
							Region2D itemRegion = j >= (ply / 2) ? endRegion : startRegion;
							
							float start = xStart + j * this.studWidth;
							float end = (start + this.studWidth);
							this.CreateStudMember(itemRegion, start, end, this.Properties.StudMaterialSelector);
						}
					}

					// Create the remnant regions
					Region2D remnantStart = new Region2D(
							xStart,
							startRegion.GetBtmPointAtX(xStart).Y,
							startRegion.GetTopPointAtX(xStart).Y,
							this.pitchLocation,
							startRegion.BtmEndPt.Y,
							startRegion.TopEndPt.Y);
					Region2D remnantEnd = new Region2D(
						this.pitchLocation,
						endRegion.BtmStartPt.Y,
						endRegion.TopStartPt.Y,
						xEnd, 
						endRegion.GetBtmPointAtX(xEnd).Y, 
						endRegion.GetTopPointAtX(xEnd).Y);
					// The two remnants split the span at pitchLocation. The start remnant takes
					// heights at xStart from its region and that region's end-point heights, and
					// the end remnant mirrors this toward xEnd.
					this._regions.Add(remnantStart);
					this._regions.Add(remnantEnd);
				}
			}
		}
		#endregion

		#region Material Functions
		public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
		{
			// Only stud replacements are handled. Ply and the opening setting are kept, and the
			// new material is also written to the parent wall as its pitch break selection.
			if (memberType == MemberType.Stud)
			{
				this.Properties = SlopedPitchBreakProperties.NewInstance(
					this.Properties.Ply, 
					NonDesignMaterialSelection.NewInstance(
					this.Properties.StudMaterialSelector,
					replacementMaterial.SelectedInstanceMaterial), 
					this.Properties.CreatePitchBreakStudAboveOpening);
				if (this.parentWall != null)
				{
					parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(
						parentWall.Materials,
						WoodWallMaterialProperties.WoodWallMaterialSelectionType.PitchBreak,
						NonDesignMaterialSelection.NewInstance(parentWall.Materials.PitchbreakMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
				}
			}
		}
		#endregion

		#region Copiable Implementation

		/// <summary>
		/// Deep Copy of an object
		/// </summary>
		public override IEntity CreateCopy()
		{
			return new SlopedPitchBreak(this);
		}
		#endregion
		#region Serialization/Deserialization constructors and functions

		private SlopedPitchBreak(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization(sender);
			// Runs after the base handler, then keeps whatever instance Intern returns for the
			// deserialized properties.
			this._properties = SlopedPitchBreakProperties.Intern(this._properties);
		}
		#endregion

	}
}
